/*
 * Lets the user view and edit a reference unit's alpha/delta record one field at a time on a
 * 240x320 mobile form, then writes the record back to the database when the form closes. On load
 * it builds seven rows of description and value labels, reads the record through the unit's GUID,
 * and collects the column indexes of the visible fields into _validPos, which _currentPos indexes.
 * showPos scrolls a seven-row window so that the current field always sits in row 3. The numeric
 * or left/right input panel, opened with Enter, writes each change both into row 3's label and
 * into the record at that field's column. Arrow keys, label taps and the Left key move the
 * selection or close the form, and all of them are blocked while the numeric panel holds an
 * invalid value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Microsoft.WindowsCE.Forms;
using System.Collections.Generic;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormAlphaDelta : System.Windows.Forms.Form
    {
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnOk;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnDown;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnUp;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnClose;

        Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Project _project;
        Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables.ReferenceUnit _ru;
        Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables.ReferenceUnitAlphaDelta _referenceUnitAlphaDelta;
        /// <summary>
        /// Index into _validPos, not a column index; the record column being edited is
        /// _validPos[_currentPos].
        /// </summary>
        private int _currentPos;
        /// <summary>
        /// Filled by the database read in InitValues through a ref parameter.
        /// </summary>
        private bool _ReferenceUnitAlphaDeltaExist;

        /// <summary>
        /// Seven value labels. Row 3 always shows the field being edited, and the rows above and
        /// below show its neighbours. Each label's Position holds the record column index it
        /// currently displays.
        /// </summary>
        Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.ClickableLabel[] _arrayValues;
        Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.ClickableLabel[] _arrayDesc;
        Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.InputPanelNumeric _InputPanelNumeric;
        Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.InputpanelLeftRight _InputPanelLeftRight;

        /// <summary>
        /// Column indexes, in record order, of the fields whose description is marked Visible.
        /// Hidden columns are never shown or edited.
        /// </summary>
        List<int> _validPos;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached before the controls are disposed. A new delegate to the same
            // method and target compares equal, so each -= removes the one added in initControls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Both panels are created together in the constructor, so the left/right panel is
                // released inside the same null check.
                if (_InputPanelNumeric != null)
                {
                    _InputPanelNumeric.ClickedNumericEvent -= new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
                    _InputPanelNumeric.ClickedBackEvent -= new InputPanelNumeric.ClickedBack(ClickedBack_Event);
                    _InputPanelNumeric.ClickedDotEvent -= new InputPanelNumeric.ClickedDot(ClickedDot_Event);
                    _InputPanelNumeric.Dispose();
                    _InputPanelNumeric = null;
                    _InputPanelLeftRight.ClickedLeftEvent -= new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
                    _InputPanelLeftRight.ClickedRightEvent -= new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.InputpanelLeftRight.ClickedRight(ClickedRight_Event);
                    _InputPanelLeftRight.Dispose();
                    _InputPanelLeftRight = null;
                }

                if (_arrayDesc != null)
                {
                    foreach (ClickableLabel label in _arrayDesc)
                    {
                        label.Click -= new EventHandler(this.ClickLableDesc_Click);
                        label.Dispose();
                    }
                    _arrayDesc = null;
                }

                if (_arrayValues != null)
                {
                    foreach (ClickableLabel label in _arrayValues)
                    {
                        label.Click -= new EventHandler(this.ClickLableValue_Click);
                        label.Dispose();
                    }
                    _arrayValues = null;
                }
                if (_referenceUnitAlphaDelta != null) _referenceUnitAlphaDelta = null;
            }
            base.Dispose( disposing );
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// KeyPreview routes key presses to FormAlphaDelta_KeyDown before any focused child control
        /// sees them. Load and Closing drive loading and saving. Only the close button gets a
        /// handler here; up and down are merely enabled or disabled by showPos.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAlphaDelta));
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.SuspendLayout();
            // 
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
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
            this.btnOk.TabIndex = 58;
            // 
            // btnDown
            // 
            this.btnDown.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonDisabled")));
            this.btnDown.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonEnabled")));
            this.btnDown.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonPress")));
            this.btnDown.Location = new System.Drawing.Point(199, 174);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(41, 106);
            this.btnDown.TabIndex = 57;
            // 
            // btnUp
            // 
            this.btnUp.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonDisabled")));
            this.btnUp.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonEnabled")));
            this.btnUp.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonPress")));
            this.btnUp.Location = new System.Drawing.Point(199, 34);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(41, 106);
            this.btnUp.TabIndex = 56;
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
            this.btnClose.TabIndex = 55;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // FormAlphaDelta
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
            this.Name = "FormAlphaDelta";
            this.Text = "FormAlphaDelta";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormAlphaDelta_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormAlphaDelta_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormAlphaDelta_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The panels are created here, but their events are subscribed only in initControls during
        /// Load.
        /// </summary>
        public FormAlphaDelta(Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Project project, Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables.ReferenceUnit ru)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _project = project;
            _ru = ru;
            this.labelInfo.Text = "Alpha/Delta: " + ru.Description;
            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.InputpanelLeftRight(_project, this);
        }

        /// <summary>
        /// Walks the record's columns in order and keeps the positions whose description is
        /// Visible. For example, columns a, b, c with b hidden give [0, 2]. The dictionary indexer
        /// throws if a column name has no description.
        /// </summary>
        private void validPos()
        {
            List<ColumnValue> list = _referenceUnitAlphaDelta.GetReferenceUnitAlphaDelta;
            Dictionary<string,ColumnDesc> dictDesc = _project.ReferenceAlphaDeltaDesc;
            int pos = 0;
            _validPos = new List<int>();
            foreach (ColumnValue value in list)
            {
                if (dictDesc[value.Name].Visible)
                {
                    _validPos.Add(pos);
                }
                pos++;
            }
        }

        /// <summary>
        /// The picker delivers both the stored value and its display text. The description is shown
        /// in row 3, while numericValue is what gets saved.
        /// </summary>
        private void ClickedLeft_Event(string numericValue, string valueDescription)
        {
            this._arrayValues[3].Text = valueDescription;
            _referenceUnitAlphaDelta.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedRight_Event(string numericValue, string valueDescription)
        {
            this._arrayValues[3].Text = valueDescription;
            _referenceUnitAlphaDelta.SetValue(_validPos[_currentPos], numericValue);
        }

        private void InitValues()
        {
            Dictionary<string, ColumnDesc> dictDesc = _project.ReferenceUnitDesc;
            // The GUID column is located via ColumnOrder - 1, so ColumnOrder counts from 1 while
            // GetValue takes a zero-based index.
            Guid referenceUnitGuid = new Guid(_ru.GetValue(dictDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            DBSqlCeRead db = new DBSqlCeRead(_project);
            _referenceUnitAlphaDelta = db.GetReferenceUnitAlphaDelta(referenceUnitGuid, ref _ReferenceUnitAlphaDeltaExist);
            // validPos reads _referenceUnitAlphaDelta, so it must follow the database read.
            validPos();
        }

        private void ClickedNumericValue_Event(string numericValue)
        {
            // From the numeric pad, the shown text and the stored value are the same string.
            this._arrayValues[3].Text = numericValue;
            _referenceUnitAlphaDelta.SetValue(_validPos[_currentPos], numericValue);
        }

        private void initControls()
        {
            _InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
            _InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(ClickedBack_Event);
            _InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(ClickedDot_Event);

            _InputPanelLeftRight.ClickedLeftEvent += new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent += new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.InputpanelLeftRight.ClickedRight(ClickedRight_Event);

            // Integer division: a width of 240 gives 1, 480 gives 2, and any width under 240 gives
            // 0, which collapses every label to zero size.
            int adjust = _project.DisplayWidth / 240;
            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Regular);
                _arrayDesc[i].Left = 0;
                // Rows step by 35 but are 36 tall, so adjacent borders overlap by one pixel. With
                // adjust 1, row 0 spans 34 to 70 and row 6 spans 244 to 280.
                _arrayDesc[i].Top = 35 * i * adjust + 34 * adjust;
                _arrayDesc[i].Height = 36 * adjust;
                _arrayDesc[i].Width = 70 * adjust;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click += new EventHandler(ClickLableDesc_Click);
            }
            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                _arrayValues[i].Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Regular);
                // The value column starts at 69, overlapping the 70-wide description column by one
                // pixel. With adjust 1 it ends at 200, beside the buttons at x 199.
                _arrayValues[i].Left = 69 * adjust;
                _arrayValues[i].Top = 35 * i * adjust + 34 * adjust;
                _arrayValues[i].Height = 36 * adjust;
                _arrayValues[i].Width = 131 * adjust;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += new EventHandler(ClickLableValue_Click);
            }

        }

        private void ClickLableValue_Click(object sender, System.EventArgs e)
        {
            // A tap is ignored while the numeric panel shows an invalid value, so a half-typed
            // entry cannot be left behind.
            if (this._InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            ColumnDesc desc = UserClickLabel(sender, e);
            // Passing false means any shown panel is hidden; a tap only selects the field and
            // never opens a panel.
            showPanel(false);
        }

        private ColumnDesc UserClickLabel(object sender, System.EventArgs e)
        {
            ClickableLabel label = (ClickableLabel)sender;
            Dictionary<string, ColumnDesc> dictDesc = _project.ReferenceAlphaDeltaDesc;
            // Position is the column index that showPos assigned to this label.
            ColumnDesc desc = dictDesc[_referenceUnitAlphaDelta.GetName(label.Position)];
            // getPos turns the column index back into an index in _validPos, and the window is
            // redrawn only when the selection actually changes.
            if (_currentPos != getPos(label.Position))
            {
                _currentPos = getPos(label.Position);
                showPos(_currentPos);
            }
            return desc;
        }

        /// <summary>
        /// Description labels are subscribed to this handler, but a tap on one does nothing.
        /// </summary>
        private void ClickLableDesc_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Backspace and dot deliver the whole edited string, exactly like a digit, so the same two
        /// writes apply.
        /// </summary>
        private void ClickedBack_Event(string numericValue)
        {
            this._arrayValues[3].Text = numericValue;
            _referenceUnitAlphaDelta.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedDot_Event(string numericValue)
        {
            this._arrayValues[3].Text = numericValue;
            _referenceUnitAlphaDelta.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Chooses the input panel for the selected field. A ValidValues list with more than one
        /// '|'-separated choice uses the left/right picker. A null list or a single entry uses the
        /// numeric pad. Only one panel is ever left shown. Enter brings a hidden panel to the front
        /// and hides a shown one. Every other call hides it, so a tap or a move closes the panel.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
            Dictionary<string, ColumnDesc> dictDesc = _project.ReferenceAlphaDeltaDesc;
            ColumnDesc desc = dictDesc[_referenceUnitAlphaDelta.GetName(_validPos[_currentPos])];
            if (desc.Visible)
            {
                if (desc.ValidValues != null)
                {
                    string[] validValues = desc.ValidValues.Split('|');
                    if (validValues.Length > 1)
                    {
                        _InputPanelNumeric.Hide();
                        // The field's current stored value is passed so the picker starts from it.
                        if (!_InputPanelLeftRight.Visible & keyEnter) _InputPanelLeftRight.BringPanelToFront(this, desc, _arrayValues[3], _referenceUnitAlphaDelta.GetValue(_validPos[_currentPos]));
                        else _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible & keyEnter) _InputPanelNumeric.BringPanelToFront(this, desc, _arrayValues[3]);
                        else _InputPanelNumeric.Visible = false;
                    }
                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    if (!_InputPanelNumeric.Visible & keyEnter) _InputPanelNumeric.BringPanelToFront(this, desc, _arrayValues[3]);
                    else _InputPanelNumeric.Visible = false;
                }
            }
            else
            {
                _InputPanelLeftRight.Hide();
                _InputPanelNumeric.Hide();
            }
        }

        /// <summary>
        /// Linear search for the column index in _validPos; for example, with [0, 2, 5], column 5
        /// gives 1. A column that is not found gives 0, which selects the first visible field.
        /// </summary>
        private int getPos(int pos)
        {
            for (int i = 0; i < _validPos.Count; i++)
            {
                if (pos == _validPos[i])
                {
                    return i;
                }
            }
            return 0;
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Order matters: initControls creates the labels and InitValues loads the record, and
        /// showPos needs both. Both panels are hidden first so that the first Enter opens one.
        /// </summary>
        private void FormAlphaDelta_Load(object sender, EventArgs e)
        {
            initControls();
            this.InitValues();
            validPos();
            _currentPos = 0;
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);
        }

        /// <summary>
        /// A positive argument moves down and zero or a negative one moves up. At either end of the
        /// list the position stays put and nothing is redrawn.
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
        /// Row i shows _validPos[currentPos - (3 - i)], and out-of-range rows are hidden. For
        /// example, with currentPos 1 and five visible fields, rows 0 and 1 are hidden and rows 2
        /// to 6 show entries 0 to 4. Colours are set only on row 3, so the highlight never moves.
        /// </summary>
        private void showPos(int currentPos)
        {
            for (int i = 0; i < 7; i++)
            {
                if (currentPos - (3 - i) >= 0 && (currentPos - (3 - i) < _validPos.Count))
                {
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    _arrayValues[i].Text = _referenceUnitAlphaDelta.GetValue(_validPos[currentPos - (3 - i)]);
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
                if (currentPos - (3 - i) >= 0 && (currentPos - (3 - i) < _validPos.Count))
                {
                    _arrayDesc[i].Position= _validPos[currentPos - (3 - i)];
                    _arrayDesc[i].Visible = true;
                    _arrayDesc[i].Text = _referenceUnitAlphaDelta.GetShortName(_validPos[currentPos - (3 - i)]);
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
            // Down is disabled on the last field and up on the first. Invalidate makes the picture
            // buttons repaint in their new state.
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
            // A panel still open after a move was opened for the previous field's description, so
            // it is closed.
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
            {
                showPanel(false);
            }
        }

        /// <summary>
        /// Up, Down, Left and Return are each refused while the numeric panel holds an invalid
        /// value. Digit and arrow keys are then forwarded to whichever panel is shown.
        /// </summary>
        private void FormAlphaDelta_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                if (this._InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                movePos(-1);
            }
            if (e.KeyCode == Keys.Down)
            {
                if (this._InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                movePos(1);
            }
            if (e.KeyCode == Keys.Left)
            {
                if (this._InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                // Left closes the form only when no panel is open. With the left/right panel open,
                // the same key reaches LeftKey further down instead.
                if (!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible)
                    this.Close();
            }
            if (e.KeyCode == Keys.Return)
            {
                // Keys.Return has the value 13, so returning here keeps Enter from reaching
                // showPanel below.
                if (this._InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            }
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }
            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == System.Windows.Forms.Keys.None)
                {
                    // Forwards the digits 0 to 9 (48 to 57), the period key (190) and backspace
                    // (8), and only when no modifier is held.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || e.KeyValue == 190 || e.KeyValue == 8 )
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                }
            }
            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are the Left and Right arrow key codes.
                if (e.KeyValue == 37) _InputPanelLeftRight.LeftKey();
                else if (e.KeyValue == 39) _InputPanelLeftRight.RightKey();
            }

        }

        /// <summary>
        /// Every close saves the record, whether it comes from the close button or the Left key;
        /// there is no path that discards edits.
        /// </summary>
        private void FormAlphaDelta_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            updateDatabase();
        }

        private void updateDatabase()
        {
            // Writes the record, including every SetValue made while the form was open, through a
            // fresh database object.
            DBSqlCeReferenceUnitAlphaDelta dbUpdate = new DBSqlCeReferenceUnitAlphaDelta(_project);
            dbUpdate.UpdateDatabase(_referenceUnitAlphaDelta);
        }
    }
}
