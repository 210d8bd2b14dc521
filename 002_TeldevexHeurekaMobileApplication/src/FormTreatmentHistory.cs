/*
 * Shows one TreatmentHistory record as a scrolling editor of seven rows, each a short name beside
 * its value, laid out on a 240-pixel-wide base. validPos lists the column indices whose ColumnDesc
 * is Visible, _currentPos indexes that list, and showPos centres the window on row 3, so arrow
 * keys, the up/down buttons and taps on a value all end in showPos. Enter, the OK button or a tap
 * on a value calls showPanel, which opens the numeric pad or the left/right picker, and their
 * events write each change straight back through SetValue. While the numeric pad is open and its
 * ValidValue is false, navigation and panel changes are refused. The constructor fills _validPos,
 * and the Load handler builds the row labels and draws the first window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormTreatmentHistory : Form
    {
        TreatmentHistory _selectedTreatmetHistory;
        Project _project;
        /// <summary>
        /// Index into _validPos, not into the record's column list; _validPos[_currentPos] turns it
        /// back into the column index that GetValue, SetValue and GetName expect.
        /// </summary>
        int _currentPos;
        /// <summary>
        /// Seven value labels; slot 3 always holds the current row, and slots above and below show
        /// its neighbours.
        /// </summary>
        ClickableLabel[] _arrayValues;
        ClickableLabel[] _arrayDesc;
        InputPanelNumeric _InputPanelNumeric;
        InputpanelLeftRight _InputPanelLeftRight;
        /// <summary>
        /// Column indices of visible columns, in record order, built once by validPos.
        /// </summary>
        List<int> _validPos;

        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only stores state and builds the two input panels; row labels are created later in the
        /// Load handler, so no display work can happen here.
        /// </summary>
        public FormTreatmentHistory(Project project, TreatmentHistory selectedTreatmetHistory)
        {
            InitializeComponent();
            _project = project;
            _selectedTreatmetHistory = selectedTreatmetHistory;
            labelInfo.Text = "Edit Treatment History: ";

            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);
            validPos();
        }

        /// <summary>
        /// Walks the record's column list with a running index and keeps the index of each column
        /// whose description is Visible, e.g. visibility [true, false, true] gives _validPos = [0,
        /// 2].
        /// </summary>
        private void validPos()
        {
            List<ColumnValue> list = _selectedTreatmetHistory.GetTreatmentHistory;
            Dictionary<string, ColumnDesc> descColumn = _project.TreatmentHistoryDesc;

            int pos = 0;
            _validPos = new List<int>();
            foreach (ColumnValue c in list)
            {
                // The dictionary indexer throws KeyNotFoundException if a column name has no entry
                // in TreatmentHistoryDesc.
                if (descColumn[c.Name].Visible)
                {
                    _validPos.Add(pos);
                }
                pos++;
            }

        }

        /// <summary>
        /// Runs from the Load handler; it subscribes the panel events and creates both label
        /// columns, which showPos needs before it first runs.
        /// </summary>
        private void initControls()
        {
            _InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
            _InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(ClickedBack_Event);
            _InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(ClickedDot_Event);
            _InputPanelLeftRight.ClickedLeftEvent += new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent += new InputpanelLeftRight.ClickedRight(ClickedRight_Event);
            
            
            // Integer scale factor: a 240-pixel display gives 1, a 480-pixel display gives 2, so
            // every base coordinate below is multiplied by it.
            int dscx = _project.DisplayWidth / 240;

            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];

            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayDesc[i].Left = 0;
                // With dscx = 1, row 2 starts at 35*2+34 = 104; rows are 36 high on a 35 step, so
                // neighbouring borders overlap by one pixel.
                _arrayDesc[i].Top = 35 * i * dscx + 34 * dscx;
                _arrayDesc[i].Height = 36 * dscx;
                _arrayDesc[i].Width = 70 * dscx;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click += new EventHandler(ClickLableDesc_Click);
            }

            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                // Starts at 69 while name labels are 70 wide, so the two columns share one border
                // pixel; values end at 200, under the button column at 199.
                _arrayValues[i].Left = 69 * dscx;
                _arrayValues[i].Top = 35 * i * dscx + 34 * dscx;
                _arrayValues[i].Height = 36 * dscx;
                _arrayValues[i].Width = 131 * dscx;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += new EventHandler(ClickLableValue_Click);
            }

        }

      

        /// <summary>
        /// Tapping a value first moves the window to that row, then calls showPanel(true); tapping
        /// the row already current leaves the window alone, so the call toggles its panel.
        /// </summary>
        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            UserClickLabel(sender, e);
            showPanel(true);
        }

        /// <summary>
        /// Moves the window to the row of the tapped label and returns that row's column
        /// description.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender,EventArgs e)
        {
            ClickableLabel LabelClicked = (ClickableLabel)sender;
            Dictionary<string, ColumnDesc> descColumn = _project.TreatmentHistoryDesc;
            // Position is the column index that showPos stored on the label.
            ColumnDesc cd = descColumn[_selectedTreatmetHistory.GetName(LabelClicked.Position)];
            if(_currentPos!=_validPos.IndexOf(LabelClicked.Position))
            {
                // The difference added to _currentPos equals assigning the target: with _validPos
                // = [0, 2, 5], a tap on Position 5 gives IndexOf 2, pos = 2 - 0 = 2, and
                // _currentPos becomes 2.
                int pos = _validPos.IndexOf(LabelClicked.Position) - _currentPos;
                _currentPos += pos;
                showPos(_currentPos);
            }

            return cd;
        }

        /// <summary>
        /// Only the sign of posToMove counts; each call moves one row and does nothing at either
        /// end, so showPos is not called there.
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

        private void refreshSelctedPos()
        {
        }

        /// <summary>
        /// Row i shows entry currentPos-(3-i) of _validPos when that index exists, otherwise it is
        /// hidden; e.g. currentPos = 1 with five entries hides rows 0 and 1 and shows entries 0 to
        /// 4 in rows 2 to 6.
        /// </summary>
        private void showPos(int currentPos)
        {
           for (int i = 0; i < 7; i++)
           {
               if (((currentPos-(3-i))>=0) && 
                   ((currentPos - (3 - i)) < _validPos.Count))
               {
                   _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                   _arrayValues[i].Visible = true;
                   _arrayValues[i].Text = _selectedTreatmetHistory.GetValue(_validPos[currentPos - (3 - i)]);
               }
               else
               {
                   _arrayValues[i].Visible = false;
               }

               // Only slot 3 is coloured, marking the current row.
               if (i == 3)
               {
                   _arrayValues[i].BackColor = Color.CornflowerBlue;
                   _arrayValues[i].ForeColor = Color.Wheat;
               }
           }

           for (int i = 0; i < 7; i++)
           {
               if (((currentPos - (3-i)) >= 0) && ((currentPos - (3-i)) < _validPos.Count) )
               {
                   _arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
                   _arrayDesc[i].Visible = true;
                   _arrayDesc[i].Text = _selectedTreatmetHistory.GetShortName(_validPos[currentPos - (3 - i)]);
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

           // The down and up buttons are disabled at the last and first entries; Invalidate makes
           // the picture buttons repaint in their new state.
           if( currentPos == (_validPos.Count -1))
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

           // Any move closes an open panel, since showPanel(false) ends with both panels hidden.
           if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
           {
               showPanel(false);
           }
        }

        /// <summary>
        /// Picks the editor for the current row. ValidValues with more than one '|'-separated entry
        /// use the left/right picker, and anything else uses the numeric panel. A panel is shown
        /// only when keyEnter is true and it is hidden; otherwise both end up hidden.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
            Dictionary<string, ColumnDesc> descColumn = _project.TreatmentHistoryDesc;
            // Looks up the description of the current row by name, the same lookup UserClickLabel
            // does.
            ColumnDesc cd = descColumn[_selectedTreatmetHistory.GetName(_validPos[_currentPos])];

            if (cd.Visible)
            {
                 if (cd.ValidValues != null)
                 {
                     string[] tmp = cd.ValidValues.Split('|');
                     if (tmp.Length>1)
                     {
                         _InputPanelNumeric.Hide();
                         if (!_InputPanelLeftRight.Visible && keyEnter)
                             _InputPanelLeftRight.BringPanelToFront(this, cd, _arrayValues[3],_selectedTreatmetHistory.GetValue(_validPos[_currentPos]));
                         else
                             _InputPanelLeftRight.Visible = false;
                     }
                     else
                     {
                         _InputPanelLeftRight.Hide();
                         if (!_InputPanelNumeric.Visible && keyEnter)
                         _InputPanelNumeric.BringPanelToFront(this, cd, _arrayValues[3]);
                         else
                         _InputPanelNumeric.Visible = false;
                     }
                 }
                 else
                 {
                     _InputPanelLeftRight.Hide();
                     if(!_InputPanelNumeric.Visible && keyEnter)
                     _InputPanelNumeric.BringPanelToFront(this, cd, _arrayValues[3]);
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

        # region Panel Key Functions

        /// <summary>
        /// Each numeric pad event carries the full edited text, which replaces the slot-3 text and
        /// is stored in the record at the current column index.
        /// </summary>
        private void ClickedNumericValue_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedTreatmetHistory.SetValue(_validPos[_currentPos], numericValue);

        }
        private void ClickedBack_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedTreatmetHistory.SetValue(_validPos[_currentPos], numericValue);

        }
        private void ClickedDot_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedTreatmetHistory.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Picker events store only the value, not valueDescription, and do not change the slot-3
        /// text here.
        /// </summary>
        private void ClickedLeft_Event(string value, string valueDescription)
        {
            _selectedTreatmetHistory.SetValue(_validPos[_currentPos], value);
        }

        private void ClickedRight_Event(string value, string valueDescription)
        {
            _selectedTreatmetHistory.SetValue(_validPos[_currentPos], value);
        }

        #endregion

        private void ClickLableDesc_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters: labels must exist before showPos, and both panels are hidden first so
        /// showPos does not call showPanel.
        /// </summary>
        private void FormTreatmentHistory_Load(object sender, EventArgs e)
        {
            initControls();
            _currentPos = 0;
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);
        }

        /// <summary>
        /// KeyPreview is set, so the form sees keys before child controls; each branch below first
        /// refuses the key while the numeric pad holds an invalid value.
        /// </summary>
        private void FormTreatmentHistory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                {
                    return;
                }
                else
                {
                    movePos(-1);
                }
            }
            if (e.KeyCode == Keys.Down)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                {
                    return;
                }
                else
                {
                    movePos(1);
                }
            }
            // Left closes the form only when no panel is open; with the picker open the key falls
            // through to the picker step at the end.
            if (e.KeyCode == Keys.Left)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                {
                    return;
                }
                if (!((_InputPanelLeftRight.Visible) || (_InputPanelNumeric.Visible)))
                    Close();
            }
            if (e.KeyCode == Keys.Right)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                {
                    return;
                }
            }
            if (e.KeyCode == Keys.Enter)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                {
                    return;
                }
            }
            // KeyValue 13 is Enter, so after the guard above Enter opens the current row's panel,
            // or closes it if it is already open.
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }

            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // Only unmodified digits 0 to 9 (48 to 57), the period key (190) and backspace
                    // (8) are passed to the numeric pad.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || (e.KeyValue == 190) || (e.KeyValue == 8))
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }
                }
            }

            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are the Left and Right arrow key values; Left arrives here only when a
                // panel is open, because otherwise the form has just closed.
                if (e.KeyValue == 37)
                    _InputPanelLeftRight.LeftKey();
                else
                    if (e.KeyValue == 39)
                        _InputPanelLeftRight.RightKey();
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

        /// <summary>
        /// Closing is not guarded, so an invalid numeric entry does not block it.
        /// </summary>
        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Same action as Enter: opens or closes the current row's panel.
        /// </summary>
        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            showPanel(true);
        }

        /// <summary>
        /// Unsubscribes handlers before disposing; removing with a new delegate works because
        /// delegates compare equal by target and method. Both panels are created together in the
        /// constructor, so one null check covers them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && (_InputPanelNumeric != null))
            {
                _InputPanelNumeric.ClickedNumericEvent -= new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
                _InputPanelNumeric.ClickedBackEvent -= new InputPanelNumeric.ClickedBack(ClickedBack_Event);
                _InputPanelNumeric.ClickedDotEvent -= new InputPanelNumeric.ClickedDot(ClickedDot_Event);
                _InputPanelNumeric.Dispose();
                _InputPanelNumeric = null;
                _InputPanelLeftRight.ClickedLeftEvent -= new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
                _InputPanelLeftRight.ClickedRightEvent -= new InputpanelLeftRight.ClickedRight(ClickedRight_Event);
                _InputPanelLeftRight.Dispose();
                _InputPanelLeftRight = null;
            }

            if (disposing && (_arrayDesc != null))
            {
                foreach (ClickableLabel x in _arrayDesc)
                {
                    x.Click -= new EventHandler(ClickLableDesc_Click);
                    x.Dispose();

                }
                _arrayDesc = null;
            }

            if (disposing && (_arrayValues != null))
            {
                foreach (ClickableLabel x in _arrayValues)
                {
                    x.Click -= new EventHandler(ClickLableValue_Click);
                    x.Dispose();
                }
                _arrayValues = null;
            }

            base.Dispose(disposing);

        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Positions are for a 240x320 client area; btnUp starts at 34, the top of the first label
        /// row when dscx is 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreatmentHistory));
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnOk = new PictureButton();
            this.btnDown = new PictureButton();
            this.btnUp = new PictureButton();
            this.btnClose = new PictureButton();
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
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            // 
            // btnOk
            // 
            this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
            this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
            this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
            this.btnOk.Location = new System.Drawing.Point(199, 139);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(41, 36);
            this.btnOk.TabIndex = 47;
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
            this.btnDown.TabIndex = 46;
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
            this.btnUp.TabIndex = 45;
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
            this.btnClose.TabIndex = 44;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // FormTreatmentHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormTreatmentHistory";
            this.Text = "FormTreatmentHistory";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormTreatmentHistory_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTreatmentHistory_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
