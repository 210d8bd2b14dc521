/*
 * Shows the backup folders that a Backup object built from the project supplies, and runs a backup
 * to the selected one. The user chooses a folder with the up/down buttons or the arrow keys. The
 * Load handler calls initControls, then InitValues, then showPos. This order ensures the seven
 * labels and the folder list exist before anything is drawn. _currentPos is shared by movePos,
 * showPos and performBackup, and is the index passed to Backup.PerformBackup.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
	public class FormBackup : System.Windows.Forms.Form
	{
		#region fields

		/// <summary>
		/// Index of the selected folder in _listOfBackupFolders; movePos only changes it within
		/// 0..Count-1.
		/// </summary>
		private int _currentPos;

		/// <summary>
		/// Seven rows form a window onto the list, and row 3 always holds the current entry.
		/// </summary>
		private ClickableLabel[] _arrayOfLabels;
		
		private List<string> _listOfBackupFolders;

		private Backup _backup;

		private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
		private PictureBox pictureBox1;
		private System.Windows.Forms.Label labelInfo;
		private PictureButton btnOk;
		private PictureButton btnDown;
		private PictureButton btnUp;
		private PictureButton btnClose;
		private PictureButton btnBackup;
		private Project _project;
		private System.ComponentModel.IContainer components = null;

		#endregion fields

		#region constructors and destructor

		public FormBackup(Project project)
		{
            InitializeComponent();
            _project = project;
			labelInfo.Text = "Select backup location";
        }

        #endregion constructors and destructor

        #region initialization

		private void InitValues()
		{
			_backup = new Backup(_project);
			
			_listOfBackupFolders = _backup.BackupFolders;
            // With no folders the backup button is disabled, and every backup trigger also checks
            // Count before running.
            if (_listOfBackupFolders.Count <= 0) btnBackup.Enabled = false;
		}

        private void initControls()
        {
			// Integer division gives 1 for a 240-pixel width and 2 for 480; any width below 240
			// gives 0 and collapses every row.
			int scaleFactor = _project.DisplayWidth / 240;

			_arrayOfLabels = new ClickableLabel[7];

			for (int i = 0; i < 7; i++)
			{
				_arrayOfLabels[i] = new ClickableLabel();
				_arrayOfLabels[i].Parent = this;
				_arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
				_arrayOfLabels[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
				_arrayOfLabels[i].Left = 0;
				// Rows start 34 pixels down, below labelInfo; with scale 1, row 2 sits at 35*2+34
				// = 104.
				_arrayOfLabels[i].Top = 35 * i * scaleFactor + 34 * scaleFactor;
				_arrayOfLabels[i].Height = 36 * scaleFactor;
				_arrayOfLabels[i].Width = 200 * scaleFactor;
				_arrayOfLabels[i].Visible = true;
			}
        }

		#endregion initialization

		#region methods

		private void movePos(int posToMove)
		{
			if (posToMove > 0)
			{
				// At either end of the list the call does nothing, so showPos is not rerun.
				if (_currentPos < _listOfBackupFolders.Count - 1)
				{
					_currentPos++;

					showPos(_currentPos);
				}
			}
			else if (posToMove < 0)
			{
				if (_currentPos > 0)
				{
					_currentPos--;

					showPos(_currentPos);
				}
			}
		}

		private void showPos(int currentPos)
		{
			int i = 0;
			foreach (ClickableLabel label in _arrayOfLabels)
			{
				// Row i shows entry currentPos-3+i when it exists. For example, with currentPos 1
				// and four folders, rows 0, 1 and 6 are hidden and rows 2 to 5 show entries 0 to
				// 3.
				if ((currentPos - (3 - i) >= 0) & (currentPos - (3 - i) < _listOfBackupFolders.Count))
				{
					_arrayOfLabels[i].Visible = true;
					_arrayOfLabels[i].Text = _listOfBackupFolders[currentPos - (3 - i)];
				}
				else
				{
					_arrayOfLabels[i].Visible = false;
				}

				// Only the middle row gets the highlight colours, and only when it holds an entry.
				if ((i == 3) && (currentPos - (3 - i) >= 0) & (currentPos - (3 - i) < _listOfBackupFolders.Count))
				{
					label.BackColor = Color.CornflowerBlue;
					label.ForeColor  = Color.Wheat;
				}

				i++;
			}

			if (currentPos == _listOfBackupFolders.Count - 1)
			{
				btnDown.Enabled = false;
				// Invalidate makes the PictureButton repaint with its enabled or disabled image.
				btnDown.Invalidate();
			}
			else
			{
				btnDown.Enabled = true;
				btnDown.Invalidate();
			}

			if (currentPos == 0)
			{
				btnUp.Enabled = false;
				btnUp.Invalidate();
			}
			else
			{
				btnUp.Enabled = true;
				btnUp.Invalidate();
			}
		}

		#endregion methods

		#region event overrides

		/// <summary>
		/// KeyPreview is set, so the form sees arrow keys before any child control. Left closes the
		/// form, while Right and Enter start the backup.
		/// </summary>
		private void FormBackup_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Up)
			{
                movePos(-1);
            }

			if (e.KeyCode == System.Windows.Forms.Keys.Down)
			{
				movePos(1);
			}

			if (e.KeyCode == System.Windows.Forms.Keys.Left)
			{
				this.Close();
			}

			if (e.KeyCode == System.Windows.Forms.Keys.Right)
			{
				if (_listOfBackupFolders.Count > 0) performBackup();
			}

			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				if (_listOfBackupFolders.Count > 0) performBackup();
			}
		
		}

		#endregion event overrides

		#region eventhandlers

		private void FormBackup_Load(object sender, EventArgs e)
		{
			this.initControls();
            this.InitValues();

			// Always starts on the first folder, which makes row 3 show entry 0.
			_currentPos = 0;
			this.showPos(_currentPos);
		}

		private void btnBackup_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (_listOfBackupFolders.Count > 0) performBackup();
		}

		private void performBackup()
		{
			Cursor.Current = Cursors.WaitCursor;
			btnBackup.Enabled = false;
			btnClose.Enabled = false;
			btnOk.Enabled = false;
			// The buttons are disabled and the form is repainted before the backup runs, because
			// PerformBackup runs on the UI thread and no painting happens until it returns.
			Refresh();

			_backup.PerformBackup(_currentPos);
			
			btnBackup.Enabled = true;
			btnClose.Enabled = true;
			btnOk.Enabled = true;
			Refresh();
			Cursor.Current = Cursors.Default;
		}

		private void btnUp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            this.movePos(-1);
        }

		private void btnDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.movePos(1);
		}

		private void btnClose_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Close();
		}

		#endregion eventhandlers

		#region dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			// The labels are built in code rather than in components, so they are disposed here.
			// Setting the field to null makes a second Dispose skip this loop.
			if (disposing && (_arrayOfLabels != null))
			{
				foreach (ClickableLabel label in _arrayOfLabels)
				{
					label.Dispose();
				}

				_arrayOfLabels = null;
			}

			base.Dispose(disposing);
		}

		#endregion dispose

		#region windows form designer generated code

		/// <summary>
		/// Lays out the fixed 240x320 screen and wires the Load, KeyDown and button MouseUp
		/// handlers.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBackup));
			this.labelInfo = new System.Windows.Forms.Label();
			this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnBackup = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.labelInfo.Location = new System.Drawing.Point(1, 4);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(238, 25);
			// 
			// hwb1
			// 
			this.hwb1.AssociatedControl = this;
			this.hwb1.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.None;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(80, 279);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(160, 41);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// btnOk
			// 
			this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
			this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
			this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
			this.btnOk.Location = new System.Drawing.Point(199, 139);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(41, 36);
			this.btnOk.TabIndex = 43;
			// 
			// btnDown
			// 
			this.btnDown.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonDisabled")));
			this.btnDown.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonEnabled")));
			this.btnDown.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonPress")));
			this.btnDown.Location = new System.Drawing.Point(199, 174);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(41, 106);
			this.btnDown.TabIndex = 42;
			this.btnDown.MouseUp+= new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseUp);
			// 
			// btnUp
			// 
			this.btnUp.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonDisabled")));
			this.btnUp.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonEnabled")));
			this.btnUp.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonPress")));
			this.btnUp.Location = new System.Drawing.Point(199, 34);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(41, 106);
			this.btnUp.TabIndex = 41;
			this.btnUp.MouseUp+= new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
			this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
			this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
			this.btnClose.Location = new System.Drawing.Point(0, 279);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(41, 41);
			this.btnClose.TabIndex = 40;
			this.btnClose.MouseUp+= new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
			// 
			// btnBackup
			// 
			this.btnBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnBackup.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnBackup.ImageButtonDisabled")));
			this.btnBackup.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnBackup.ImageButtonEnabled")));
			this.btnBackup.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnBackup.ImageButtonPress")));
			this.btnBackup.Location = new System.Drawing.Point(40, 279);
			this.btnBackup.Name = "btnBackup";
			this.btnBackup.Size = new System.Drawing.Size(41, 41);
			this.btnBackup.TabIndex = 44;
			this.btnBackup.MouseUp+= new System.Windows.Forms.MouseEventHandler(this.btnBackup_MouseUp);
			// 
			// FormBackup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.btnBackup);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.btnClose);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FormBackup";
			this.Text = "FormBackup";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load+= new System.EventHandler(this.FormBackup_Load);
			this.KeyDown+= new System.Windows.Forms.KeyEventHandler(this.FormBackup_KeyDown);
			this.ResumeLayout(false);

		}

		#endregion windows form designer generated code
    }
}
