/*
 * Shows one PlantBi record as a scrolling list of its visible columns, one short-name label and
 * one value label per row, and lets the user edit the value in the middle row. The constructor
 * reads the record and project metadata and builds _validPos; Load then creates the row labels and
 * draws the window with showPos. Up/down buttons, arrow keys and label clicks change _currentPos,
 * and every move redraws the rows through showPos. Editing goes through one of two input panels
 * picked by showPanel, whose events write into the record. Closing runs a check through
 * FormControl and closes only if no errors remain.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using System.Collections.Generic;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    /// <summary>
    /// Edits the columns of the PlantBi passed to the constructor in place; changes are written to
    /// that object as each value is entered, not on close.
    /// </summary>
    public class FormPlantBi : Form
    {
        #region Members

        private Label labelInfo;
        private HardwareButton hwb1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnOk;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnDown;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnUp;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnClose;
        /// <summary>
        /// Record being edited; the input-panel events and CloseForm all act on this same instance.
        /// </summary>
        private PlantBi _selectedBiPlant;

        private Project _project;
        /// <summary>
        /// Index into _validPos, not a column index; the column being edited is
        /// _validPos[_currentPos].
        /// </summary>
        private int _currentPos;

        /// <summary>
        /// Seven value labels created in initControls; element 3 always holds the current field and
        /// is the label handed to the input panels.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        private ClickableLabel[] _arrayDesc;
        private InputPanelNumeric _InputPanelNumeric;
        private InputpanelLeftRight _InputPanelLeftRight;
        /// <summary>
        /// Column indices, in column order, of the record's columns whose ColumnDesc is Visible.
        /// </summary>
        private List<int> _validPos;

        #endregion Members

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Also releases what initControls and the constructor created by hand, which the designer
        /// container does not track.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            #region ClickedNumericEvent

            if (disposing && (_InputPanelNumeric != null))
            {
                // Handlers are detached before each panel is disposed, so the panels stop calling
                // into this form.
                _InputPanelNumeric.ClickedNumericEvent -= ClickedNumericValue_Event;
                _InputPanelNumeric.ClickedBackEvent -= ClickedBack_Event;
                _InputPanelNumeric.ClickedDotEvent -= ClickedDot_Event;
                _InputPanelNumeric.Dispose();
                _InputPanelNumeric = null;

                _InputPanelLeftRight.ClickedLeftEvent -= ClickedLeft_Event;
                _InputPanelLeftRight.ClickedRightEvent -= ClickedRight_Event;
                _InputPanelLeftRight.Dispose();
                _InputPanelLeftRight = null;
            }

            #endregion ClickedNumericEvent

            #region Lables

            if (disposing && (_arrayDesc != null))
            {
                // The row labels were built in code with Parent = this, so they are detached and
                // disposed here one by one.
                foreach (ClickableLabel l in _arrayDesc)
                {
                    l.Click -= ClickLableDesc_Click;
                    l.Dispose();
                }
                _arrayDesc = null;
            }

            if (disposing && (_arrayValues != null))
            {
                foreach (ClickableLabel l in _arrayValues)
                {
                    l.Click -= ClickLableValue_Click;
                    l.Dispose();
                }
                _arrayValues = null;
            }

            #endregion Lables

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPlantBi));
            this.labelInfo = new System.Windows.Forms.Label();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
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
            // FormPlantBi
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
            this.Name = "FormPlantBi";
            this.Text = "FormPlantBi";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormPlantBi_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPlantBi_KeyDown);
            this.ResumeLayout(false);
        }

        #region ctors

        /// <summary>
        /// Only sets up data and the input panels; the row labels, event hookups and the first
        /// drawing wait for the Load event.
        /// </summary>
        public FormPlantBi(Project project, PlantBi selectedBiPlant, string ruDescription)
        {
            InitializeComponent();

            _project = project;
            _selectedBiPlant = selectedBiPlant;

            Dictionary<string, ColumnDesc> desc = _project.PlantBiDesc;

            // ColumnOrder counts from 1 while GetValue takes a 0-based index, hence the minus one.
            var index = desc["PlantId"].ColumnOrder - 1;
            var valo = _selectedBiPlant.GetValue(index);
            labelInfo.Text = "Edit Oth. Plantgr: " + valo;

            // Both panels are created here, but their events are only hooked up in initControls
            // when the form loads.
            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);

            validPos();
        }

        /// <summary>
        /// i counts every column, visible or not, so stored entries are positions in the full
        /// column list. Example: visibility true, false, true gives _validPos = [0, 2].
        /// </summary>
        private void validPos()
        {
            var  cols = _selectedBiPlant.GetPlantBi;
            var desc = _project.PlantBiDesc;
            var i = 0;

            _validPos = new List<int>();

            foreach (var c in cols)
            {
                if (desc[c.Name].Visible) _validPos.Add(i);
                i++;
            }
        }

        #endregion ctors

        #region Inits

        /// <summary>
        /// Must run before the first showPos, which indexes both seven-element arrays.
        /// </summary>
        private void initControls()
        {
            #region ClickedNumericEvent

            _InputPanelNumeric.ClickedNumericEvent += ClickedNumericValue_Event;
            _InputPanelNumeric.ClickedBackEvent += ClickedBack_Event;
            _InputPanelNumeric.ClickedDotEvent += ClickedDot_Event;

            _InputPanelLeftRight.ClickedLeftEvent += ClickedLeft_Event;
            _InputPanelLeftRight.ClickedRightEvent += ClickedRight_Event;

            #endregion ClickedNumericEvent

            // Integer scale factor from the display width against the 240-pixel layout, e.g. 480
            // gives 2 and doubles every size and offset below.
            var letme = _project.DisplayWidth / 240;

            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];

            #region Description

            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayDesc[i].Left = 0;
                // Rows are 36 high but spaced 35 apart, so neighbouring borders overlap by one
                // pixel; with factor 1, row 0 starts at 34 and row 6 at 244.
                _arrayDesc[i].Top = 35 * i * letme + 34 * letme;
                _arrayDesc[i].Height = 36 * letme;
                _arrayDesc[i].Width = 70 * letme;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click += ClickLableDesc_Click;
            }
            #endregion Description

            #region Value

            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                // Value column starts at 69, overlapping the 70-wide description column by one
                // pixel, and ends at 200, next to the buttons placed at 199.
                _arrayValues[i].Left = 69 * letme;
                _arrayValues[i].Top = 35 * i * letme + 34 * letme;
                _arrayValues[i].Height = 36 * letme;
                _arrayValues[i].Width = 131 * letme;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += ClickLableValue_Click;
            }

            #endregion Value
        }

        #endregion Inits

        #region EventHandlers

        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            // While the numeric panel shows an invalid value, clicks are ignored, so the user
            // cannot leave a field with a bad entry.
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            ColumnDesc columnDesc = UserClickLabel(sender, e);
            // Opens the panel for the field that UserClickLabel has just made current.
            showPanel(false);
        }

        /// <summary>
        /// control.Position holds the column index set by showPos; it is mapped back to an index in
        /// _validPos, and the window is redrawn only if that index differs from the current one.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender, EventArgs e)
        {
            ClickableLabel control = (ClickableLabel)sender;

            Dictionary<string, ColumnDesc> desc = _project.PlantBiDesc;

            var columnDesc = desc[_selectedBiPlant.GetName(control.Position)];

            if (_currentPos != getPos(control.Position))
            {
                _currentPos = getPos(control.Position);
                showPos(_currentPos);
            }

            return columnDesc;
        }


        /// <summary>
        /// Linear search for a column index in _validPos; a column that is not found falls back to
        /// 0, the first visible field.
        /// </summary>
        private int getPos(int  pos)
        {
            for (int i = 0; i < _validPos.Count; i++)
            {
                if (pos == _validPos[i]) return i;
            }
            return 0;
        }



        /// <summary>
        /// Any positive argument moves down one field, zero or negative moves up one; nothing
        /// happens at either end of the list.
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
        /// Slot i shows the field at currentPos - 3 + i, so the current field always sits in slot
        /// 3. Example: with 5 visible fields and currentPos 0, slots 0 to 2 are hidden and slots 3
        /// to 6 show fields 0 to 3; with currentPos 4, slots 1 to 3 show fields 2 to 4 and slots 4
        /// to 6 are hidden.
        /// </summary>
        private void showPos(int currentPos)
        {
            for (int i = 0; i < 7; i++)
            {
                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
                {
                    _arrayValues[i].Position = currentPos - (3 - i);
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];

                    _arrayValues[i].Visible = true;
                    _arrayValues[i].Text = _selectedBiPlant.GetValueDesc(_validPos[currentPos - (3 - i)]);
                }
                else
                {
                    _arrayValues[i].Visible = false;
                }
                if (i == 3)
                {
                    // Slot 3 is recoloured on every call, which marks it as the edit row.
                    _arrayValues[i].BackColor = System.Drawing.Color.CornflowerBlue;
                    _arrayValues[i].ForeColor = System.Drawing.Color.Wheat;
                }
            }

            for (int i = 0; i < 7; i++)
            {
                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
                {
                    _arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayDesc[i].Visible = true;
                    _arrayDesc[i].Text = _selectedBiPlant.GetShortName(_validPos[currentPos - (3 - i)]);
                }
                else
                {
                    _arrayDesc[i].Visible = false;
                }
                if (i == 3)
                {
                    _arrayDesc[i].BackColor = System.Drawing.Color.CornflowerBlue;
                    _arrayDesc[i].ForeColor = System.Drawing.Color.Wheat;
                }
            }

            // The down and up buttons are disabled at the last and first field; Invalidate
            // repaints them so their images match the new state.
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

        // When a panel is open, it is reopened for the new current field, so it follows the user's
        // navigation.
        if (_InputPanelNumeric.Visible | _InputPanelLeftRight.Visible)
            {
                showPanel(false);
            }
        }

        /// <summary>
        /// Picks the panel for the current field: a ValidValues string that splits on '|' into more
        /// than one entry, e.g. "A|B", gets the left/right chooser with the current value; any
        /// other value or none gets the numeric panel. When keyEnter is true and that panel is
        /// already showing, it is hidden instead, so Enter toggles it.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
            Dictionary<string, ColumnDesc> desc = _project.PlantBiDesc;
            var columnDesc = desc[_selectedBiPlant.GetName(_validPos[_currentPos])];

            if (columnDesc.Visible)
            {
                if (columnDesc.ValidValues != null)
                {
                    string[] array = columnDesc.ValidValues.Split('|');
                    if (array.Length > 1)
                    {
                        _InputPanelNumeric.Hide();
                        if (!_InputPanelLeftRight.Visible | !keyEnter)
                            _InputPanelLeftRight.BringPanelToFront(this, columnDesc, _arrayValues[3], _selectedBiPlant.GetValue(_validPos[_currentPos]));
                        else
                            _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible | !keyEnter)
                            _InputPanelNumeric.BringPanelToFront(this, columnDesc, _arrayValues[3]);
                        else
                            _InputPanelNumeric.Visible = false;
                    }
                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    if (!_InputPanelNumeric.Visible | !keyEnter)
                        _InputPanelNumeric.BringPanelToFront(this, columnDesc, _arrayValues[3]);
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

        #region OtherEvents

        /// <summary>
        /// The numeric, back and dot events do the same thing: show the panel's current text in
        /// slot 3 and store it in the current column.
        /// </summary>
        private void ClickedNumericValue_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedBiPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedBack_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedBiPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedDot_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedBiPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// The chooser events store only the value; valueDescription is not used here.
        /// </summary>
        private void ClickedLeft_Event(string value, string valueDescription)
        {
            _selectedBiPlant.SetValue(_validPos[_currentPos], value);
        }

        private void ClickedRight_Event(string value, string valueDescription)
        {
            _selectedBiPlant.SetValue(_validPos[_currentPos], value);
        }

        #endregion OtherEvents

        #region KeyEventHandler

        /// <summary>
        /// The guarded blocks below return early while the numeric panel holds an invalid value;
        /// for Right and Enter that return is their only effect, and it also skips the Enter
        /// handling and the key forwarding further down.
        /// </summary>
        private void FormPlantBi_KeyDown(object sender, KeyEventArgs e)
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
                // Left closes the form only when no panel is open; with the chooser open, the same
                // key is passed on to it further down.
                if (!(_InputPanelLeftRight.Visible || _InputPanelNumeric.Visible))
                {
                    CloseForm();
                }
            }

            if (e.KeyCode == Keys.Right)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            }

            if (e.KeyCode == Keys.Enter)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            }

            // KeyValue 13 is Keys.Enter; it toggles the current field's panel.
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }

            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // Only unmodified digit keys (48 to 57), the period key (190) and Backspace
                    // (8) go to the numeric panel.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || e.KeyValue == 190 || e.KeyValue == 8)
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }
                }
            }
            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are Keys.Left and Keys.Right; they step the chooser through its
                // values.
                if (e.KeyValue == 37) _InputPanelLeftRight.LeftKey(); else
                    if (e.KeyValue == 39) _InputPanelLeftRight.RightKey();
            }
        }

        #endregion KeyEventHandler

        #region ClickHandlers

        private void ClickLableDesc_Click(object sender, EventArgs e)
        {
        }

        #endregion ClickHandlers

        #region FormEvents

        /// <summary>
        /// Order matters: labels and event hookups are created first, and both panels are hidden
        /// before showPos, which reopens any panel that is still visible.
        /// </summary>
        private void FormPlantBi_Load(object sender, EventArgs e)
        {
            initControls();

            _currentPos = 0;

            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);
        }

        #endregion FormEvents

        #region Buttons

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            // Same invalid-value guard as the arrow keys, so the buttons and the keys move the
            // same way.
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
        /// Opens the panel for the current field without toggling it.
        /// </summary>
        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            showPanel(false);
        }

        /// <summary>
        /// Closes straight away when the check finds no errors. Otherwise it shows the error dialog
        /// and closes only if ContainsErrors is false once the dialog returns.
        /// </summary>
        private void CloseForm()
        {
            using (FormControl frmControl = new FormControl(_project))
            {
                Cursor.Current = Cursors.Default;

                frmControl.CheckPlantBi(_selectedBiPlant);

                if (frmControl.NumberOferrors > 0)
                {
                    frmControl.ShowDialog();
                    frmControl.Dispose();
                    if (!frmControl.ContainsErrors()) Close();
                }
                else
                {
                    frmControl.Dispose();
                    Close();
                }
            }
        }

        #endregion Buttons

        #endregion EventHandlers
    }
}
