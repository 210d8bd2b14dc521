/*
 * Records laser height (HME) and distance (DME) readings for the project's selected tree, shows
 * them in a scrolling seven-row list and saves them to a semicolon-separated text file when the
 * form closes. The constructor loads earlier readings for the same tree from that file. Load
 * builds the rows and subscribes to the two units' callbacks, which hand each reading to the UI
 * thread through Invoke. Readings are kept only between the start and stop buttons, and a timer
 * inserts a placeholder row and restarts the height unit when no height message has come within
 * the configured interval. Navigation, removal and each new reading all update one shared list and
 * one current position, then redraw through showPos.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.WindowsCE.Forms;
using System.Runtime.InteropServices;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
	public class FormTreeLaser : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private Label labelInfo;
		private PictureBox pictureBox1;
		private PictureButton btnOk;
		private PictureButton btnDown;
		private HardwareButton hwb1;
		private PictureButton btnUp;
		private PictureButton btnClose;
		private PictureButton btnRemove;
        /// <summary>
        /// Last reading handed over by the HME callback; SaveHmeTree reads it on the UI thread.
        /// </summary>
        private HMETree _hmeTree;
        /// <summary>
        /// Last reading handed over by the DME callback; SaveDmeTree reads it on the UI thread.
        /// </summary>
        private DMETree _dmeTree;
        private Tree _selectedTree;
        private Project _project;
        /// <summary>
        /// Index into _listOfHmePos of the highlighted entry; it is never set below 0.
        /// </summary>
        private int _currentPos;
        /// <summary>
        /// Height and distance readings in arrival order; writeDataToFile saves exactly this list.
        /// </summary>
        private List<HMETree> _listOfHmePos;
        private PictureButton btnGpsLogStop;
        private PictureButton btnGpsLogStart;
        private System.Windows.Forms.Timer timerLastReceive;
        /// <summary>
        /// Seven rows: the current entry sits in row 3, with up to three neighbours shown on each
        /// side.
        /// </summary>
        private ClickableLabel[] _arrayOfLabels;
        private Label lblReceiving;
        /// <summary>
        /// Environment.TickCount of the last height message or of the last start, which the
        /// watchdog compares against _TimerIntervall.
        /// </summary>
        private int _LastLaserMessageTicks;
        /// <summary>
        /// Gate for both callbacks: readings that arrive while this is false are dropped.
        /// </summary>
        private bool _receiveData = false;
        private Label lblInfo;
		/// <summary>
		/// Counters shown in the status line as "H:heights(missing)    D:distances"; the start
		/// button resets them.
		/// </summary>
		private int _HmeCount = 0;
        private int _HmeMissingCount = 0;
		private int _DmeCount = 0;
        /// <summary>
        /// Watchdog period in ms, also stamped on every new reading.
        /// </summary>
        private int _TimerIntervall;
        /// <summary>
        /// Wall-clock time of the last start, copied onto each new reading.
        /// </summary>
        private DateTime _StartLogg;
        /// <summary>
        /// Tick count of the last start, copied onto each new reading and saved as field 5.
        /// </summary>
        private int _StartTick;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}

                // Detaches under the same IsOpen checks that initControls used to attach.
                if (_project.DMEUnit.IsOpen)
                {
                    _project.DMEUnit.UpdateDmeTreeCallback -= CollectDME;
                }
                if (_project.HMEUnit.IsOpen)
                {
                    _project.HMEUnit.UpdateHmeTreeCallback -= CollectHME;
                }
			}
			base.Dispose( disposing );
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreeLaser));
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnRemove = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnGpsLogStop = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnGpsLogStart = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.timerLastReceive = new System.Windows.Forms.Timer();
            this.lblReceiving = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.labelInfo.Location = new System.Drawing.Point(1, 4);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(238, 25);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(41, 279);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(199, 41);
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
            this.btnOk.TabIndex = 41;
            // 
            // btnDown
            // 
            this.btnDown.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonDisabled")));
            this.btnDown.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonEnabled")));
            this.btnDown.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonPress")));
            this.btnDown.Location = new System.Drawing.Point(199, 174);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(41, 106);
            this.btnDown.TabIndex = 40;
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
            this.btnUp.TabIndex = 39;
            this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 279);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 38;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.btnRemove.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonDisabled")));
            this.btnRemove.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonEnabled")));
            this.btnRemove.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonPress")));
            this.btnRemove.Location = new System.Drawing.Point(40, 279);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(41, 41);
            this.btnRemove.TabIndex = 42;
            this.btnRemove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRemove_MouseUp_1);
            // 
            // btnGpsLogStop
            // 
            this.btnGpsLogStop.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.btnGpsLogStop.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStop.ImageButtonDisabled")));
            this.btnGpsLogStop.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStop.ImageButtonEnabled")));
            this.btnGpsLogStop.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStop.ImageButtonPress")));
            this.btnGpsLogStop.Location = new System.Drawing.Point(120, 279);
            this.btnGpsLogStop.Name = "btnGpsLogStop";
            this.btnGpsLogStop.Size = new System.Drawing.Size(41, 41);
            this.btnGpsLogStop.TabIndex = 57;
            this.btnGpsLogStop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnGpsLogStop_MouseUp);
            // 
            // btnGpsLogStart
            // 
            this.btnGpsLogStart.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.btnGpsLogStart.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStart.ImageButtonDisabled")));
            this.btnGpsLogStart.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStart.ImageButtonEnabled")));
            this.btnGpsLogStart.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStart.ImageButtonPress")));
            this.btnGpsLogStart.Location = new System.Drawing.Point(80, 279);
            this.btnGpsLogStart.Name = "btnGpsLogStart";
            this.btnGpsLogStart.Size = new System.Drawing.Size(41, 41);
            this.btnGpsLogStart.TabIndex = 56;
            this.btnGpsLogStart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnGpsLogStart_MouseUp);
            // 
            // timerLastReceive
            // 
            this.timerLastReceive.Enabled = true;
            this.timerLastReceive.Interval = 2000;
            this.timerLastReceive.Tick += new System.EventHandler(this.timerLastReceive_Tick);
            // 
            // lblReceiving
            // 
            this.lblReceiving.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblReceiving.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.lblReceiving.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lblReceiving.Location = new System.Drawing.Point(161, 281);
            this.lblReceiving.Name = "lblReceiving";
            // 23 high: Mono draws no text in a label lower than its font's line height.
            this.lblReceiving.Size = new System.Drawing.Size(77, 23);
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblInfo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(161, 301);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(77, 20);
            // 
            // FormTreeLaser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblReceiving);
            this.Controls.Add(this.btnGpsLogStop);
            this.Controls.Add(this.btnGpsLogStart);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "FormTreeLaser";
            this.Text = "FormTreeLaser";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormTreeLaser_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTreeLaser_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        public FormTreeLaser(Project project, Tree selectedTree)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this._project = project;
            this._selectedTree = selectedTree;
            this._listOfHmePos = new List<HMETree>();
            this._StartLogg = DateTime.Now;
            // Loads before the rows exist; they are first drawn in FormTreeLaser_Load.
            readDataFromFile();
        }

        /// <summary>
        /// Reads one reading per line using fields 3 to 14 of the layout that writeDataToFile
        /// writes; fields 0 to 2 are not read back. CompleteMessage and TimeStartLogg are not
        /// stored, so loaded entries lack them. Both sides use Windows-1252 and the current culture
        /// for numbers and dates.
        /// </summary>
        private void readDataFromFile()
        {
            // The name is area_treatment-reference_treeId.txt, so each tree keeps its own file.
            string filename = _project.SelectedArea + "_" + _project.SelectedTreatmentUnit + "-" + _project.SelectedReferenceUnit + "_" + _project.SelectedTreeId + ".txt";
            String path = _project.DatabasePath;
            if (File.Exists(path + filename))
            {
                using (StreamReader logFile = new StreamReader(path + "\\" + filename, System.Text.Encoding.GetEncoding(1252)))
                {
                    string rad;
                    string[] arrayParam;
                    // Peek returns -1 at end of stream, which ends the loop.
                    while (logFile.Peek() >= 0)
                    {
                        rad = logFile.ReadLine();
                        arrayParam = rad.Split(';');
                        HMETree hmeTree = new HMETree();
                        // Field 3 holds the seconds-precision stamp written by writeDataToFile, so
                        // sub-second time is not restored.
                        hmeTree.TimeTaken = Convert.ToDateTime(arrayParam[3]);
                        hmeTree.TickCount = Convert.ToInt32(arrayParam[4]);
                        hmeTree.TickStartLogg = Convert.ToInt32(arrayParam[5]);
                        hmeTree.Height = Convert.ToDouble(arrayParam[6]);
                        hmeTree.Dist = Convert.ToDouble(arrayParam[7]);
                        hmeTree.DistA = Convert.ToInt32(arrayParam[8]);
                        hmeTree.DistB = Convert.ToInt32(arrayParam[9]);
                        hmeTree.DistC = Convert.ToInt32(arrayParam[10]);
                        hmeTree.XPos = Convert.ToDouble(arrayParam[11]);
                        hmeTree.YPos = Convert.ToDouble(arrayParam[12]);
                        hmeTree.TimerIntervall = Convert.ToInt32(arrayParam[13]);
                        hmeTree.ErrorCode = arrayParam[14];
                        _listOfHmePos.Add(hmeTree);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the tree's file from the whole in-memory list. Because the old file is deleted
        /// first, the append-mode writer starts empty, and entries removed in the form disappear
        /// from disk as well.
        /// </summary>
        private void writeDataToFile()
        {
            string filename = _project.SelectedArea + "_" + _project.SelectedTreatmentUnit + "-" + _project.SelectedReferenceUnit + "_" + _project.SelectedTreeId + ".txt";
            String path = _project.DatabasePath;
            if (File.Exists(path + filename))
                File.Delete(path + filename);

            using (StreamWriter logFile = new StreamWriter(path + filename, true, System.Text.Encoding.GetEncoding(1252)))
            {
                foreach (HMETree hmeTree in _listOfHmePos)
                {
                    // Builds yyyy-MM-dd HH:mm:ss by hand with zero padding, so the result does not
                    // depend on the culture's date pattern.
                    string dateStamp = hmeTree.TimeTaken.Year.ToString().PadLeft(4, '0') + "-" + hmeTree.TimeTaken.Month.ToString().PadLeft(2, '0') + "-" + hmeTree.TimeTaken.Day.ToString().PadLeft(2, '0') + " " + hmeTree.TimeTaken.Hour.ToString().PadLeft(2, '0') + ":" + hmeTree.TimeTaken.Minute.ToString().PadLeft(2, '0') + ":" + hmeTree.TimeTaken.Second.ToString().PadLeft(2, '0');
                    StringBuilder strLogg = new StringBuilder();
                    // This field order must match the indices in readDataFromFile: 0 treatment
                    // unit, 1 reference unit, 2 tree id, 3 stamp, 4 tick count, 5 start tick, 6
                    // height, 7 distance, 8 to 10 DistA to DistC, 11 and 12 X and Y, 13 timer
                    // interval, 14 error code.
                    strLogg.Append(_project.SelectedTreatmentUnit + ";");
                    strLogg.Append(_project.SelectedReferenceUnit + ";");
                    strLogg.Append(_project.SelectedTreeId + ";");
                    strLogg.Append(dateStamp + ";");
                    strLogg.Append(hmeTree.TickCount.ToString() + ";");
                    strLogg.Append(hmeTree.TickStartLogg.ToString() + ";");
                    strLogg.Append(hmeTree.Height.ToString() + ";");
                    // Distance and both positions are rounded to three decimals, while height is
                    // written as is.
                    strLogg.Append(Math.Round(hmeTree.Dist, 3).ToString() + ";");
                    strLogg.Append(hmeTree.DistA.ToString() + ";");
                    strLogg.Append(hmeTree.DistB.ToString() + ";");
                    strLogg.Append(hmeTree.DistC.ToString() + ";");
                    strLogg.Append(Math.Round(hmeTree.XPos, 3).ToString() + ";");
                    strLogg.Append(Math.Round(hmeTree.YPos, 3).ToString() + ";");
                    strLogg.Append(hmeTree.TimerIntervall.ToString() + ";");
                    strLogg.Append(hmeTree.ErrorCode.ToString());
                    logFile.WriteLine(strLogg.ToString());
                }
            }
        }
		
		/// <summary>
		/// Closes the receive gate before the list is written; closing then disposes the form,
		/// which detaches the callbacks.
		/// </summary>
		void CloseForm()
		{
            StopSendHME();
            writeDataToFile();
			Close();
		}

		private void btnClose_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			CloseForm();
        }

        /// <summary>
        /// Moves the highlight by one entry. Any positive argument steps forward and zero or
        /// negative steps back, and nothing happens at either end, so _currentPos stays within the
        /// list.
        /// </summary>
        private void movePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < _listOfHmePos.Count - 1)
                {
                    _currentPos++;
                    showPos(_currentPos);
                }
            }
            else
            {
                if (_currentPos > 0)
                {
                    _currentPos--;
                    showPos(_currentPos);
                }
            }
        }
		
		/// <summary>
		/// Row i shows entry currentPos - 3 + i, so row 3 is the current entry, and rows whose
		/// index falls outside the list are hidden. Example: with 7 entries and currentPos 5, rows
		/// 0 to 4 show entries 2 to 6 and rows 5 and 6 are hidden. Each visible row stores its
		/// entry index in Position so a tap can select it.
		/// </summary>
		private void showPos(int currentPos)
		{
			int i = 0;
			foreach(ClickableLabel lbl in _arrayOfLabels)
			{
				if( (currentPos - (3 - i)) >=0 && (currentPos - (3 - i)) < _listOfHmePos.Count)
				{
					_arrayOfLabels[i].Position = currentPos - (3 - i);
					_arrayOfLabels[i].Visible = true;
                    // An entry with a distance but zero height is shown as a distance; every other
                    // entry, including the watchdog placeholder, is shown as a height in mm.
                    if (_listOfHmePos[currentPos - (3 - i)].Dist > 0 && _listOfHmePos[currentPos - (3 - i)].Height == 0)
                    {
                        _arrayOfLabels[i].Text = "Dist: " + Math.Round(Convert.ToDouble(_listOfHmePos[currentPos - (3 - i)].Dist.ToString()), 3) + " m";
                    }
                    else
                    {
                        _arrayOfLabels[i].Text = "Height: " + _listOfHmePos[currentPos - (3 - i)].Height.ToString() + " mm";
                    }
				}
				else
				{
					_arrayOfLabels[i].Visible = false;
				}
				// Only row 3 is ever coloured; rows keep their screen slot, so the highlight stays
				// on the middle row as the list scrolls.
				if(i == 3 && (currentPos - (3 - i)) >=0 && (currentPos - (3 - i)) < _listOfHmePos.Count)
				{
					lbl.BackColor = System.Drawing.Color.CornflowerBlue;
					lbl.ForeColor = System.Drawing.Color.Wheat;
                }
				i++;
			}
			//Vertical move buttons
			if(currentPos == (_listOfHmePos.Count - 1))
            {
                btnDown.Enabled = false;
                btnDown.Invalidate();
            }
            else
            {
                btnDown.Enabled = true;
                btnDown.Invalidate();
            }
			if(currentPos == 0)
            {
                btnUp.Enabled = false;
                btnUp.Invalidate();
            }
            else
            {
                btnUp.Enabled = true;
                btnUp.Invalidate();
            }
			// Remove is enabled only while the list holds at least one entry.
			if(_listOfHmePos.Count > 0)
				btnRemove.Enabled = true;
			else
				btnRemove.Enabled = false;
		}

		/// <summary>
		/// Up and Down move like the arrow buttons, and Left saves and closes like the close
		/// button.
		/// </summary>
		private void FormTreeLaser_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//Cursor up/down
			if(e.KeyCode == Keys.Up)
			{
				movePos(-1);
			}
			if(e.KeyCode == Keys.Down)
			{
				movePos(1);
			}
			//Cursor left/right
			if(e.KeyCode == Keys.Left)
			{
				CloseForm();
			}
			if(e.KeyCode == Keys.Right)
			{
			}
			//Enter
			if(e.KeyCode == Keys.Return)
			{
				return;
			}
			if(e.KeyValue == 13)
			{
				showPanel(true);
			}
		}
		private void showPanel(bool keyEnter)
		{
		}


        private void FormTreeLaser_Load(object sender, EventArgs e)
        {
            // The rows must exist before showPos touches them; the view then opens on the first
            // entry, even when readings were loaded.
            initControls();
            _currentPos = 0;
            showPos(_currentPos);
        }

        private void initControls()
        {
            // Integer scale from the display width: 480 gives 2 and 360 gives 1.
            int multiplyFactor = _project.DisplayWidth / 240;
            _arrayOfLabels = new ClickableLabel[7];
            lblReceiving.Text = " OFF";
			// An empty setting falls back to 3000 ms; any other text must parse as an integer.
			string strTemp = _project.LaserTimerIntervall;
			if(strTemp.Length > 0)
				_TimerIntervall = Convert.ToInt32(strTemp);
			else
				_TimerIntervall = 3000;
            this.timerLastReceive.Interval = _TimerIntervall;
            this.timerLastReceive.Enabled = true;

            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                // With factor 1 the rows start at y=34 and step 35 px while being 36 px high, so
                // neighbouring borders overlap by one pixel and row 6 spans 244 to 280.
                _arrayOfLabels[i].Top = 35 * i * multiplyFactor + (34 * multiplyFactor); 
                _arrayOfLabels[i].Height = 36 * multiplyFactor;
                _arrayOfLabels[i].Width = (200 * multiplyFactor); 
                _arrayOfLabels[i].Visible = true;
                _arrayOfLabels[i].Click += new EventHandler(ClickLableValue_Click);
            }
            // Callbacks are attached only for units that are already open; Dispose detaches under
            // the same checks.
            if (_project.HMEUnit.IsOpen)
            {
                _project.HMEUnit.UpdateHmeTreeCallback += CollectHME;
            }
            if (_project.DMEUnit.IsOpen)
            {
                _project.DMEUnit.UpdateDmeTreeCallback += CollectDME;
            }
            _project.SelectedTreeDiameter = 0;
        }

        void ClickLableValue_Click(object sender, EventArgs e)
        {
            // Selects the entry that the tapped row is showing.
            ClickableLabel selectedLabel = (ClickableLabel)sender;
            _currentPos = selectedLabel.Position;
            showPos(_currentPos);
        }

        void CollectHME(HMETree hmeTree)
        {
            _hmeTree = new HMETree();
            _hmeTree = hmeTree;
            // Invoke runs SaveHmeTree on the UI thread and blocks until it returns, so the reading
            // in _hmeTree is used before this callback completes.
            this.Invoke(new EventHandler(SaveHmeTree));
        }

        void CollectDME(DMETree dmeTree)
        {
            _dmeTree = new DMETree();
            _dmeTree = dmeTree;
            // Same hand-over as CollectHME, for distance readings.
            this.Invoke(new EventHandler(SaveDmeTree));
        }

        private void SaveHmeTree(object sender, EventArgs e)
        {
            if (_receiveData)
            {
                string heightMessage = _hmeTree.CompleteMessage;
                double heightValue = _hmeTree.Height;
                DateTime timeTaken = _hmeTree.TimeTaken;
                int ticks = _hmeTree.TickCount;
                string errorCode = _hmeTree.ErrorCode;
                // Stamping the arrival tick here is what keeps the watchdog from inserting
                // placeholders.
                _LastLaserMessageTicks = Environment.TickCount;
                _HmeCount++;
                createHmeData(heightMessage, heightValue, timeTaken, ticks, errorCode);
            }
        }
        
        private void SaveDmeTree(object sender, EventArgs e)
        {
            if (_receiveData)
            {
                // Distance readings take the handheld's own time and tick count, and they leave
                // the watchdog stamp alone.
                DateTime timeTaken = DateTime.Now;
                int ticks = Environment.TickCount;
                _DmeCount++;
                createHmeData(_dmeTree.Dist, _dmeTree.DistA, _dmeTree.DistB, _dmeTree.DistC, _dmeTree.XPos, _dmeTree.YPos, timeTaken, ticks);
            }
        }

        /// <summary>
        /// Appends a height reading, moves the highlight to it and refreshes the counts; for
        /// example, 5 heights, 1 miss and 3 distances show "H:5(1)    D:3".
        /// </summary>
        private void createHmeData(string hmeMessage, double height, DateTime timeTaken, int ticks, string errorCode)
        {
            HMETree hmeTree = new HMETree();
            hmeTree.CompleteMessage = hmeMessage;
            hmeTree.Height = height;
            hmeTree.TimeTaken = timeTaken;
            hmeTree.TickCount = ticks;
            hmeTree.TimeStartLogg = _StartLogg;
            hmeTree.TickStartLogg = _StartTick;
            hmeTree.TimerIntervall = _TimerIntervall;
            hmeTree.ErrorCode = errorCode;
            if(this._listOfHmePos == null)
                this._listOfHmePos = new List<HMETree>();
            this._listOfHmePos.Add(hmeTree);
            labelInfo.Text = "H:" + _HmeCount.ToString() + "(" + _HmeMissingCount.ToString() + ")" + "    D:" + _DmeCount.ToString();
            this._currentPos = this._listOfHmePos.Count - 1;
            showPos(this._currentPos);
        }

        /// <summary>
        /// Distance counterpart of the overload above: it sets no height or error code, then
        /// appends, highlights and refreshes the same way.
        /// </summary>
        private void createHmeData(double Dist, int DistA, int DistB, int DistC, double XPos, double YPos, DateTime timeTaken, int ticks)
        {
            HMETree hmeTree = new HMETree();
            hmeTree.Dist = Dist;
            hmeTree.DistA = DistA;
            hmeTree.DistB = DistB;
            hmeTree.DistC = DistC;
            hmeTree.XPos = XPos;
            hmeTree.YPos = YPos;
            hmeTree.TimeTaken = timeTaken;
            hmeTree.TimeStartLogg = _StartLogg;
            hmeTree.TickStartLogg = _StartTick;
            hmeTree.TickCount = ticks;
            hmeTree.TimerIntervall = _TimerIntervall;
            if (this._listOfHmePos == null)
                this._listOfHmePos = new List<HMETree>();
            this._listOfHmePos.Add(hmeTree);
            labelInfo.Text = "H:" + _HmeCount.ToString() + "(" + _HmeMissingCount.ToString() + ")" + "    D:" + _DmeCount.ToString();
            this._currentPos = this._listOfHmePos.Count - 1;
            showPos(this._currentPos);
        }

        private void btnRemove_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        private void btnDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            movePos(1);
        }

        private void btnUp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            movePos(-1);
        }

        private void btnRemove_MouseUp_1(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // After confirmation, removes the highlighted entry and highlights the one before it,
            // clamped at 0. For example, removing entry 0 of 3 leaves the new entry 0 highlighted.
            // The file changes only when the form closes.
            if (System.Windows.Forms.MessageBox.Show("Delete selected position?", "Information", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
            {
                if (_listOfHmePos.Count > 0)
                {
                    this._listOfHmePos.RemoveAt(_currentPos);
                    _currentPos--;
                    if (_currentPos < 0) _currentPos = 0;
                    showPos(_currentPos);
                }
            }
        }

        private void btnGpsLogStart_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Starts a new logging run: the counters and the start time and tick stamped on later
            // readings are reset before the gate opens.
            this._HmeCount = 0;
            this._DmeCount = 0;
            this._HmeMissingCount = 0;
            this._StartLogg = DateTime.Now;
            this._StartTick = Environment.TickCount;
            StartSendHME();
        }

        private void btnGpsLogStop_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            StopSendHME();
        }
        /// <summary>
        /// Opens the gate if either unit is open, but only the height unit gets its buffer reset
        /// and is told to send; lblInfo reports a closed unit. Stamping _LastLaserMessageTicks
        /// first gives the watchdog a full interval before it can fire.
        /// </summary>
        private void StartSendHME()
        {
            if (_project.HMEUnit.IsOpen)
            {
                this._LastLaserMessageTicks = Environment.TickCount;
                _receiveData = true;
                lblReceiving.Text = " ON";
                _project.HMEUnit.ResetBuffer();
                _project.HMEUnit.StartSendingData();
                if (!_project.DMEUnit.IsOpen)
                {
                    lblInfo.Text = " DME Closed";
                }

            }
            else
            {
                lblInfo.Text = " HME Closed";
            }

            if (_project.DMEUnit.IsOpen)
            {
                _receiveData = true; 
            }
        }

        /// <summary>
        /// Mirrors StartSendHME: closes the gate if either unit is open and stops only the height
        /// unit.
        /// </summary>
        private void StopSendHME()
        {
            if (_project.HMEUnit.IsOpen)
            {
                _receiveData = false;
                lblReceiving.Text = " OFF";
                _project.HMEUnit.StopSendingData();
            }
            else
            {
                lblInfo.Text = " HME Closed";
            }

            if (_project.DMEUnit.IsOpen)
            {
                _receiveData = false;
            }
        }

        /// <summary>
        /// While logging with an open height unit, a gap longer than _TimerIntervall since the last
        /// height message counts as a miss. It logs a placeholder row ("-----", height 99999999.9,
        /// error "Force restart") and restarts the unit, which resets the stamp. Example: with
        /// interval 3000, a last message at tick 10000 and a check at 13500, 3500 &gt; 3000 adds
        /// one placeholder. Because the timer itself ticks every _TimerIntervall, a gap can be
        /// noticed up to nearly two intervals after the last message.
        /// </summary>
        private void timerLastReceive_Tick(object sender, EventArgs e)
        {
            if (_receiveData && _project.HMEUnit.IsOpen)
            {
                int currentTicks = Environment.TickCount;
                if (Math.Abs(_LastLaserMessageTicks - currentTicks) > _TimerIntervall)
                {
                    _HmeMissingCount++;
                    createHmeData("-----", 99999999.9, DateTime.Now, currentTicks, "Force restart");
                    StartSendHME();
                }
            }
        }
    }

}
