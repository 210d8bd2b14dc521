/*
 * Shows the reference units of one treatment unit as a scrolling list of seven clickable labels,
 * with the current unit in the fourth label and up to three neighbours on each side. On Load,
 * initControls builds the labels, reads the column indexes and subscribes to the GPS callback.
 * InitValues then reads the units from the database, and showPos draws the window around
 * _currentPos. Buttons, arrow keys and label clicks all change _currentPos and redraw through
 * showPos, while OK, Right or Return open the selected unit in a modal dialog. GPS readings are
 * averaged over the last three and shown as distance and bearing to the selected unit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormReferenceUnitList : Form
    {
        private HardwareButton hwb1;

        private PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private Label labelInfo;
        private PictureButton btnRight;
        private Label lblGpsDirection;
        private Label lblGpsDist;
        private PictureButton brnPlotMap;
        private PictureButton btnMove;

        private Guid _tuGUID;
        private Project _project;
        /// <summary>
        /// Fixed window of seven labels built in initControls; label i shows list index _currentPos
        /// + i - 3, so label 3 is always the current unit.
        /// </summary>
        private ClickableLabel[] _arrayOfLabels;
        /// <summary>
        /// Index into _listOfReferenceUnits of the highlighted unit; movePos keeps it between 0 and
        /// Count - 1.
        /// </summary>
        private int _currentPos;
        private List<ReferenceUnit> _listOfReferenceUnits;
        /// <summary>
        /// Set in showPos only when the list is not empty, so _selectedRu stays null for an empty
        /// list, which selectReferenceUnit and UpdateGpsPos check for.
        /// </summary>
        private Guid _selectedGUID;
        private ReferenceUnit _selectedRu;
        private TreatmentUnit _tu;

        private string _selectedPlotDesc;

        /// <summary>
        /// Zero-based column indexes passed to GetValue, each one less than the column's
        /// ColumnOrder; set in initControls.
        /// </summary>
        private int posChecked;
        private int posTCordNorth;
        private int posTCordEast;
        private string _tuDescription;

        private List<GPSPos> _listOfGpsPos;
        /// <summary>
        /// Recent GPS readings, one list per callback; UpdateGpsPos trims it back to the newest
        /// three.
        /// </summary>
        private List<List<GPSPos>> _listOfGpsPosAcc;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Detach from the GPS unit so it stops calling CollectGpsPos, which would otherwise
            // Invoke on a disposed form.
            if (disposing && (_project.GpsUnit != null))
                _project.GpsUnit.UpdateGpsPosCallback -= CollectGpsPos;

            if (disposing && _arrayOfLabels != null)
            {
                // The labels are created in code rather than added to components, so they are
                // unhooked and disposed here.
                foreach (ClickableLabel l in _arrayOfLabels)
                {
                    l.Click -= ClickLableValue_Click;
                    l.Dispose();
                }
                _arrayOfLabels = null;
            }

			base.Dispose(disposing);
		}

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReferenceUnitList));
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelInfo = new System.Windows.Forms.Label();
            this.lblGpsDist = new System.Windows.Forms.Label();
            this.lblGpsDirection = new System.Windows.Forms.Label();
            this.btnRight = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.brnPlotMap = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnMove = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.SuspendLayout();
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
            this.pictureBox1.Location = new System.Drawing.Point(121, 279);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(119, 41);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.labelInfo.Location = new System.Drawing.Point(1, 4);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(238, 25);
            // 
            // lblGpsDist
            // 
            this.lblGpsDist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblGpsDist.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblGpsDist.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lblGpsDist.Location = new System.Drawing.Point(121, 279);
            this.lblGpsDist.Name = "lblGpsDist";
            // 23 high: Mono draws no text in a label lower than its font's line height.
            this.lblGpsDist.Size = new System.Drawing.Size(77, 23);
            // 
            // lblGpsDirection
            // 
            this.lblGpsDirection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblGpsDirection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblGpsDirection.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lblGpsDirection.Location = new System.Drawing.Point(121, 300);
            this.lblGpsDirection.Name = "lblGpsDirection";
            // 23 high: Mono draws no text in a label lower than its font's line height.
            this.lblGpsDirection.Size = new System.Drawing.Size(77, 23);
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
            this.btnRight.TabIndex = 48;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // btnOk
            // 
            this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
            this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
            this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
            this.btnOk.Location = new System.Drawing.Point(199, 139);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(41, 36);
            this.btnOk.TabIndex = 23;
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
            this.btnDown.TabIndex = 22;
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
            this.btnUp.TabIndex = 21;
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
            this.btnClose.TabIndex = 20;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp_1);
            // 
            // brnPlotMap
            // 
            this.brnPlotMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.brnPlotMap.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("brnPlotMap.ImageButtonDisabled")));
            this.brnPlotMap.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("brnPlotMap.ImageButtonEnabled")));
            this.brnPlotMap.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("brnPlotMap.ImageButtonPress")));
            this.brnPlotMap.Location = new System.Drawing.Point(80, 279);
            this.brnPlotMap.Name = "brnPlotMap";
            this.brnPlotMap.Size = new System.Drawing.Size(41, 41);
            this.brnPlotMap.TabIndex = 51;
            this.brnPlotMap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brnPlotMap_MouseUp);
            // 
            // btnMove
            // 
            this.btnMove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnMove.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnMove.ImageButtonDisabled")));
            this.btnMove.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnMove.ImageButtonEnabled")));
            this.btnMove.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnMove.ImageButtonPress")));
            this.btnMove.Location = new System.Drawing.Point(40, 279);
            this.btnMove.Name = "btnMove";
            this.btnMove.Size = new System.Drawing.Size(41, 41);
            this.btnMove.TabIndex = 56;
            this.btnMove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnMove_MouseUp);
            // 
            // FormReferenceUnitList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.btnMove);
            this.Controls.Add(this.brnPlotMap);
            this.Controls.Add(this.lblGpsDirection);
            this.Controls.Add(this.lblGpsDist);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormReferenceUnitList";
            this.Text = "FormReferenceUnitList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormReferenceUnitList_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormReferenceUnitList_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormReferenceUnitList_KeyDown);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;

        public FormReferenceUnitList(Project project, Guid tuGUID, string tuDescription, TreatmentUnit tu )
        {
            InitializeComponent();
            _tuDescription = tuDescription;
            labelInfo.Text = "Plot-list: " + tuDescription;
            _project = project;
            _tuGUID = tuGUID;
            _tu = tu;
            // Created here so it exists before initControls subscribes CollectGpsPos during Load.
            _listOfGpsPosAcc = new List<List<GPSPos>>();
        }

        private void InitValues()
        {
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            // Replaces the whole list; callers reset _currentPos afterwards because the old index
            // may be out of range for the new list.
            _listOfReferenceUnits = dbSqlCeRead.GetAllReferenceUnits(_tuGUID);

        }

        private void FormReferenceUnitList_Load(object sender, EventArgs e)
        {
            // initControls must run before showPos, which reads _arrayOfLabels and posChecked.
            initControls();
            InitValues();
            _currentPos = 0;
            showPos(_currentPos);
        }

        private void initControls()
        {
            // Integer scale factor from the screen width: 240 gives 1, 480 gives 2, and 320 still
            // gives 1.
            int displayMagnifier = _project.DisplayWidth / 240;

            _arrayOfLabels = new ClickableLabel[7];

            // With ComPort_DME empty, the GPS labels stretch across the gap between btnMove and
            // btnRight and the map button is hidden. With the designer layout they start at 40 +
            // 41 = 81, are 199 - 81 = 118 wide, and the direction label sits at 279 + 23 = 302.
            if (_project.ComPort_DME == "")
            {
                lblGpsDist.Left = btnMove.Left + btnMove.Width;
                lblGpsDirection.Left = btnMove.Left + btnMove.Width;

                lblGpsDist.Width = btnRight.Left - (btnMove.Left + btnMove.Width);
                lblGpsDirection.Width = btnRight.Left - (btnMove.Left + btnMove.Width);

                lblGpsDirection.Top = lblGpsDist.Top + lblGpsDist.Height;

                brnPlotMap.Visible = false;
            }
            
            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new Font("Tahoma", 12F, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                // Rows step 35 * magnifier pixels from a top of 34 but are 36 high, so
                // neighbouring borders overlap by one pixel; at magnifier 1, row 6 starts at 244.
                _arrayOfLabels[i].Top = 35 * i * displayMagnifier + 34 * displayMagnifier;
                _arrayOfLabels[i].Height = 36 * displayMagnifier;
                _arrayOfLabels[i].Width = 200 * displayMagnifier;
                _arrayOfLabels[i].Visible = true;
                _arrayOfLabels[i].Click += ClickLableValue_Click;
            }

            Dictionary<string, ColumnDesc> rUnitDesc = _project.ReferenceUnitDesc;
            // The Dictionary indexer throws KeyNotFoundException if the project's column
            // description lacks any of these names.
            posChecked = rUnitDesc["Checked"].ColumnOrder - 1;
            posTCordNorth = rUnitDesc["TCordNorth"].ColumnOrder - 1;
            posTCordEast = rUnitDesc["TCordEast"].ColumnOrder - 1;

            if (_project.GpsUnit != null)
                _project.GpsUnit.UpdateGpsPosCallback += CollectGpsPos;
        }

        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            ClickableLabel currenctClickLabel = (ClickableLabel)sender;

            // showPos set Position to the absolute list index, so clicking any label recentres the
            // window on that unit.
            _currentPos = currenctClickLabel.Position;
            showPos(_currentPos);
        }

        private void CollectGpsPos(List<GPSPos> listOfGpsPos)
        {
            _listOfGpsPos = listOfGpsPos;
            _listOfGpsPosAcc.Add(_listOfGpsPos);
            // Control.Invoke runs UpdateGpsPos on the thread that owns the form and waits for it,
            // so the labels are only changed from that thread.
            this.Invoke(new EventHandler(UpdateGpsPos));
        }
              

        private void UpdateGpsPos(object sender, EventArgs e)
        {
            // Needs at least three readings; the loop sums the first GPSPos of the three newest
            // entries, e.g. with four entries it adds indexes 3, 2 and 1.
            if (_listOfGpsPosAcc.Count > 2)
            {
                int posStart = _listOfGpsPosAcc.Count - 1;
                int posEnd =  posStart - 2;
                double averagePosRt90_Lat = 0;
                double averagePosRt90_Long = 0;
                double averagePosSweref99_Lat = 0;
                double averagePosSweref99_Long = 0;
                double averagePosWgs84_Lat = 0;
                double averagePosWgs84_Long = 0;

                for (int i = posStart; i >= posEnd; i--)
                {
                    averagePosRt90_Lat += _listOfGpsPosAcc[i][0].RT90_Latitude;

                    averagePosRt90_Long += _listOfGpsPosAcc[i][0].RT90_Longitude;
                    
                    averagePosSweref99_Lat += _listOfGpsPosAcc[i][0].SWEREF99_Latitude;
                    
                    averagePosSweref99_Long += _listOfGpsPosAcc[i][0].SWEREF99_Longitude;
                    
                    averagePosWgs84_Lat += _listOfGpsPosAcc[i][0].WGS84_Latitude;
                    
                    averagePosWgs84_Long += _listOfGpsPosAcc[i][0].WGS84_Longitude;


                }

                // Drop the oldest entries until three remain, so between callbacks the list holds
                // at most four.
                while (true)
                {
                    if (_listOfGpsPosAcc.Count > 3)
                        _listOfGpsPosAcc.RemoveAt(0);
                    else
                        break;
                }

                // Divide by 3 because exactly three readings were summed.
                GPSPos currentGpsPosition = new GPSPos();
                currentGpsPosition.RT90_Latitude = averagePosRt90_Lat / 3;
                currentGpsPosition.RT90_Longitude = averagePosRt90_Long / 3;
                currentGpsPosition.SWEREF99_Latitude = averagePosSweref99_Lat / 3;
                currentGpsPosition.SWEREF99_Longitude = averagePosSweref99_Long / 3;
                currentGpsPosition.WGS84_Latitude = averagePosWgs84_Lat / 3;
                currentGpsPosition.WGS84_Longitude = averagePosWgs84_Long / 3;

                // The average is still computed and the list trimmed when nothing is selected;
                // only the display is skipped.
                if (_selectedRu == null)
                    return;

                string ruNorth = _selectedRu.GetValue(posTCordEast).Trim();
                string ruEast = _selectedRu.GetValue(posTCordNorth).Trim();

                if (ruNorth.Length > 0 & ruEast.Length > 0)
                {
                    Direction direction = new Direction(Convert.ToDouble(ruEast), Convert.ToDouble(ruNorth), currentGpsPosition);
                    // Below 10000 m the distance is shown in metres; otherwise it is rounded to
                    // kilometres, so 12345 m shows as 12 km.
                    if (Convert.ToInt32(Math.Round(direction.Distance())) < 10000)
                    {
                        lblGpsDist.Text = Convert.ToInt32(Math.Round(direction.Distance())) + " m";
                    }
                    else 
                    {
                        lblGpsDist.Text = Convert.ToInt32(Math.Round(direction.Distance()/ 1000)) + " km";
                    }
                    
                    lblGpsDirection.Text = Convert.ToInt32(Math.Round(direction.Angle())) + " º";
                    lblGpsDist.Refresh();
                    lblGpsDirection.Refresh();
                }

            }
        }


        /// <summary>
        /// Fills label i with list index currentPos - (3 - i) and hides labels whose index falls
        /// outside the list. For currentPos 1 in a five-unit list, labels 0 and 1 are hidden and
        /// labels 2 to 6 show indexes 0 to 4. Checked units (value "1") are green, others white,
        /// and label 3 is then recoloured blue unless checked.
        /// </summary>
        private void showPos(int currentPos)
        {
            int i = 0;
            string checkValue = string.Empty;

            foreach (ClickableLabel l in _arrayOfLabels)
            {
                if (currentPos - (3 - i) >= 0 & (currentPos - (3 - i)) < _listOfReferenceUnits.Count)
                {
                    _arrayOfLabels[i].Position = currentPos - (3 - i);
                    _arrayOfLabels[i].Visible = true;

                    if (!_listOfReferenceUnits[currentPos - (3 - i)].PlotNrOriginal.Equals(null))
                        _arrayOfLabels[i].Text = _listOfReferenceUnits[currentPos - (3 - i)].PlotNrOriginal.ToString();
                    else
                        _arrayOfLabels[i].Text = _listOfReferenceUnits[currentPos - (3 - i)].Description;

                    checkValue = _listOfReferenceUnits[currentPos - (3 - i)].GetValue(posChecked);


                    if (checkValue == "1")
                    {
                        l.BackColor = Color.Green;
                        l.ForeColor = Color.Wheat;
                    }
                    else
                    {
                        l.BackColor = Color.White;
                        l.ForeColor = Color.Black;
                    }
                }
                else
                {
                    _arrayOfLabels[i].Visible = false;
                }


                // Label 3 always maps to currentPos itself, so this index is in range whenever the
                // list is non-empty.
                if (_listOfReferenceUnits.Count > 0)
                {

                    if (i == 3)
                    {
                        checkValue = _listOfReferenceUnits[currentPos + i - 3].GetValue(posChecked);
                        if (checkValue == "1")
                        {
                            l.BackColor = Color.Green;
                            l.ForeColor = Color.Wheat;
                        }
                        else
                        {
                            l.BackColor = Color.CornflowerBlue;
                            l.ForeColor = Color.Wheat;
                        }
                    }
                }

                i++;
            }

            if (_listOfReferenceUnits.Count > 0)
            {

                _selectedRu = _listOfReferenceUnits[currentPos];
                // The Guid constructor throws FormatException if the stored value is not a GUID
                // string.
                _selectedGUID = new Guid(_listOfReferenceUnits[currentPos].GetValueByName("ReferenceUnitGUID"));

                _selectedPlotDesc = _listOfReferenceUnits[currentPos].Description;
            }

            // With an empty list Count - 1 is -1, so Down stays enabled, but movePos then finds no
            // room and does nothing.
            if (currentPos == _listOfReferenceUnits.Count - 1)
            {
                btnDown.Enabled = false;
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

        private void btnClose_MouseUp_1(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(1);
        }

        /// <summary>
        /// Moves one step in the sign's direction and redraws only if the new index stays inside
        /// the list; any positive value counts as one step down.
        /// </summary>
        private void movePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < _listOfReferenceUnits.Count - 1)
                {
                    _currentPos = _currentPos + 1;
                    showPos(_currentPos);
                }
            }
            else
            {
                if (_currentPos > 0)
                {
                    _currentPos = _currentPos - 1;
                    showPos(_currentPos);
                }
            }
        }



        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees these keys before the focused
        /// control. Left closes the form, while Right and Return both open the selected unit.
        /// </summary>
        private void FormReferenceUnitList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                movePos(-1);
            }

            if (e.KeyCode == Keys.Down)
            {
                movePos(1);
            }

            if (e.KeyCode == Keys.Left)
            {
                this.Close();
            }
            if (e.KeyCode == Keys.Right)
            {
                selectReferenceUnit();
            }
            if (e.KeyCode == Keys.Return)
            {
                selectReferenceUnit();
            }
        }

        private void selectReferenceUnit()
        {
            // Nothing to open when the list is empty.
            if (_selectedRu == null)
                return;

            // The wait cursor covers only the construction of FormReferenceUnit, not the time the
            // dialog is open.
            Cursor.Current = Cursors.WaitCursor;


            _project.SelectedReferenceUnit = _selectedRu.Description;

            FormReferenceUnit ru = new FormReferenceUnit(_project, _selectedRu, _tu);
           
            Cursor.Current = Cursors.Default;

            // The GPS callback is detached while the dialog is modal and reattached afterwards, so
            // the handler count after the dialog matches the count before it.
            if (_project.GpsUnit != null)
                _project.GpsUnit.UpdateGpsPosCallback -= CollectGpsPos;
            
            ru.ShowDialog();

            if (_project.GpsUnit != null)
                _project.GpsUnit.UpdateGpsPosCallback += CollectGpsPos;

            ru.Dispose();

        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
           selectReferenceUnit();
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            selectReferenceUnit();
        }

        /// <summary>
        /// Recomputes from the database whether the treatment unit has any tree or plant, after
        /// edits in the child dialogs, and passes that result to the project.
        /// </summary>
        private void FormReferenceUnitList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            _project.UpdateTreeOrPlantExist(dbSqlCeRead.TreeOrPlantExistInTreatmentUnit(_tuGUID));
        }

        private void brnPlotMap_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // _selectedRu and _selectedPlotDesc come from the last showPos call.
            FormPlotMap i = new FormPlotMap(_project, _selectedRu, _selectedPlotDesc);
            Cursor.Current = Cursors.Default;
            i.ShowDialog();

            i.Dispose();
        }

        private void btnMove_MouseUp(object sender, MouseEventArgs e)
        {
            FormMovePlot f = new FormMovePlot(_project, _selectedRu, _tuGUID, _tuDescription, _tu);
            f.ShowDialog();

            f.Dispose();

            // The move dialog may change the units, so the list is reloaded and the window reset
            // to the first unit.
            InitValues();
            _currentPos = 0;
            showPos(_currentPos);
        }

    }
}
