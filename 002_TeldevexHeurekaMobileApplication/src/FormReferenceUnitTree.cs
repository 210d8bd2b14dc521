/*
 * Shows and edits the column values of one reference unit's tree record on a 240 x 320 handheld
 * form. On load the record is read from the SQL CE database, the indices of its visible columns
 * are collected into _validPos, and a seven-row window of description and value labels is drawn
 * around the current position, with slot 3 always highlighted. Arrow keys, the up/down buttons and
 * taps on value labels move that position. Enter, the OK button or a value tap opens a numeric or
 * left/right picker panel whose events write straight into the tree record. Moving right saves
 * and, after validation, opens the tree or sample-tree form; closing validates first, and every
 * close saves the record.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    using BusinessLayer.HeuInventory;
    using BusinessLayer.HeuInventory.CustomControls;
    using BusinessLayer.HeuInventory.Tables;
    using DataBaseLayer.HeuInventory;

    /// <summary>
    /// The form creates two input panels and fourteen clickable labels itself and releases them in
    /// Dispose; callers pass the project settings and the reference unit to edit.
    /// </summary>
    public class FormReferenceUnitTree : Form
    {
        private System.Windows.Forms.Label labelInfo;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private PictureButton btnRight;
        /// <summary>
        /// Record loaded in InitValues; every column index used with it is a zero-based position in
        /// its column list.
        /// </summary>
        private ReferenceUnitTree _referenceUnitTree;
        private ReferenceUnit _selectedReferenceunit;
        private Project _project;
        /// <summary>
        /// Indexes _validPos, not the column list; e.g. with visible columns 0, 2 and 5, a
        /// _currentPos of 1 means column 2.
        /// </summary>
        private int _currentPos;
        /// <summary>
        /// Set by reference from the database read in InitValues; when false,
        /// selectTreeorTreeSample saves once more before opening the next form.
        /// </summary>
        private bool _ReferenceUnitExist;
        /// <summary>
        /// Seven value labels; slot 3 is always the current row, and the panel events write their
        /// text into it.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        /// <summary>
        /// Seven column-name labels, aligned row for row with _arrayValues.
        /// </summary>
        private ClickableLabel[] _arrayDesc;
        private InputPanelNumeric _InputPanelNumeric;
        private InputpanelLeftRight _InputPanelLeftRight;
        /// <summary>
        /// Zero-based column indices whose ColumnDesc is marked Visible, in column order; rebuilt
        /// by validPos.
        /// </summary>
        private List<int> _validPos;

        private System.ComponentModel.IContainer components = null;

        #region Dispose

        /// <summary>
        /// Unhooks the form's handlers from the panels and labels before disposing them, so they
        /// stop calling into the disposed form. Both panels are created together in the constructor
        /// and nulled together here, so the single null check on the numeric panel also covers the
        /// left/right panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && _InputPanelNumeric!=null)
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

            if (disposing && _arrayDesc != null)
            {
                foreach (ClickableLabel myLabel in _arrayDesc)
                {
                    myLabel.Click -= new EventHandler(ClickLableDesc_Click);
                    myLabel.Dispose();
                }
                _arrayDesc = null;
            }

            if (disposing && _arrayValues != null)
            {
                foreach (ClickableLabel myLabel in _arrayValues)
                {
                    myLabel.Click -= new EventHandler(ClickLableValue_Click);
                    myLabel.Dispose();
                }
                _arrayValues = null;
            }


            base.Dispose(disposing);
        }
        #endregion

        #region WindowsFormsDesigner
        /// <summary>
        /// Designer layout for a 240 x 320 client area; the fourteen row labels are built in
        /// initControls at load time, not here. KeyPreview lets the form see arrow, digit and Enter
        /// keys before the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormReferenceUnitTree));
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
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 279);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 32;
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
            this.btnRight.TabIndex = 51;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // FormReferenceUnitTree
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
            this.Name = "FormReferenceUnitTree";
            this.Text = "FormReferenceUnitTree";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormReferenceUnitTree_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormReferenceUnitTree_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormReferenceUnitTree_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Only builds the controls and panels; the record itself is read later, in the Load event.
        /// selectedReferenceunit must be non-null, because its Description is read at once for the
        /// title.
        /// </summary>
        public FormReferenceUnitTree(Project project, ReferenceUnit selectedReferenceunit)
        {
            InitializeComponent();

            _project = project;
            _selectedReferenceunit = selectedReferenceunit;
            this.labelInfo.Text = "Plotdata Caliper Plot: " + selectedReferenceunit.Description;
            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);
        }

        /// <summary>
        /// Walks the tree's columns in order and keeps the index of each one whose description
        /// entry is Visible; e.g. columns A (visible), B (hidden), C (visible) give [0, 2]. Every
        /// column name must exist in ReferenceUnitTreeDesc, or the dictionary lookup throws.
        /// </summary>
        private void validPos()
        {
            List<ColumnValue> ReferenceUnitTreeValues = _referenceUnitTree.GetReferenceUnitTree;
            Dictionary<string, ColumnDesc> ReferenceUnitTreeDesc = _project.ReferenceUnitTreeDesc;
            int index = 0;
            _validPos = new List<int>();

            foreach (ColumnValue referenceunittreeValue in ReferenceUnitTreeValues)
            {
                if (ReferenceUnitTreeDesc[referenceunittreeValue.Name].Visible)
                {
                    _validPos.Add(index);
                }
                index++;
            }
        }

        /// <summary>
        /// Fired by the left/right panel. The readable description goes into the highlighted label,
        /// and the underlying value is stored in the current column.
        /// </summary>
        private void ClickedLeft_Event(string numericValue, string valueDescription)
        {
            _arrayValues[3].Text = valueDescription;
            _referenceUnitTree.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Handled the same way as ClickedLeft_Event; the panel has already stepped to the new
        /// value and passes it here.
        /// </summary>
        private void ClickedRight_Event(string numericValue, string valueDescription)
        {
            _arrayValues[3].Text = valueDescription;
            _referenceUnitTree.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Routes keys. While the numeric panel is open with an invalid entry, Up, Down, Left,
        /// Right and Return are ignored, so the user cannot leave a bad value. Left and Right close
        /// the form or move on only when neither panel is open; with a panel open they fall through
        /// to the panel handling below.
        /// </summary>
        private void FormReferenceUnitTree_KeyDown(object sender, KeyEventArgs e)
        {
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
                if (!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible)
                    CloseForm();
            }
            if (e.KeyCode == Keys.Right)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;
                if (!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible)
                    selectTreeorTreeSample();
            }

            if (e.KeyCode == Keys.Return)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;
            }

            // 13 is the Enter key code, so Enter toggles the panel for the current row through
            // showPanel(true). The Return check above has already returned if the entry is
            // invalid.
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }

            // Only unmodified digits 0-9 (codes 48-57), the period key (190) and Backspace (8) are
            // passed to the numeric panel.
            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || (e.KeyValue == 190) || (e.KeyValue == 8))
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }
                }
            }
            // 37 and 39 are the Left and Right arrow codes; while the picker is open they step its
            // value instead of moving through the form.
            if (_InputPanelLeftRight.Visible)
            {
                if (e.KeyValue == 37)
                    _InputPanelLeftRight.LeftKey();
                else if (e.KeyValue == 39)
                    _InputPanelLeftRight.RightKey();
            }
        }

        /// <summary>
        /// Uses the same invalid-entry guard as the Up arrow key.
        /// </summary>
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
        /// Finds which reference-unit column holds ReferenceUnitTreeGUID, using ColumnOrder minus
        /// one as the zero-based index passed to GetValue. It parses that value as a Guid and reads
        /// the matching tree record; a value that is not a GUID string makes the Guid constructor
        /// throw.
        /// </summary>
        private void InitValues()
        {
            Dictionary<string, ColumnDesc> ReferenceUnitDesc = _project.ReferenceUnitDesc;
            Guid referenceUnitGUID = new Guid(_selectedReferenceunit.GetValue(ReferenceUnitDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            DBSqlCeRead dbRead = new DBSqlCeRead(_project);
            _referenceUnitTree = dbRead.GetReferenceUnitTree(referenceUnitGUID, ref _ReferenceUnitExist);
        }

        /// <summary>
        /// Hooks the panel events and builds seven description and value labels. Every coordinate
        /// is scaled by multi, the integer ratio of DisplayWidth to 240: 240 gives 1 and 480 gives
        /// 2. With multi 1, row i sits at Top 34 + 35*i and is 36 high, so neighbouring rows
        /// overlap by one pixel. The description column (width 70) and value column (Left 69)
        /// overlap the same way, so their single borders meet.
        /// </summary>
        private void initControls()
        {
            _InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
            _InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(ClickedBack_Event);
            _InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(ClickedDot_Event);

            _InputPanelLeftRight.ClickedLeftEvent += new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent += new InputpanelLeftRight.ClickedRight(ClickedRight_Event);

            int multi = _project.DisplayWidth / 240;
            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];

            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayDesc[i].Left = 0 * multi;
                _arrayDesc[i].Top = 35 * i * multi + 34 * multi;
                _arrayDesc[i].Height = 36 * multi;
                _arrayDesc[i].Width = 70 * multi;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click += new EventHandler(ClickLableDesc_Click);
            }

            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayValues[i].Left = 69 * multi;
                _arrayValues[i].Top = 35 * i * multi + 34 * multi;
                _arrayValues[i].Height = 36 * multi;
                _arrayValues[i].Width = 131 * multi;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += new EventHandler(ClickLableValue_Click);
            }
        }

        /// <summary>
        /// Tapping a value label makes that label's column the current row and then opens its
        /// panel. This is blocked while the numeric panel holds an invalid entry. showPanel(false)
        /// always brings the panel up rather than toggling it.
        /// </summary>
        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                return;
            ColumnDesc myColumnDesc = UserClickLabel(sender, e);
            showPanel(false);
        }

        private void ClickLableDesc_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Maps the tapped label's Position, a column index set by showPos, to its ColumnDesc. If
        /// that row is not already current, it becomes current and the window is redrawn.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender, EventArgs e)
        {
            ClickableLabel myLabel = (ClickableLabel)sender;

            Dictionary<string, ColumnDesc> ReferenceUnitTreeDesc = _project.ReferenceUnitTreeDesc;
            ColumnDesc myColumnDesc = ReferenceUnitTreeDesc[_referenceUnitTree.GetName(myLabel.Position)];

            if (_currentPos != getPos(myLabel.Position))
            {
                _currentPos = getPos(myLabel.Position);
                showPos(_currentPos);
            }

            return myColumnDesc;
        }

        /// <summary>
        /// Converts a column index back to its index in _validPos by linear search; e.g. with
        /// _validPos [0, 2, 5], column 5 gives 2. A column not in the list yields 0, the first
        /// visible row.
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

        /// <summary>
        /// Moves the current row one step in the direction of the sign, limited to 0 through
        /// _validPos.Count - 1; at either end nothing is redrawn.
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
        /// Draws a seven-row window centred on currentPos: label slot i shows visible row
        /// currentPos - 3 + i, and slots outside the list are hidden. E.g. currentPos 1 with five
        /// visible rows hides slots 0 and 1 and fills slots 2-6 with rows 0-4. Each label's
        /// Position is set to the real column index, so a tap can be mapped back.
        /// </summary>
        private void showPos(int currentPos)
        {
            for (int i = 0; i < 7; i++)
            {
                if ((currentPos - (3 - i) >= 0) && (currentPos - (3 - i) < _validPos.Count))
                {
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    _arrayValues[i].Text = _referenceUnitTree.GetValueDesc(_validPos[currentPos - (3 - i)]);
                }
                else
                {
                    _arrayValues[i].Visible = false;
                }
                // Slot 3 is the only slot recoloured, so the highlight stays on the centre row
                // while the data scrolls beneath it.
                if (i == 3)
                {
                    _arrayValues[i].BackColor = Color.CornflowerBlue;
                    _arrayValues[i].ForeColor = Color.Wheat;
                }
            }

            //i=0 => pos currentPos - 3, i=1 => pos currentPos - 2, i=2 => pos currentPos -1 i=3 =>pos currentPos, i=4 => pos currentPos + 1
            //i=5 => pos currentPos + 2, i=6 => pos currentPos + 3
            for (int i = 0; i < 7; i++)
            {
                if ((currentPos - (3 - i) >= 0) && (currentPos - (3 - i) < _validPos.Count))
                {
                    _arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayDesc[i].Visible = true;
                    _arrayDesc[i].Text = _referenceUnitTree.GetShortName(_validPos[currentPos - (3 - i)]);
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
            // Disables Down at the last visible row and Up at the first; Invalidate makes the
            // picture buttons repaint with their enabled or disabled image.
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

            // An open panel is re-targeted to the new current row, so it no longer edits the
            // previous one.
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
            {
                showPanel(false);
            }
        }

        /// <summary>
        /// Picks the editor for the current row's column. A ValidValues string with more than one
        /// '|'-separated entry, e.g. "1|2|3", gets the left/right picker seeded with the stored
        /// value; a single entry or null gets the numeric panel. With keyEnter true, Enter on a
        /// panel that is already open hides it, so Enter toggles; with false the panel is always
        /// brought to front. A column not marked Visible hides both panels.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
            Dictionary<string, ColumnDesc> ReferenceUnitTreeDesc = _project.ReferenceUnitTreeDesc;

            ColumnDesc myColumnDesc = ReferenceUnitTreeDesc[_referenceUnitTree.GetName(_validPos[_currentPos])];

            if (myColumnDesc.Visible)
            {
                if (myColumnDesc.ValidValues != null)
                {
                    string[] validValues = myColumnDesc.ValidValues.Split('|');
                    if (validValues.Length > 1)
                    {
                        // Only one panel is shown at a time, so the other one is hidden first.
                        _InputPanelNumeric.Hide();
                        if (!_InputPanelLeftRight.Visible | !keyEnter)
                            _InputPanelLeftRight.BringPanelToFront(this, myColumnDesc, _arrayValues[3], _referenceUnitTree.GetValue(_validPos[_currentPos]));
                        else
                            _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible | !keyEnter)
                            _InputPanelNumeric.BringPanelToFront(this, myColumnDesc, _arrayValues[3]);
                        else
                            _InputPanelNumeric.Visible = false;
                    }
                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    if (!_InputPanelNumeric.Visible | !keyEnter)
                        _InputPanelNumeric.BringPanelToFront(this, myColumnDesc, _arrayValues[3]);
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

        /// <summary>
        /// The numeric panel passes the whole edited text. It is shown in the highlighted label and
        /// stored unconverted in the current column.
        /// </summary>
        private void ClickedNumericValue_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _referenceUnitTree.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Backspace and the decimal point are handled like a digit: the panel's updated text
        /// replaces the stored value.
        /// </summary>
        private void ClickedBack_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _referenceUnitTree.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedDot_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _referenceUnitTree.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Saves the record, then runs the FormControl checks before moving on. If
        /// CaliperTree100proc returns true, only an information box is shown. Otherwise a failed
        /// CheckReferenceUnitTree shows the control dialog and the user stays on this form. A
        /// passing check saves again and opens FormTreeOrSampleTree modally for this unit's record.
        /// </summary>
        private void selectTreeorTreeSample()
        {
            updateDatabase();

            //Om prokten är sann, så är denna Tillståndsyta med i kalipering avser andel (I ÖP)!
            //Då går man inte vidare i kontollen av det antal träd eller död ved som registrerats!
            bool imppProc;

            using (FormControl fc = new FormControl(_project))
            {
                if (!fc.CaliperTree100proc(_selectedReferenceunit, _referenceUnitTree, out imppProc))
                {
                    if (!fc.CheckReferenceUnitTree(_referenceUnitTree))  // Formcontrol Ok?
                        fc.ShowDialog();
                    else
                    {
                        fc.Dispose();
                        Cursor.Current = Cursors.WaitCursor;
                        updateDatabase();
                        Dictionary<string, ColumnDesc> ReferenceUnitTreeDesc = _project.ReferenceUnitTreeDesc;
                        Guid referenceUnitTreeGUID = new Guid(_referenceUnitTree.GetValue(ReferenceUnitTreeDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1));
                        FormTreeOrSampleTree treeOrSampleTreeForm = new FormTreeOrSampleTree(_project, _selectedReferenceunit, _referenceUnitTree);

                        // When _ReferenceUnitExist came back false from the read, the record is
                        // saved once more before the modal form opens.
                        if (!_ReferenceUnitExist) updateDatabase();
                        Cursor.Current = Cursors.Default;
                        treeOrSampleTreeForm.ShowDialog();
                        treeOrSampleTreeForm.Dispose();
                    }
                }
                else
                {
                    MessageBox.Show("ImpProc = 100", "Information",
                    MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Order matters here. The labels must exist before showPos, the record must be loaded
        /// before validPos reads its columns, and _validPos must be built before showPos indexes
        /// it. Both panels start hidden, so showPos does not reopen one.
        /// </summary>
        private void FormReferenceUnitTree_Load(object sender, EventArgs e)
        {
            initControls();
            InitValues();
            validPos();
            _currentPos = 0;
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);
        }

        /// <summary>
        /// Leaves the form only after FormControl accepts the record. When
        /// CaliperTreeOrDeadTreeRegistered returns true, the form closes at once. Otherwise the
        /// user is asked to confirm, and either answer runs CheckReferenceUnitTree: a failure shows
        /// the control dialog and keeps the form open, a success closes it.
        /// </summary>
        private void CloseForm()
        {
            FormControl fc = new FormControl(_project);
            Cursor.Current = Cursors.Default;

            if (!fc.CaliperTreeOrDeadTreeRegistered(_selectedReferenceunit, _referenceUnitTree))  // Some caliper trees or dead wood Ok?
            {
                if (MessageBox.Show("No caliper trees or dead wood registred, OK?", "Information",
                      MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        if (!fc.CheckReferenceUnitTree(_selectedReferenceunit, _referenceUnitTree))  // Formcontrol Ok?
                            fc.ShowDialog();
                        else
                        {
                            fc.Dispose();
                            Close();
                        }
                    }
                else
                {
                    if (!fc.CheckReferenceUnitTree(_selectedReferenceunit, _referenceUnitTree))  // Formcontrol Ok?
                        fc.ShowDialog();
                    else
                    {
                        fc.Dispose();
                        Close();
                    }
                }
            }
            else
            {
                fc.Dispose();
                this.Close();
            }
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// Opens the panel for the current row; with keyEnter false it never toggles the panel
        /// closed.
        /// </summary>
        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            showPanel(false);
        }

        /// <summary>
        /// Every close path, including the Left key and the close button, saves the record here.
        /// </summary>
        private void FormReferenceUnitTree_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            updateDatabase();
        }

        /// <summary>
        /// Writes the whole in-memory record back through DBSqlCeReferenceUnitTree. It is called
        /// when the form closes, and before and during the move to the tree form.
        /// </summary>
        private void updateDatabase()
        {
            DBSqlCeReferenceUnitTree dbUpdate = new DBSqlCeReferenceUnitTree(_project);
            dbUpdate.UpdateDatabase(_referenceUnitTree);
        }

        /// <summary>
        /// Behaves like the Right arrow key: blocked by an invalid numeric entry, and acts only
        /// when no panel is open.
        /// </summary>
        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                return;
            if (!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible)
                selectTreeorTreeSample();
        }
    }
}
