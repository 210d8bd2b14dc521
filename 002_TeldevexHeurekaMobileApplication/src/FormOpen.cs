using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Files;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
	/// <summary>
	/// Lists the inventory databases, one folder under DatabasePath each, in seven label slots and
	/// opens the one in the middle slot.
	/// </summary>
	public class FormOpen : System.Windows.Forms.Form
	{
		#region fields

		private int _currentPos;

		private ClickableLabel[] _arrayOfLabels;

		/// <summary>
		/// Folder and file of each database, at the same index.
		/// </summary>
		private List<string> _listOfDirs;
		private List<string> _listOfFiles;

		private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
		private PictureBox pictureBox1;
		private System.Windows.Forms.Label labelInfo;
		private PictureButton btnOk;
		private PictureButton btnDown;
		private PictureButton btnUp;
		private PictureButton btnClose;
		private PictureButton btnRight;
		private Project _project;
		private System.ComponentModel.IContainer components = null;

		#endregion fields

		#region constructors and destructor

		public FormOpen(Project project)
		{
			InitializeComponent();
			_project = project;
			labelInfo.Text = "Open inventory";
		}

		#endregion constructors and destructor

		#region initialization

		private void InitValues()
		{
			_listOfDirs = new List<string>();
			_listOfFiles = new List<string>();
			if (!Directory.Exists(_project.DatabasePath))
				return;

			string[] dirs = Directory.GetDirectories(_project.DatabasePath);
			Array.Sort(dirs);
			foreach (string dir in dirs)
			{
				string leaf = Path.GetFileName(dir);
				foreach (string file in new DatabaseFiles(_project, leaf).GetDatabaseFiles())
				{
					_listOfDirs.Add(leaf);
					_listOfFiles.Add(file);
				}
			}
		}

		private void initControls()
		{
			int scaleFactor = _project.DisplayWidth / 240;

			_arrayOfLabels = new ClickableLabel[7];

			for (int i = 0; i < 7; i++)
			{
				_arrayOfLabels[i] = new ClickableLabel();
				_arrayOfLabels[i].Parent = this;
				_arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
				_arrayOfLabels[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
				_arrayOfLabels[i].Left = 0;
				_arrayOfLabels[i].Top = 35 * i * scaleFactor + 34 * scaleFactor;
				_arrayOfLabels[i].Height = 36 * scaleFactor;
				_arrayOfLabels[i].Width = 200 * scaleFactor;
				_arrayOfLabels[i].Visible = true;
				_arrayOfLabels[i].Click += new EventHandler(ClickLableValue_Click);
			}
		}

		#endregion initialization

		#region methods

		private void movePos(int posToMove)
		{
			if (posToMove > 0)
			{
				if (_currentPos < _listOfFiles.Count - 1)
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

		/// <summary>
		/// Slot i shows database currentPos - (3 - i), so slot 3 always holds currentPos.
		/// </summary>
		private void showPos(int currentPos)
		{
			int i = 0;
			foreach (ClickableLabel label in _arrayOfLabels)
			{
				int pos = currentPos - (3 - i);
				if ((pos >= 0) & (pos < _listOfFiles.Count))
				{
					label.Visible = true;
					label.Position = pos;
					label.Text = _listOfDirs[pos] + "\\" + _listOfFiles[pos];
					if (i == 3)
					{
						label.BackColor = Color.CornflowerBlue;
						label.ForeColor = Color.Wheat;
					}
				}
				else
				{
					label.Visible = false;
				}
				i++;
			}

			btnDown.Enabled = currentPos < _listOfFiles.Count - 1;
			btnDown.Invalidate();
			btnUp.Enabled = currentPos > 0;
			btnUp.Invalidate();
		}

		/// <summary>
		/// Makes the selected database the project's inventory and opens its treatment units.
		/// </summary>
		private void openDatabase()
		{
			if (_listOfFiles.Count == 0)
				return;

			Cursor.Current = Cursors.WaitCursor;
			_project.DatabaseDir = _listOfDirs[_currentPos];
			_project.DatabaseFile = _listOfFiles[_currentPos];
			_project.SelectedArea = _listOfDirs[_currentPos];
			try
			{
				loadInventory(_project);
			}
			catch (SqlCeException ex)
			{
				Cursor.Current = Cursors.Default;
				MessageBox.Show("Could not open database: " + ex.Message);
				return;
			}

			FormTreatmentUnitList treatmentUnitList = new FormTreatmentUnitList(_project);
			Cursor.Current = Cursors.Default;
			treatmentUnitList.ShowDialog();
			treatmentUnitList.Dispose();
		}

		/// <summary>
		/// Brings the project's database up to date and loads its column descriptions into the
		/// project. Every database object copies the database location when it is created, so they
		/// are created after DatabaseDir and DatabaseFile are set.
		/// </summary>
		private static void loadInventory(Project project)
		{
			new DBSqlCeVersionUpdate(project).Update("1.00");
			DBSqlCeRead read = new DBSqlCeRead(project);
			read.AlphaDeltaExist();
			project.TreatmentUnitDesc = read.GetColumnDescData("TreatmentUnit");
			project.ReferenceUnitDesc = read.GetColumnDescData("ReferenceUnit");
			project.ReferenceUnitTreeDesc = read.GetColumnDescData("ReferenceUnitTree");
			project.ReferenceUnitPlantDesc = read.GetColumnDescData("ReferenceUnitPlant");
			project.ReferenceUnitSiteDataDesc = read.GetColumnDescData("ReferenceUnitSiteData");
			project.ReferenceAlphaDeltaDesc = read.GetColumnDescData("ReferenceUnitAlphaDelta");
			project.TreeDesc = read.GetColumnDescData("Tree");
			project.TreeSampleDesc = read.GetColumnDescData("TreeSample");
			project.TreeDeadDesc = read.GetColumnDescData("TreeDead");
			project.PlantMainDesc = read.GetColumnDescData("PlantMain");
			project.PlantBiDesc = read.GetColumnDescData("PlantBi");
			project.SitePositionDesc = read.GetColumnDescData("SitePosition");
			project.TreatmentHistoryDesc = read.GetColumnDescData("TreatmentHistory");
		}

		#endregion methods

		#region eventhandlers

		private void FormOpen_Load(object sender, EventArgs e)
		{
			this.initControls();
			this.InitValues();

			_currentPos = 0;
			this.showPos(_currentPos);

			if (_listOfFiles.Count == 0)
			{
				MessageBox.Show("No inventory database found in " + _project.DatabasePath);
				this.Close();
			}
		}

		private void FormOpen_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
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
			if ((e.KeyCode == System.Windows.Forms.Keys.Return) | (e.KeyCode == System.Windows.Forms.Keys.Right))
			{
				openDatabase();
			}
		}

		private void ClickLableValue_Click(object sender, EventArgs e)
		{
			_currentPos = ((ClickableLabel)sender).Position;
			showPos(_currentPos);
		}

		private void btnOk_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			openDatabase();
		}

		private void btnRight_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			openDatabase();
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

			// The labels were created in code rather than added to components.
			if (disposing && (_arrayOfLabels != null))
			{
				foreach (ClickableLabel label in _arrayOfLabels)
				{
					label.Click -= new EventHandler(ClickLableValue_Click);
					label.Dispose();
				}
				_arrayOfLabels = null;
			}

			base.Dispose(disposing);
		}

		#endregion dispose

		#region windows form designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOpen));
			this.labelInfo = new System.Windows.Forms.Label();
			this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnRight = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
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
			this.pictureBox1.Location = new System.Drawing.Point(40, 279);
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
			this.btnOk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnOk_MouseUp);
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
			this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseUp);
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
			this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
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
			this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
			// 
			// btnRight
			// 
			this.btnRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRight.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonDisabled")));
			this.btnRight.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonEnabled")));
			this.btnRight.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonPress")));
			this.btnRight.Location = new System.Drawing.Point(199, 279);
			this.btnRight.Name = "btnRight";
			this.btnRight.Size = new System.Drawing.Size(41, 41);
			this.btnRight.TabIndex = 44;
			this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
			// 
			// FormOpen
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.btnRight);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.btnClose);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "FormOpen";
			this.Text = "FormOpen";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.FormOpen_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormOpen_KeyDown);
			this.ResumeLayout(false);
		}

		#endregion windows form designer generated code
	}
}
