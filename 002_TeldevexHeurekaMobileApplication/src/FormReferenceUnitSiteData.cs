/*
 * Shows and edits the site data of one reference unit, and can average logged GPS points into that
 * unit's GPS coordinates. On load the form builds seven rows of description and value labels,
 * reads the site data for the unit's GUID from the database and lists the visible columns in
 * _validPos. It then draws a window around _currentPos, which always sits in the middle row. Keys,
 * the up and down buttons and label clicks move the cursor, and Enter, OK or a value click open
 * the numeric or left/right input panel. The panel callbacks write the edited values back into
 * _referenceUnitSiteData, and closing the form saves that data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormReferenceUnitSiteData : Form
    {
        // clean up all components here
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The left/right panel is released in the same block as the numeric panel, since the
            // constructor creates both together.
            if (disposing && _InputPanelNumeric != null)                 // clean up panel
            {
                _InputPanelNumeric.ClickedNumericEvent -=
                    ClickedNumericValue_Event;
                _InputPanelNumeric.ClickedBackEvent -=
                    ClickedBack_Event;
                _InputPanelNumeric.ClickedDotEvent -=
                    ClickedDot_Event;
                _InputPanelNumeric.Dispose();
                _InputPanelNumeric = null;

                _InputPanelLeftRight.ClickedLeftEvent -=
                    ClickedLeft_Event;
                _InputPanelLeftRight.ClickedRightEvent -=
                    ClickedRight_Event;
                _InputPanelLeftRight.Dispose();
                _InputPanelLeftRight = null;
            }
            // Removing CollectGpsPos here also covers a form that is disposed while GPS logging
            // still runs; removing a handler that is not attached leaves the delegate unchanged.
            if (disposing && _project.GpsUnit != null)
            {
                _project.GpsUnit.UpdateGpsPosCallback -= CollectGpsPos;
            }

            if (disposing && _arrayDesc != null)
            {
                foreach (ClickableLabel myLabel in _arrayDesc)
                {
                    myLabel.Click -= ClickLableDesc_Click;
                    myLabel.Dispose();
                }
                _arrayDesc = null;
            }

            if (disposing && _arrayValues != null)
            {
                foreach (ClickableLabel myLabel in _arrayValues)
                {
                    myLabel.Click -= ClickLableValue_Click;
                    myLabel.Dispose();
                }
                _arrayValues = null;
            }
            if (disposing && _referenceUnitSiteData!= null)
                _referenceUnitSiteData = null;        
            base.Dispose(disposing);
        }

        // the below code was auto generated when the form was designed:
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReferenceUnitSiteData));
            this.labelInfo = new System.Windows.Forms.Label();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnGpsLogStop = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnGpsLogStart = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.lblGpsCount = new System.Windows.Forms.Label();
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
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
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
            this.btnOk.TabIndex = 35;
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
            this.btnDown.TabIndex = 34;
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
            this.btnUp.TabIndex = 33;
            this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 279);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 32;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // btnGpsLogStop
            // 
            this.btnGpsLogStop.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.btnGpsLogStop.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStop.ImageButtonDisabled")));
            this.btnGpsLogStop.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStop.ImageButtonEnabled")));
            this.btnGpsLogStop.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStop.ImageButtonPress")));
            this.btnGpsLogStop.Location = new System.Drawing.Point(80, 279);
            this.btnGpsLogStop.Name = "btnGpsLogStop";
            this.btnGpsLogStop.Size = new System.Drawing.Size(41, 41);
            this.btnGpsLogStop.TabIndex = 55;
            this.btnGpsLogStop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnGpsLogStop_MouseUp);
            // 
            // btnGpsLogStart
            // 
            this.btnGpsLogStart.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.btnGpsLogStart.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStart.ImageButtonDisabled")));
            this.btnGpsLogStart.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStart.ImageButtonEnabled")));
            this.btnGpsLogStart.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnGpsLogStart.ImageButtonPress")));
            this.btnGpsLogStart.Location = new System.Drawing.Point(40, 279);
            this.btnGpsLogStart.Name = "btnGpsLogStart";
            this.btnGpsLogStart.Size = new System.Drawing.Size(41, 41);
            this.btnGpsLogStart.TabIndex = 54;
            this.btnGpsLogStart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnGpsLogStart_MouseUp);
            // 
            // lblGpsCount
            // 
            this.lblGpsCount.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.lblGpsCount.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblGpsCount.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lblGpsCount.Location = new System.Drawing.Point(123, 279);
            this.lblGpsCount.Name = "lblGpsCount";
            // 23 high: Mono draws no text in a label lower than its font's line height.
            this.lblGpsCount.Size = new System.Drawing.Size(75, 23);
            // 
            // FormReferenceUnitSiteData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.lblGpsCount);
            this.Controls.Add(this.btnGpsLogStop);
            this.Controls.Add(this.btnGpsLogStart);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormReferenceUnitSiteData";
            this.Text = "FormReferenceUnitSiteData";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormReferenceUnitSiteData_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormReferenceUnitSiteData_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormReferenceUnitSiteData_KeyDown);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// These are the controls that InitializeComponent creates. The seven pairs of row labels
        /// are not among them; initControls builds those in code.
        /// </summary>
        private System.Windows.Forms.Label labelInfo;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private PictureButton btnGpsLogStop;
        private PictureButton btnGpsLogStart;
        private System.Windows.Forms.Label lblGpsCount;
        // this marks the end of auto generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the site data of the selected unit. InitValues loads it and the Closing handler
        /// saves it back; every edit goes straight into it through SetValue.
        /// </summary>
        private ReferenceUnitSiteData _referenceUnitSiteData = null;            // currrent site data
        /// <summary>
        /// Its GUID selects the site data, and the GPS stop handler writes the averaged coordinates
        /// into it.
        /// </summary>
        private ReferenceUnit _selectedReferenceunit = null;
        private Project _project = null;                                        // the project
        /// <summary>
        /// Is an index into _validPos, not a column index; the column under the cursor is
        /// _validPos[_currentPos].
        /// </summary>
        private int _currentPos = 0;                                            // current cursor position
        /// <summary>
        /// The seven value labels form the scrolling window; slot 3 is always the current row and
        /// is the label the input panels edit.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        /// <summary>
        /// The seven description labels sit beside _arrayValues and show the short column names of
        /// the same rows.
        /// </summary>
        private ClickableLabel[] _arrayDesc;
        private InputPanelNumeric _InputPanelNumeric = null;                    // the numeric panel
        private InputpanelLeftRight _InputPanelLeftRight = null;                // the left right panel
        /// <summary>
        /// Zero-based column indices into the reference unit's values, set in initControls from
        /// ColumnOrder − 1. The T pair decides the coordinate system and the GPS pair receives the
        /// averages.
        /// </summary>
        private int posTCordNorth = 0;
        private int posTCordEast = 0;
        private int posGPSCordNorth = 0;
        private int posGPSCordEast = 0;
        /// <summary>
        /// Column indices of the site data values whose description is Visible, in data order.
        /// validPos builds the list once on load, and every navigation and edit method depends on
        /// it.
        /// </summary>
        System.Collections.Generic.List<int> _validPos = null;
        /// <summary>
        /// Holds the latest batch handed over by the GPS callback; UpdateGpsPos reads it on the UI
        /// thread.
        /// </summary>
        System.Collections.Generic.List<GPSPos> _listOfGpsPos = null;
        /// <summary>
        /// Holds all batches collected since GPS start was pressed; their points are counted for
        /// the label and averaged on stop.
        /// </summary>
        System.Collections.Generic.List<System.Collections.Generic.List<GPSPos>> _listOfListOfGpsPos = null;

        /// <summary>
        /// Builds the designer controls and both input panels. The data and the label rows are
        /// created later, in the Load handler. GPS stop stays disabled until start is pressed.
        /// </summary>
        public FormReferenceUnitSiteData(Project project,
                                         ReferenceUnit selectedReferenceunit)
        {
            InitializeComponent();
            _project = project;
            _selectedReferenceunit = selectedReferenceunit;
            labelInfo.Text = "Site data Plot: " + selectedReferenceunit.Description;
            btnGpsLogStop.Enabled = false;
            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);
            // Test if GpsUnit is open if true show GPS butttons
            if (!project.GpsUnit.ComPortIsOpen())
            {
                btnGpsLogStart.Visible = false;
                btnGpsLogStop.Visible = false;
                // With the port closed both GPS buttons are hidden and the counter label shows the
                // off state instead of a count.
                lblGpsCount.Text = "GPS: Off";
            }
            else
            {
                btnGpsLogStart.Visible = true;
                btnGpsLogStop.Visible = true;
                lblGpsCount.Text = string.Empty;
            }
        }

        // the valid pos in array
        private void validPos()
        {
            // Walks the site data columns in order and records the index of each column whose
            // description is Visible. For example, visibility true, false, true, true gives the
            // list 0, 2, 3. A column name missing from the dictionary makes the indexer throw
            // KeyNotFoundException.
            System.Collections.Generic.List<ColumnValue> list = _referenceUnitSiteData.
                                                                 GetReferenceUnitSiteData;

            System.Collections.Generic.Dictionary<string, ColumnDesc> siteDesc = _project.
                                                                                 ReferenceUnitSiteDataDesc;

            int counter = 0;
            _validPos = new System.Collections.Generic.List<int>();
            foreach (ColumnValue columnValue in list)
            {
                if (siteDesc[columnValue.Name].Visible)
                {
                    _validPos.Add(counter);
                }
                counter++;
            }
        }

        // call back from left right panel
        private void ClickedLeft_Event(string numericValue,
                                       string valueDescription)
        {
            // Both left and right hand over the chosen value and its description. The middle label
            // shows the description, while the first argument is the value that gets stored.
            _arrayValues[3].Text = valueDescription;
            _referenceUnitSiteData.SetValue(_validPos[_currentPos],
                                            numericValue);
        }

        // call back from left right panel
        private void ClickedRight_Event(string numericValue,
                                        string valueDescription)
        {
            _arrayValues[3].Text = valueDescription;
            _referenceUnitSiteData.SetValue(_validPos[_currentPos],
                                            numericValue);
        }

        // Form key pressed
        private void FormReferenceUnitSiteData_KeyDown
                    (object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // The guard repeated below ignores navigation and confirm keys while the numeric panel
            // is open with an invalid entry, so the cursor cannot leave a bad value.
            if (e.KeyCode == Keys.Up)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;

                movePos(-1);
            }
            if (e.KeyCode == Keys.Down)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;

                movePos(1);
            }
            if (e.KeyCode == Keys.Left)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;

                // Left closes the form only when neither panel is open; with the left/right panel
                // open it steps the choice instead, further down.
                if (!_InputPanelLeftRight.Visible && !_InputPanelNumeric.Visible)
                    closeForm();
            }
            if (e.KeyCode == Keys.Right)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;
            }
            if (e.KeyCode == Keys.Enter)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;
            }
            // Keys.Enter has the value 13, so an Enter that passed its guard reaches this line.
            // showPanel(true) toggles, hiding the panel if the fitting one is already open.
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }
            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // Virtual key codes 48 to 57 are the digits 0 to 9, 190 is the period key and
                    // 8 is Backspace. Only presses without modifiers reach the panel.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) ||
                        (e.KeyValue == 190) ||
                        (e.KeyValue == 8))
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }
                }
            }
            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are the key codes of the Left and Right arrows.
                if (e.KeyValue == 37)
                    _InputPanelLeftRight.LeftKey();
                else if (e.KeyValue == 39)
                    _InputPanelLeftRight.RightKey();
            }
        }

        // close form and save data
        private void closeForm()
        {
            // Runs the site data check first. When the check fails, the control dialog is shown
            // modally and the form closes only if ContainsErrors then reports no errors; otherwise
            // the user stays on the form. Close raises Closing, which saves the data.
            FormControl formControl = new FormControl(_project);
            Cursor.Current = Cursors.Default;
            
            if (!formControl.CheckReferenceUnitSiteData(_referenceUnitSiteData))
            {
                formControl.ShowDialog();
                formControl.Dispose();
                if (!formControl.ContainsErrors())
                    Close();
            }
            else
            {
                formControl.Dispose();
                Close();
            }
        }

        // up button
        private void btnUp_MouseUp(object sender, 
                                   MouseEventArgs e)
        {
            // This is the same guard as the keyboard uses: the cursor stays put while the numeric
            // entry is invalid.
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(-1);
        }

        // down button
        private void btnDown_MouseUp(object sender, 
                                     MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(1);
        }

        // init current data to edit
        private void InitValues()
        {
            // Reads the GUID text from the selected unit's ReferenceUnitGUID column (ColumnOrder −
            // 1 gives the index) and fetches that unit's site data. The Guid constructor throws
            // FormatException if the text is not a GUID.
            System.Collections.Generic.Dictionary<string, ColumnDesc> list = _project.ReferenceUnitDesc;
            System.Guid referenceUnitGUID = new System.Guid
             (_selectedReferenceunit.GetValue(list["ReferenceUnitGUID"].ColumnOrder - 1));

            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            // get site data
            _referenceUnitSiteData = dbSqlCeRead.GetReferenceUnitSiteData(referenceUnitGUID);
        }

        // init all controls on the form
        private void initControls()
        {
            _InputPanelNumeric.ClickedNumericEvent +=
                    ClickedNumericValue_Event;
            _InputPanelNumeric.ClickedBackEvent +=
                    ClickedBack_Event;
            _InputPanelNumeric.ClickedDotEvent +=
                    ClickedDot_Event;

            _InputPanelLeftRight.ClickedLeftEvent +=
                    ClickedLeft_Event;
            _InputPanelLeftRight.ClickedRightEvent +=
                    ClickedRight_Event;
            // Integer scale for the label grid: a 240-pixel-wide display gives 1, a 480-pixel one
            // gives 2 and anything narrower than 240 gives 0.
            int scale = _project.DisplayWidth / 240;
            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayDesc[i].Left = 0;
                // Rows start 34 pixels down, below the title. They are 35 apart but 36 high, so
                // neighbouring borders overlap by one pixel; at scale 1, row 6 spans 244 to 280.
                _arrayDesc[i].Top = 35 * i * scale + 34 * scale;
                _arrayDesc[i].Height = 36 * scale;
                _arrayDesc[i].Width = 70 * scale;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click +=
                    ClickLableDesc_Click;
            }
            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                // The value column starts where the 70-wide description column ends and is 130
                // wide, so at scale 1 the two fill 200 pixels beside the button column at 199.
                _arrayValues[i].Left = 70 * scale;
                _arrayValues[i].Top = 35 * i * scale + 34 * scale;
                _arrayValues[i].Height = 36 * scale;
                _arrayValues[i].Width = 130 * scale;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click +=
                    ClickLableValue_Click;
            }
            System.Collections.Generic.Dictionary<string, ColumnDesc> list = _project.ReferenceUnitDesc;
            // These column indices are resolved once here; the GPS stop handler uses them to read
            // and write the selected reference unit.
            posTCordNorth = list["TCordNorth"].ColumnOrder - 1;
            posTCordEast = list["TCordEast"].ColumnOrder - 1;
            posGPSCordNorth = list["GPSCordNorth"].ColumnOrder - 1;
            posGPSCordEast = list["GPSCordEast"].ColumnOrder - 1;
        }

        // A value was pressed
        private void ClickLableValue_Click(object sender,
                                           EventArgs e)
        {

            // A click moves the cursor to the clicked row through UserClickLabel and then opens
            // the matching input panel for that row.
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                return;

            ColumnDesc columnDesc =
                                      UserClickLabel(sender,
                                                     e);
            showPanel(false);
        }

        // desc was pressed
        private void ClickLableDesc_Click(object sender,
                                           EventArgs e)
        {
        }

        /// <summary>
        /// A label's Position holds the column index that showPos set. getPos maps it back to an
        /// index in _validPos, and showPos runs only when that index differs from the cursor, which
        /// re-centres the clicked row in slot 3.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender,
                                          EventArgs e)
        {
            ClickableLabel clickableLabel = ((ClickableLabel)sender);
            System.Collections.Generic.Dictionary<string, ColumnDesc> list = _project.ReferenceUnitSiteDataDesc;
            ColumnDesc columnDesc = list[_referenceUnitSiteData.
                                        GetName(clickableLabel.Position)];

            if (_currentPos != getPos(clickableLabel.Position))
            {
                _currentPos = getPos(clickableLabel.Position);
                showPos(_currentPos);
            }

            return columnDesc;
        }

        // get array pos in pos
        private int getPos(int pos)
        {
            // Searches _validPos linearly for the column index; with _validPos 0, 2, 3, column 3
            // gives 2. A column not in the list yields 0, the first visible row.
            for (int i = 0; i < _validPos.Count; i++)
            {
                if (pos == _validPos[i])
                {
                    return i;
                }
            }
            return 0;
        }

        // move pos in array
        private void movePos(int posToMove)
        {
            // Only the sign of posToMove matters: a positive value steps one row down, zero or a
            // negative value one row up. At either end nothing happens, and showPos is not called.
            if (posToMove > 0)
            {
                if (_currentPos < _validPos.Count - 1)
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

        // show pos in array
        private void showPos(int currentPos)
        {
            // Slot i shows visible row currentPos − 3 + i, so the current row always sits in slot
            // 3. With currentPos 1 and five visible rows, slots 0 and 1 are hidden and slots 2 to
            // 6 show rows 0 to 4.
            for (int i = 0; i < 7; i++)
            {
                if (currentPos - (3 - i) >= 0 &&
                    currentPos - (3 - i) < _validPos.Count)
                {
                    // Position stores the column index that UserClickLabel reads back on a click;
                    // Text is the value's display description.
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    
                    _arrayValues[i].Text =      _referenceUnitSiteData.
                                                GetValueDesc(_validPos[currentPos - (3 - i)]);
                }
                else
                {
                    _arrayValues[i].Visible = false;
                }
                // Only slot 3 ever gets colours set; the other slots keep their defaults.
                if (i == 3)
                {
                    _arrayValues[i].BackColor = Color.CornflowerBlue;
                    _arrayValues[i].ForeColor = Color.Wheat;
                }
            }
            for (int i = 0; i < 7; i++)
            {
                if (currentPos - (3 - i) >= 0 &&
                    currentPos - (3 - i) < _validPos.Count)
                {
                    _arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayDesc[i].Visible = true;

                    _arrayDesc[i].Text = _referenceUnitSiteData.
                                                GetShortName(_validPos[currentPos - (3 - i)]);
                }
                else
                {
                    _arrayDesc[i].Visible = false;
                }
                if (i == 3)
                {
                    _arrayDesc[i].BackColor = Color.CornflowerBlue;
                    _arrayDesc[i].ForeColor = Color.Wheat;
                }

            }
            // Down is disabled on the last visible row and Up on the first; Invalidate makes both
            // picture buttons redraw in their new state.
            if (currentPos == _validPos.Count - 1)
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

            // An open panel is reopened for the new current row, since showPanel(false) always
            // brings the fitting panel to front.
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
            {
                showPanel(false);
            }
        }

        // show numeric panel
        private void showPanel(bool keyEnter)
        {
            // Picks the editor from the current column's description. A ValidValues string that
            // splits on '|' into two or more entries, such as "A|B|C", gets the left/right
            // chooser. Null or a single entry gets the numeric pad, and an invisible column closes
            // both. With keyEnter true, an already open panel is hidden instead of shown again.
            System.Collections.Generic.Dictionary<string, ColumnDesc> list =_project.ReferenceUnitSiteDataDesc;
            ColumnDesc columnDesc = list[_referenceUnitSiteData.
                                GetName(_validPos[_currentPos])];
            if (columnDesc.Visible)
            {
                if (columnDesc.ValidValues != null)
                {               
                    String[] values = columnDesc.ValidValues.Split('|');
                    if (values.Length > 1)
                    {
                        _InputPanelNumeric.Hide();
                        if (!_InputPanelLeftRight.Visible | !keyEnter)
                            _InputPanelLeftRight.BringPanelToFront(this,
                                                                   columnDesc,
                                                                   _arrayValues[3],
                                _referenceUnitSiteData.GetValue(_validPos[_currentPos]));
                        else
                            _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible | !keyEnter)
                            _InputPanelNumeric.BringPanelToFront(this,
                                                                 columnDesc,
                                                                 _arrayValues[3]);
                        else
                            _InputPanelNumeric.Visible = false;
                    }
                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    if (!_InputPanelNumeric.Visible | !keyEnter)
                        _InputPanelNumeric.BringPanelToFront(this,
                                                             columnDesc,
                                                             _arrayValues[3]);
                    else
                        _InputPanelNumeric.Visible = false;
                }
            }
            else
            {
                _InputPanelLeftRight.Hide();
                _InputPanelNumeric.Hide();
            }
        }

        // callback from numeric panel
        private void ClickedNumericValue_Event(string numericValue)
        {
            // The numeric, back and dot callbacks all receive the panel's full current text. Each
            // shows it in the middle label and stores it in the current column.
            _arrayValues[3].Text = numericValue;
            _referenceUnitSiteData.SetValue(_validPos[_currentPos],
                                            numericValue);
        }

        // callback from numeric panel
        private void ClickedBack_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _referenceUnitSiteData.SetValue(_validPos[_currentPos],
                                            numericValue);
        }

        // callback from numeric panel
        private void ClickedDot_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _referenceUnitSiteData.SetValue(_validPos[_currentPos],
                                            numericValue);
        }

        // Form load event
        private void FormReferenceUnitSiteData_Load(object sender,
                                                    EventArgs e)
        {
            // Order matters here. initControls creates the labels and resolves the GPS column
            // indices, InitValues loads the data, validPos needs that data, and showPos needs both
            // the labels and _validPos.
            initControls();

            InitValues();

            validPos();

            _currentPos = 0;
            // Both panels start hidden, so showPos does not open one for the first row.
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;

            showPos(_currentPos);
        }

        // close form button pressed
        private void btnClose_MouseUp(object sender, 
                                      MouseEventArgs e)
        {
            closeForm();
        }

        /// <summary>
        /// Every close, whichever path started it, writes the site data back to the database and
        /// detaches the GPS callback so no more positions arrive for this form.
        /// </summary>
        private void FormReferenceUnitSiteData_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DBSqlCeReferenceUnitSiteData dbref = new DBSqlCeReferenceUnitSiteData(_project);
            dbref.UpdateDatabase(_referenceUnitSiteData);
            if (_project.GpsUnit.UpdateGpsPosCallback != null)
            {
                _project.GpsUnit.UpdateGpsPosCallback -= CollectGpsPos;
            }

        }

        // ok button pressed -> show numeric
        private void btnOk_MouseUp(object sender,
                                   MouseEventArgs e)
        {
            // OK opens the panel for the current row, or brings it to front again; unlike Enter it
            // never closes it.
            showPanel(false);
        }

        // coordinates for gps position
        private void CollectGpsPos(System.Collections.Generic.List<GPSPos> listOfGpsPos)
        {
            // The GPS unit calls this with each new batch of positions. Control.Invoke runs
            // UpdateGpsPos on the form's UI thread and waits for it, so the label is only touched
            // from that thread.
            _listOfGpsPos = listOfGpsPos;
            this.Invoke(new EventHandler(UpdateGpsPos));
        }

        // start button
        private void btnGpsLogStart_MouseUp(object sender,
                                            MouseEventArgs e)
        {
            // Attaching the handler starts collection. The batch list is then reset, so a new log
            // never averages points from an earlier one.
            if (_project.GpsUnit != null)
            {
                // start log
                _project.GpsUnit.UpdateGpsPosCallback += CollectGpsPos;
            }
            _listOfListOfGpsPos = new System.Collections.Generic.List<
                          System.Collections.Generic.List<GPSPos>>();
            btnGpsLogStop.Enabled = true;
            btnGpsLogStart.Enabled = false;

        }

        // updates the counter that counts number of received GPS coordinates
        private void UpdateGpsPos(object sender, EventArgs e)
        {
            // Appends the latest batch and recounts all points from scratch; batches of 3, 2 and 4
            // points leave the label showing 9. Refresh paints the label at once.
            int numNoOfPoss = 0;
            if (_listOfListOfGpsPos == null) { _listOfListOfGpsPos = new System.Collections.Generic.List<System.Collections.Generic.List<GPSPos>>(); }
            _listOfListOfGpsPos.Add(_listOfGpsPos);
            foreach (System.Collections.Generic.List<GPSPos> elem in _listOfListOfGpsPos)
            {
                foreach (GPSPos gpsPos in elem) 
                {
                    numNoOfPoss++;
                }
            }
            lblGpsCount.Text = numNoOfPoss.ToString();
            lblGpsCount.Refresh();

        }

        // stop button
        private void btnGpsLogStop_MouseUp(object sender,
                                           MouseEventArgs e)
        {
            // count and add average values to the reference unit
            double latitude = 0;
            double longitude = 0;
            double latitudeAvg = 0;
            double longitudeAvg = 0;
            bool toRt90 = false;
            int pos = 0;
            String refCordRT90North = _selectedReferenceunit.GetValue(posTCordNorth);
            String refCordRT90East = _selectedReferenceunit.GetValue(posTCordEast);

            if (refCordRT90North.Length > 0 &
                refCordRT90East.Length > 0)
            {
                if (Convert.ToDouble(refCordRT90East) > 1000000)
                {
                    toRt90 = true;
                }
                else
                {
                    toRt90 = false;
                }
            }
            else
            {
                toRt90 = true;
            }

            // Detaching first stops further batches from being collected for this log.
            if (_project.GpsUnit != null)
            {
                // stop log
                _project.GpsUnit.UpdateGpsPosCallback -= CollectGpsPos;
            }
            foreach (System.Collections.Generic.List<GPSPos> liOfGpsPos in _listOfListOfGpsPos)
            {
                foreach (GPSPos gpsPos in liOfGpsPos)
                {
                    // "toRt90" true == sum RT90 coordinates, false == sum SWEREF99 coordinates
                    if (toRt90)
                    {
                        latitude += gpsPos.RT90_Latitude;
                        longitude += gpsPos.RT90_Longitude;
                    }
                    else
                    {
                        latitude += gpsPos.SWEREF99_Latitude;
                        longitude += gpsPos.SWEREF99_Longitude;
                    }
                    pos++;
                }
            }

            // With no points the unit stays unchanged and only a message is shown, which also
            // avoids dividing by zero.
            if (pos == 0)
            {
                MessageBox.Show("No GPS-coordinates received!",
                "Information", MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

            }
            else
            {


                // The averages are rounded to one decimal, and a comma used as the culture's
                // decimal separator becomes a dot. For example, a latitude sum of 300.6 over 3
                // points gives 100.2, stored as "100.2".
                latitudeAvg = latitude / pos;
                longitudeAvg = longitude / pos;
                _selectedReferenceunit.
                    SetValue(posGPSCordNorth,
                    Convert.ToString(Math.Round(latitudeAvg, 1)).Replace(",", "."));
                _selectedReferenceunit.
                    SetValue(posGPSCordEast,
                    Convert.ToString(Math.Round(longitudeAvg, 1)).Replace(",", "."));
            }
            // Puts the two GPS buttons back to the idle state, and showPos redraws the rows.
            btnGpsLogStop.Enabled = false;
            btnGpsLogStart.Enabled = true;
            showPos(_currentPos);
        }

    }


}
