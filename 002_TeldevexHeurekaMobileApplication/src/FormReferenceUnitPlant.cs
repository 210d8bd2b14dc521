/*
 * Shows and edits one reference unit plant record on a Windows CE screen. The screen is a
 * scrolling window of seven label rows over the record's visible columns, and the middle row is
 * always the current column. On load the form subscribes to its two input panels, builds the label
 * rows, reads the record from SQL CE by the reference unit GUID, works out which columns are
 * visible and renders around position zero. Panel events write each edited value into the record
 * at the current column and into the middle label. Up and down moves change the current position,
 * but they are refused while an open numeric panel holds an invalid value. Closing the form always
 * saves the record, and moving right opens FormMainOrBiPlant once its checks pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;


namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormReferenceUnitPlant : Form
    {
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private PictureButton btnRight;
        /// <summary>
        /// The record being edited, loaded in InitValues and saved by updateDatabase.
        /// </summary>
        private ReferenceUnitPlant _referenceUnitPlant;
        private ReferenceUnit _ru;
        private Project _project;
        /// <summary>
        /// An index into _validPos, not a column index; stays between 0 and _validPos.Count - 1
        /// once the form has loaded.
        /// </summary>
        private int _currentPos;
        private Guid _ruGUID;
        /// <summary>
        /// Filled by GetReferenceUnitPlant through a ref argument; mainOrBiPlantForm saves the
        /// record before opening the child form only when this is false.
        /// </summary>
        private bool _ReferenceUnitPlantExist;
        /// <summary>
        /// Seven label rows each; index 3 is the highlighted current row, and each label's Position
        /// holds the column index it shows.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        private ClickableLabel[] _arrayDesc;
        private InputPanelNumeric _InputPanelNumeric;
        private InputpanelLeftRight _InputPanelLeftRight;
        /// <summary>
        /// Column indices of the record whose ColumnDesc is Visible, in record order.
        /// </summary>
        private List<int> _validPos;

        private IContainer components = null;

        /// <summary>
        /// Detaches this form's handlers from each input panel and label before disposing it, then
        /// nulls the field, so a repeated Dispose skips work already done.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && (_InputPanelNumeric != null))
            {
                this._InputPanelNumeric.ClickedNumericEvent -= new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
                this._InputPanelNumeric.ClickedBackEvent -= new InputPanelNumeric.ClickedBack(ClickedBack_Event);
                this._InputPanelNumeric.ClickedDotEvent -= new InputPanelNumeric.ClickedDot(ClickedDot_Event);
                this._InputPanelNumeric.Dispose();
                _InputPanelNumeric = null;
            }

            if (disposing && (_InputPanelLeftRight != null))
            {
                this._InputPanelLeftRight.ClickedLeftEvent -= new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
                this._InputPanelLeftRight.ClickedRightEvent -= new InputpanelLeftRight.ClickedRight(ClickedRight_Event);
                this._InputPanelLeftRight.Dispose();
                _InputPanelLeftRight = null;
            }

            if (disposing && (_arrayDesc != null))
            {
                foreach (ClickableLabel control in _arrayDesc)
                {
                    control.Click -= new System.EventHandler(this.ClickLableDesc_Click);
                    control.Dispose();
                }
                _arrayDesc = null;
            }

            if (disposing && (_arrayValues != null))
            {
                foreach (ClickableLabel control in _arrayValues)
                {
                    control.Click -= new System.EventHandler(this.ClickLableValue_Click);
                    control.Dispose();
                }
                _arrayValues = null;
            }



            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReferenceUnitPlant));
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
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
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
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
            this.btnOk.TabIndex = 29;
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
            this.btnDown.TabIndex = 28;
            this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseUp);
            // 
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            // 
            // btnUp
            // 
            this.btnUp.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonDisabled")));
            this.btnUp.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonEnabled")));
            this.btnUp.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonPress")));
            this.btnUp.Location = new System.Drawing.Point(199, 34);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(41, 106);
            this.btnUp.TabIndex = 27;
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
            this.btnClose.TabIndex = 26;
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
            this.btnRight.TabIndex = 52;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // FormReferenceUnitPlant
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
            this.Name = "FormReferenceUnitPlant";
            this.Text = "FormReferenceUnitPlant";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormReferenceUnitPlant_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormReferenceUnitPlant_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormReferenceUnitPlant_KeyDown);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Only creates the input panels here; their events, the label rows and the record itself
        /// are set up in the Load handler.
        /// </summary>
        public FormReferenceUnitPlant(Project project, ReferenceUnit ru)
        {
            InitializeComponent();
            _project = project;
            _ru = ru;
            labelInfo.Text = "Plotdata Plant Plot: " + ru.Description;
            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);
        }

        /// <summary>
        /// Keeps the index of every column whose description is Visible. For example, visibility
        /// flags [true, false, true] give [0, 2]. A column name missing from the dictionary throws
        /// KeyNotFoundException.
        /// </summary>
        private void validPos()
        {
            List<ColumnValue> listValue = _referenceUnitPlant.GetReferenceUnitPlant;
            Dictionary<string, ColumnDesc> listDesc = _project.ReferenceUnitPlantDesc;
            int pos = 0;
            _validPos = new List<int>();
            foreach(ColumnValue cv in listValue)
            {
                if (listDesc[cv.Name].Visible)
                {
                    _validPos.Add(pos);    
                }
                pos++;
            }
        }

        /// <summary>
        /// The left/right panel passes a coded value and its description: the description is shown
        /// in the middle row while the coded value is stored in the record.
        /// </summary>
        private void ClickedLeft_Event(string numericValue,string valueDescription)
        {
            _arrayValues[3].Text = valueDescription;
            _referenceUnitPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedRight_Event(string numericValue, string valueDescription)
        {
            _arrayValues[3].Text = valueDescription;
            _referenceUnitPlant.SetValue(_validPos[_currentPos], numericValue);
        }




        /// <summary>
        /// ColumnOrder is one-based, so 1 is subtracted to get the index into the reference unit's
        /// values.
        /// </summary>
        private void InitValues()
        {
            Dictionary<string, ColumnDesc> listDesc = _project.ReferenceUnitDesc;
            _ruGUID = new Guid(_ru.GetValue(listDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            
            DBSqlCeRead dbRead = new DBSqlCeRead(_project);

            _referenceUnitPlant = dbRead.GetReferenceUnitPlant(_ruGUID,ref _ReferenceUnitPlantExist);
            validPos();
        }

        private void initControls()
        {
            _InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
            _InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(ClickedBack_Event);
            _InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(ClickedDot_Event);
            _InputPanelLeftRight.ClickedLeftEvent += new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent += new InputpanelLeftRight.ClickedRight(ClickedRight_Event);

            // Integer division, so a display 480 wide gives 2 and one 320 wide gives 1; every size
            // and offset below is multiplied by it.
            int ratio = (_project.DisplayWidth / 240);

            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];

           for (int i = 0; i < 7; i++)
           {
               _arrayDesc[i] = new ClickableLabel();
               _arrayDesc[i].Parent = this;
               _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
               _arrayDesc[i].Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
               _arrayDesc[i].Left = 0;
               // Rows start at 34 and step by 35 while being 36 high, so neighbouring borders
               // overlap by one pixel. At ratio 1 row 3 sits at 139, level with btnOk.
               _arrayDesc[i].Top = 35 * i * ratio + 34 * ratio;
               _arrayDesc[i].Height = 36 * ratio;
               _arrayDesc[i].Width = 70 * ratio;
               _arrayDesc[i].Visible = true;
               _arrayDesc[i].Click += new EventHandler(ClickLableDesc_Click);
           }
           for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;

                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
                // The value column starts where the 70-wide description column ends and spans to
                // 200, next to the up and down buttons at 199.
                _arrayValues[i].Left = 70 * ratio;
                _arrayValues[i].Top = 35 * i * ratio + 34 * ratio;
                _arrayValues[i].Height = 36 * ratio;
                _arrayValues[i].Width = 130 * ratio;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += new EventHandler(ClickLableValue_Click);
            }
        }

        private void ClickedBack_Event(string numericValue)
        {
           _arrayValues[3].Text = numericValue;
           _referenceUnitPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedDot_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _referenceUnitPlant.SetValue(_validPos[_currentPos], numericValue);
        }


        /// <summary>
        /// Picks the input panel for the current column. A ValidValues list with more than one
        /// '|'-separated entry gets the left/right chooser, for example "A|B" with 2 entries; a
        /// single entry or no list gets the numeric panel. With keyEnter true, Enter toggles: if
        /// the chosen panel is already visible it is hidden instead. Clicks pass false, so they
        /// always bring the panel up. The other panel is always hidden first.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
            Dictionary<string, ColumnDesc> listDesc = _project.ReferenceUnitPlantDesc;

            ColumnDesc colDesc = listDesc[_referenceUnitPlant.GetName(_validPos[_currentPos])];

            if (colDesc.Visible)
            {
                if (colDesc.ValidValues != null)
                {
                    string[] values = colDesc.ValidValues.Split('|');

                    if (values.Length > 1)
                    {
                        _InputPanelNumeric.Hide();
                        if(!_InputPanelLeftRight.Visible | !keyEnter) _InputPanelLeftRight.BringPanelToFront(this, colDesc, _arrayValues[3], _referenceUnitPlant.GetValue(_validPos[_currentPos])); else _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible | !keyEnter) _InputPanelNumeric.BringPanelToFront(this, colDesc, _arrayValues[3]); else _InputPanelNumeric.Visible = false;
                    }

                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    if (!_InputPanelNumeric.Visible | !keyEnter) _InputPanelNumeric.BringPanelToFront(this, colDesc, _arrayValues[3]); else _InputPanelNumeric.Visible = false;
                }
            }
            else
            {
                _InputPanelLeftRight.Hide();
                _InputPanelNumeric.Hide();
            }
        }

        /// <summary>
        /// Maps a column index back to its index in _validPos. For example, with [0, 2, 5], column
        /// 5 gives 2. An unknown column gives 0, the first row.
        /// </summary>
        private int getPos(int pos)
        {
            for (int i = 0; i < _validPos.Count;i++ )
            {
                if(pos==_validPos[i])
                {
                    return i;
                }
            }
            return 0;
        }

        private void ClickLableValue_Click(object sender, System.EventArgs e)
        {
            // While the numeric panel shows an invalid value, clicks are ignored so the user
            // cannot leave the field.
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            ColumnDesc _currentCol;
            _currentCol = UserClickLabel(sender, e);
            showPanel(false);
        }

        private void ClickLableDesc_Click(object sender, System.EventArgs e)
        {
        }
        
        /// <summary>
        /// Moves the selection to the clicked row using the column index stored in the label's
        /// Position by showPos. It redraws only when the row actually changes.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender, System.EventArgs e)
        {
            ClickableLabel currentLabel = (ClickableLabel)sender;

            Dictionary<string, ColumnDesc> listDesc = _project.ReferenceUnitPlantDesc;
            ColumnDesc colDescTemp = listDesc[_referenceUnitPlant.GetName(currentLabel.Position)];

            if (_currentPos != getPos(currentLabel.Position))
            {
                _currentPos = getPos(currentLabel.Position);
                showPos(_currentPos);
            }
            return colDescTemp;
        }

        /// <summary>
        /// A positive argument moves down one row and anything else moves up one; at either end the
        /// position stays put without wrapping.
        /// </summary>
        private void movePos(int posToMove)
        {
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

        /// <summary>
        /// Row i shows _validPos[currentPos - 3 + i], so the current column always lands in row 3.
        /// For example, with currentPos 1 and 10 visible columns, rows 0 and 1 fall before the
        /// start and are hidden, row 2 shows entry 0 and row 6 shows entry 4.
        /// </summary>
        private void showPos(int currentPos)
        {
            for (int i = 0; i < 7; i++)
            {
                if(currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
                {
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    _arrayValues[i].Text = _referenceUnitPlant.GetValueDesc(_validPos[currentPos - (3 - i)]);
                }
               else
                {
                    _arrayValues[i].Visible = false;
                }
                if (i == 3)
                {
                    _arrayValues[i].BackColor = Color.CornflowerBlue;
                    _arrayValues[i].ForeColor = Color.Wheat;
                }
            }
            for (int i = 0; i < 7; i++)
            {
                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
                {
                    _arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayDesc[i].Visible = true;
                    _arrayDesc[i].Text = _referenceUnitPlant.GetShortName(_validPos[currentPos - (3 - i)]);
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
            // The down and up buttons are disabled at the last and first positions; Invalidate
            // repaints them with the matching image.
            if (currentPos == (_validPos.Count-1))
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

           // An open panel is reopened for the newly current column so it edits the right field.
           if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
           {
               showPanel(false);
           }
        }


        /// <summary>
        /// initControls must run before showPos because it creates the label arrays. Both panels
        /// are hidden before the first showPos so that call does not open one.
        /// </summary>
        private void FormReferenceUnitPlant_Load(object sender, EventArgs e)
        {
            initControls();
            InitValues();
            validPos();
            _currentPos = 0;
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);

        }

        private void ClickedNumericValue_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _referenceUnitPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Every navigation key is first refused while the numeric panel holds an invalid value.
        /// Left closes the form and Right opens the next form only when no panel is open.
        /// </summary>
        private void FormReferenceUnitPlant_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                movePos(-1);
            }
            if (e.KeyCode == Keys.Down)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                movePos(1);
            }
            if (e.KeyCode == Keys.Left)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                if(!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible) CloseForm();
            }
            if (e.KeyCode == Keys.Right)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                if (!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible)
                {
                    mainOrBiPlantForm();
                }
            }
            if (e.KeyCode == Keys.Enter)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            }
            
            // KeyValue 13 is Enter; it toggles the panel for the current column.
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }
            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // Digits 48 to 57, 190 (the period key) and 8 (backspace) without modifiers
                    // are forwarded to the numeric panel.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || e.KeyValue == 190 || e.KeyValue == 8)
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }

                }
            }
            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are the left and right arrow codes, which step through the chooser's
                // values.
                if (e.KeyValue == 37) _InputPanelLeftRight.LeftKey();else if (e.KeyValue == 39) _InputPanelLeftRight.RightKey();
            }
        }

        /// <summary>
        /// Reads the record's own GUID (again with the one-based ColumnOrder) to count its
        /// registered plants. Zero plants asks for confirmation, and No keeps the form open.
        /// FormControl then validates the record; when it finds errors its dialog is shown, and the
        /// form closes only if ContainsErrors reports false afterwards. Close raises Closing, which
        /// saves.
        /// </summary>
        private void CloseForm()
        {
            Dictionary<string, ColumnDesc> listDesc = _project.ReferenceUnitPlantDesc;
            Guid referenceUnitPlant = new Guid(_referenceUnitPlant.GetValue(listDesc["ReferenceUnitPlantGUID"].ColumnOrder - 1));
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            int numberOfPlants = dbSqlCeRead.GetNumberOfPlants(referenceUnitPlant);
            if (numberOfPlants == 0)
            {
                if (MessageBox.Show("No stems registred, OK?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    return;
            }
           FormControl frmControl = new FormControl(_project);
            Cursor.Current = Cursors.Default;
            frmControl.CheckReferenceUnitPlant(_referenceUnitPlant, _ruGUID,numberOfPlants);
            if (frmControl.NumberOferrors > 0)
            {
                frmControl.ShowDialog();
                frmControl.Dispose();
                if (!frmControl.ContainsErrors()) this.Close(); 
            }
            else
            {
                frmControl.Dispose();
                this.Close();
            }
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(1);
        }




        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            CloseForm();
        }


        /// <summary>
        /// Refuses to continue when the record's imp percentage is exactly 100, or when
        /// CheckReferenceUnitPlantRight fails, in which case FormControl's dialog is shown.
        /// Otherwise it opens FormMainOrBiPlant for this record.
        /// </summary>
        private void mainOrBiPlantForm()
        {
             FormControl frmControl = new FormControl(_project);

             if (frmControl.GetReferenceUnitPlantImpProc(_referenceUnitPlant) == 100.0d)
             {
                 MessageBox.Show("No registrations if Impperc=100");
                 frmControl.Dispose();
                 return;
             }
             
             if (!frmControl.CheckReferenceUnitPlantRight(_referenceUnitPlant))
             {
                 frmControl.ShowDialog();
                 frmControl.Dispose();
                 return;
             }
             else
             {
                frmControl.Dispose();
             }

            Cursor.Current = Cursors.WaitCursor;
            FormMainOrBiPlant frmMainOrBiPlant = new FormMainOrBiPlant(_project, _ru,_referenceUnitPlant);
            // A record not found on load is written to the database before the child form is
            // shown.
            if (!_ReferenceUnitPlantExist)
            {
                updateDatabase();
            }
            Cursor.Current = Cursors.Default;
            frmMainOrBiPlant.ShowDialog();
            frmMainOrBiPlant.Dispose();
        }

        /// <summary>
        /// Opens the panel for the current column without the Enter toggle, so it never hides an
        /// open panel.
        /// </summary>
        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            showPanel(false);

        }

        /// <summary>
        /// Runs on every close, whether from CloseForm or elsewhere, so edits are always written
        /// back.
        /// </summary>
        private void FormReferenceUnitPlant_Closing(object sender, CancelEventArgs e)
        {
            updateDatabase();
        }

        private void updateDatabase()
        {
            DBSqlCeReferenceUnitPlant updateRU = new DBSqlCeReferenceUnitPlant(_project);
            updateRU.UpdateDatabase(_referenceUnitPlant);
        }

        /// <summary>
        /// Mirrors the Right key: blocked by an invalid numeric entry and only acting when no panel
        /// is open.
        /// </summary>
        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            if (!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible)
            {
                mainOrBiPlantForm();
            }
        }



    }
}
