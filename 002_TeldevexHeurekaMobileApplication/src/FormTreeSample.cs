/*
 * A Windows CE form that edits the column values of one sample tree, showing a seven-row window of
 * name/value label pairs centred on the current field. The constructor sets the project's
 * sample-tree flag and the SCode, then builds _validPos, the absolute indices of the visible
 * columns. Load creates the labels, wires the input-panel events and draws the first window. Keys
 * and buttons move _currentPos through _validPos, and showPos redraws the window. Enter opens a
 * numeric or pick-list panel whose events write into the tree sample at _validPos[_currentPos].
 * Closing runs FormControl's checks and closes only when no errors remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory {

    public class FormTreeSample : Form {
        #region Fields

        /// <summary>
        /// The tree sample being edited. Every panel event writes into it by absolute column index.
        /// </summary>
        private TreeSample _selectedTreeSample;
        private Project _project;
        /// <summary>
        /// An index into _validPos, not an absolute column. The centre row (index 3) of both label
        /// arrays always shows this entry.
        /// </summary>
        private int _currentPos;
        /// <summary>
        /// Seven value labels and seven short-name labels, created in initControls. Each label's
        /// Position holds the absolute column it currently shows.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        private ClickableLabel[] _arrayDesc;
        private InputPanelNumeric _InputPanelNumeric;
        private InputpanelLeftRight _InputPanelLeftRight;
        /// <summary>
        /// Absolute column indices of the visible columns, in column order. Built once by
        /// validPos() in the constructor.
        /// </summary>
        private List<int> _validPos;
        private bool _IsNewTree;
        /// <summary>
        /// Written into the sample's SCode column and later passed to CheckSampleTree. It is 3 for
        /// a new tree.
        /// </summary>
        private int _currentSCode;
        private List<int> _listOfCaliperDiameters;
        private Label labelInfo;
        private PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private HardwareButton hwb1;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private IContainer components = null;
        #endregion
        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because labelInfo is assigned right after it.
        /// validPos() must finish before Load, because showPos reads _validPos.
        /// </summary>
        public FormTreeSample(Project project, TreeSample selectedSampleTree, bool IsNewTree, List<int> listOfCaliperDiameters) {
            InitializeComponent();
            _project = project;
            _selectedTreeSample = selectedSampleTree;
            _IsNewTree = IsNewTree;
            _listOfCaliperDiameters = listOfCaliperDiameters;
            labelInfo.Text = "Sample tree: " + _selectedTreeSample.Description;
            _InputPanelNumeric = new InputPanelNumeric(this._project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(this._project, this);
            enableDisableFields(IsNewTree);
            validPos();
        }

        /// <summary>
        /// ColumnOrder is 1-based, so "- 1" turns it into the 0-based index used by
        /// GetValue/SetValue. The project's sample-tree flag is true only for an existing tree
        /// whose IsSampleTree value is exactly "1".
        /// </summary>
        private void enableDisableFields(bool isNewTree) {
            Dictionary<string, ColumnDesc> treeDesc = _project.TreeSampleDesc;
            if (!isNewTree) {
                string isSample = _selectedTreeSample.GetValue(treeDesc["IsSampleTree"].ColumnOrder - 1);
                if (isSample == "1")
                    _project.IsSampleTree(true);
                else
                    _project.IsSampleTree(false);
            } else
                _project.IsSampleTree(false);
            // An existing tree's SCode is parsed with Convert.ToInt32, which throws on non-numeric
            // text. The value is then written back, so a new tree gets "3" stored.
            if (isNewTree)
                _currentSCode = 3;
            else
                _currentSCode = Convert.ToInt32(_selectedTreeSample.GetValue(treeDesc["SCode"].ColumnOrder - 1));
            _selectedTreeSample.SetValue(treeDesc["SCode"].ColumnOrder - 1, _currentSCode.ToString());
        }

        /// <summary>
        /// pos counts every column, hidden ones included, so the stored values are absolute
        /// positions. Example: columns visible, hidden, visible give _validPos = [0, 2]. Each
        /// column name must be a key in TreeSampleDesc, or the indexer throws KeyNotFoundException.
        /// </summary>
        private void validPos() {
            List<ColumnValue> listColumnValues = _selectedTreeSample.GetTreeSample;
            Dictionary<string, ColumnDesc> treeDesc = _project.TreeSampleDesc;
            int pos = 0;
            _validPos = new List<int>();
            foreach (ColumnValue colValue in listColumnValues) {
                ColumnDesc desc = treeDesc[colValue.Name];
                if (desc.Visible)
                    _validPos.Add(pos);
                pos++;
            }
        }

        /// <summary>
        /// Called once from Load. The event subscriptions made here are removed again in Dispose.
        /// </summary>
        private void initControls() {
            _InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(this.ClickedNumericValue_Event);
            _InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(this.ClickedBack_Event);
            _InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(this.ClickedDot_Event);

            _InputPanelLeftRight.ClickedLeftEvent += new InputpanelLeftRight.ClickedLeft(this.ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent += new InputpanelLeftRight.ClickedRight(this.ClickedRight_Event);
            // Integer division scales the 240-pixel design layout: width 240 gives 1 and 480 gives
            // 2. A width below 240 gives 0.
            int pixel = _project.DisplayWidth / 240;
            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];
            for (int i = 0; i < 7; i++) {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayDesc[i].Left = 0;
                // Rows are 36 high but only 35 apart, so neighbouring borders overlap by one
                // pixel. Row 0 starts at 34 and row 6 at 244, at scale 1.
                _arrayDesc[i].Top = 35 * i * pixel + 34 * pixel;
                _arrayDesc[i].Height = 36 * pixel;
                _arrayDesc[i].Width = 70 * pixel;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click += new EventHandler(this.ClickLableDesc_Click);
            }

            for (int i = 0; i < 7; i++) {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                // Starts at 69 while the name labels are 70 wide, so the two columns share a
                // one-pixel border.
                _arrayValues[i].Left = 69 * pixel;
                _arrayValues[i].Top = 35 * i * pixel + 34 * pixel;
                _arrayValues[i].Height = 36 * pixel;
                _arrayValues[i].Width = 131 * pixel;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += new EventHandler(this.ClickLableValue_Click);
            }

        }

        /// <summary>
        /// The pick-list panel reports the chosen value, which is stored in the column at the
        /// current position.
        /// </summary>
        private void ClickedLeft_Event(string value, string valueDescription) {
            _selectedTreeSample.SetValue(_validPos[_currentPos], value);
        }

        private void ClickedRight_Event(string value, string valueDescription) {
            _selectedTreeSample.SetValue(_validPos[_currentPos], value);
        }

        private void ClickLableDesc_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// The numeric panel passes the full text after the edit. It is shown in the centre row and
        /// stored.
        /// </summary>
        private void ClickedBack_Event(string numericValue) {
            _arrayValues[3].Text = numericValue;
            _selectedTreeSample.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedDot_Event(string numericValue) {
            _arrayValues[3].Text = numericValue;
            _selectedTreeSample.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickLableValue_Click(object sender, EventArgs e) {
            // Moving to another field is blocked while the numeric panel holds an invalid value.
            if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                return;
            ColumnDesc columnDesc = UserClickLabel(sender, e);
            // Passing false closes whichever panel is open.
            showPanel(false);
        }

        /// <summary>
        /// label.Position is the absolute column set by showPos. getPos converts it back to a
        /// _validPos index, and the window is redrawn only when the field changes.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender, EventArgs e) {
            ClickableLabel label = (ClickableLabel)sender;
            Dictionary<string, ColumnDesc> treeDesc = _project.TreeSampleDesc;
            ColumnDesc columnDesc = treeDesc[_selectedTreeSample.GetName(label.Position)];
            if (_currentPos != getPos(label.Position)) {
                _currentPos = getPos(label.Position);
                showPos(_currentPos);
            }
            return columnDesc;
        }

        /// <summary>
        /// A linear search for the absolute column. If nothing matches, it returns 0, which moves
        /// the window to the first field.
        /// </summary>
        private int getPos(int pos) {
            for (int i = 0; i < _validPos.Count; i++) {
                if (pos == _validPos[i]) {
                    return i;
                }
            }
            return 0; //Just return something if not found, should not happen. pos is the absolute position in the array.
        }

        /// <summary>
        /// Only the sign of the argument matters. The position stops at either end with no
        /// wrap-around, and nothing is redrawn there.
        /// </summary>
        private void movePos(int posToMove) {
            if (posToMove > 0) {
                if (_currentPos < _validPos.Count - 1) {
                    _currentPos = _currentPos + 1;
                    showPos(_currentPos);
                }
            } else {
                if (_currentPos > 0) {
                    _currentPos = _currentPos - 1;
                    showPos(_currentPos);
                }
            }
        }
        //Pos = The absolute position in the array, currentPos = the position in the validPos Array, arr1[currentpos] = position in arr1.
        private void showPos(int currentPos) {
            // Row i shows the _validPos entry at currentPos - (3 - i), that is, offsets -3 through
            // +3. Example: currentPos 1 with 5 valid fields hides rows 0 and 1, and rows 2 to 6
            // show entries 0 to 4. Only row 3 gets highlight colours, so the other rows keep their
            // defaults.
            for (int i = 0; i < 7; i++) {
                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count) {
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    _arrayValues[i].Text = _selectedTreeSample.GetValue(_validPos[currentPos - (3 - i)]);
                } else {
                    _arrayValues[i].Visible = false;
                }
                if (i == 3) {
                    _arrayValues[i].BackColor = Color.CornflowerBlue;
                    _arrayValues[i].ForeColor = Color.Wheat;
                }
            }

            for (int i = 0; i < 7; i++) {
                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count) {
                    _arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayDesc[i].Visible = true;
                    _arrayDesc[i].Text = _selectedTreeSample.GetShortName(_validPos[currentPos - (3 - i)]);
                } else {
                    _arrayDesc[i].Visible = false;
                }
                if (i == 3) {
                    _arrayDesc[i].BackColor = Color.CornflowerBlue;
                    _arrayDesc[i].ForeColor = Color.Wheat;
                }
            }

            // The arrow buttons are disabled at the ends of the list. Invalidate makes the
            // PictureButton repaint with its other image.
            if (currentPos == _validPos.Count - 1) {
                btnDown.Enabled = false;
                btnDown.Invalidate();
            } else {
                btnDown.Enabled = true;
                btnDown.Invalidate();
            }
            if (currentPos == 0) {
                btnUp.Enabled = false;
                btnUp.Invalidate();
            } else {
                btnUp.Enabled = true;
                btnUp.Invalidate();
            }
            // Any open panel is closed when the field changes, so a panel never stays on a field
            // it was not opened for.
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible) {
                showPanel(false);
            }
        }

        /// <summary>
        /// keyEnter true opens a panel only if that panel type is hidden, otherwise every panel is
        /// hidden. Fields whose ValidValues contain a '|' use the pick-list panel, all
        /// others use the numeric panel.
        /// </summary>
        private void showPanel(bool keyEnter) {
            Dictionary<string, ColumnDesc> treeDesc = _project.TreeSampleDesc;
            ColumnDesc columnDesc = treeDesc[_selectedTreeSample.GetName(_validPos[_currentPos])];
            if (columnDesc.Visible) {
                if (columnDesc.ValidValues != null) {
                    // Without a '|' the split yields one element, so the field falls through to
                    // the numeric panel.
                    string[] valueDescription = columnDesc.ValidValues.Split('|');
                    if (valueDescription.Length > 1) {
                        _InputPanelNumeric.Hide();
                        if (!_InputPanelLeftRight.Visible & keyEnter)
                            _InputPanelLeftRight.BringPanelToFront(this, columnDesc, _arrayValues[3], _selectedTreeSample.GetValue(_validPos[_currentPos]));
                        else
                            _InputPanelLeftRight.Visible = false;
                    } else {
                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible & keyEnter)
                            _InputPanelNumeric.BringPanelToFront(this, columnDesc, _arrayValues[3]);
                        else
                            _InputPanelNumeric.Visible = false;
                    }
                } else {
                    _InputPanelLeftRight.Hide();
                    if (!_InputPanelNumeric.Visible & keyEnter)
                        _InputPanelNumeric.BringPanelToFront(this, columnDesc, _arrayValues[3]);
                    else
                        _InputPanelNumeric.Visible = false;
                }
            } else {
                // A hidden column gets no panel at all.
                _InputPanelLeftRight.Hide();
                _InputPanelNumeric.Hide();
            }
        }

        /// <summary>
        /// Shows the typed value in the centre row and stores it in the current column.
        /// </summary>
        private void ClickedNumericValue_Event(string numericValue) {
            _arrayValues[3].Text = numericValue;
            _selectedTreeSample.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// The panels are hidden before showPos runs, so showPos skips its showPanel call on this
        /// first draw.
        /// </summary>
        private void FormTreeSample_Load(object sender, EventArgs e) {
            initControls();
            _currentPos = 0;
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees keys before its child
        /// controls do. An invalid numeric entry blocks Up, Down, Left, Right and Return.
        /// </summary>
        private void FormTreeSample_KeyDown(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Up) {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;
                movePos(-1);
                return;
            }
            if (e.KeyCode == Keys.Down) {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                    return;
                movePos(+1);
                return;
            }
            if (e.KeyCode == Keys.Left) {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) {
                    return;
                }
                // With no panel open, Left closes the form. With the pick-list open, it falls
                // through to LeftKey below.
                if (!_InputPanelLeftRight.Visible && !_InputPanelNumeric.Visible)
                    CloseForm();
            }
            if (e.KeyCode == Keys.Right) {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) {
                   return;
                }
            }
            if (e.KeyCode == Keys.Return) 
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) {
                   return;
                }
            }

            // 13 is the Return key code. showPanel(true) opens the matching panel when it is
            // hidden, and closes it when it is shown.
            if (e.KeyValue == 13) {
                showPanel(true);
                return;
            }
            if (_InputPanelNumeric.Visible) {
                if (e.Modifiers == Keys.None) {
                    // 48–57 are the digit keys, 190 is the period key and 8 is Backspace. Only
                    // these are forwarded, and only when no modifier is held.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || e.KeyValue == 190 || e.KeyValue == 8) {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                        return;
                    }
                }
            }
            if (_InputPanelLeftRight.Visible) {
                // 37 and 39 are the Left and Right arrow key codes, which step through the pick
                // list.
                if (e.KeyValue == 37)
                    _InputPanelLeftRight.LeftKey();
                else if (e.KeyValue == 39)
                    _InputPanelLeftRight.RightKey();
            }
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e) {
            CloseForm();
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e) {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e) {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(+1);
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e) {
            showPanel(false);
        }

        /// <summary>
        /// Checks the sample against the caliper diameters and the current SCode. When errors are
        /// found, a dialog shows them, and the form closes only if ContainsErrors then reports
        /// none; otherwise editing continues.
        /// </summary>
        private void CloseForm() {
            FormControl control = new FormControl(_project);
            Cursor.Current = Cursors.Default; //Otherwise the cursor icon is not visible.
            control.CheckSampleTree(this._selectedTreeSample, this._listOfCaliperDiameters, this._currentSCode);
            if (control.NumberOferrors > 0) {
                control.ShowDialog();
                control.Dispose();
                if (!control.ContainsErrors()) {
                    Close();
                }
            }
            else {
                control.Dispose();
                Close();
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            // Creating new delegates to unsubscribe works because delegates compare equal by
            // target and method. Both panels were created in the constructor, so only
            // _InputPanelNumeric is checked for null.
            if (disposing && _InputPanelNumeric != null) {
                _InputPanelNumeric.ClickedNumericEvent -= new InputPanelNumeric.ClickedNumeric(this.ClickedNumericValue_Event);
                _InputPanelNumeric.ClickedBackEvent -= new InputPanelNumeric.ClickedBack(this.ClickedBack_Event);
                _InputPanelNumeric.ClickedDotEvent -= new InputPanelNumeric.ClickedDot(this.ClickedDot_Event);
                _InputPanelNumeric.Dispose();
                _InputPanelLeftRight.ClickedLeftEvent -= new InputpanelLeftRight.ClickedLeft(this.ClickedLeft_Event);
                _InputPanelLeftRight.ClickedRightEvent -= new InputpanelLeftRight.ClickedRight(this.ClickedRight_Event);
                _InputPanelLeftRight.Dispose();
            }
            // Only the Click handlers are detached here. The labels have this form as their
            // Parent, so they belong to its control collection.
            if (disposing && _arrayDesc != null) {
                foreach (ClickableLabel label in _arrayDesc) {
                    label.Click -= new EventHandler(this.ClickLableDesc_Click);
                }
                _arrayDesc = null;
            }
            if (disposing && _arrayValues != null) {
                foreach (ClickableLabel label in _arrayValues) {
                    label.Click -= new EventHandler(this.ClickLableValue_Click);
                }
                _arrayValues = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is designed at 240×320 and scaled by DPI. The arrow and OK buttons sit in a
        /// column at x = 199, to the right of the label rows. hwb1 sends hardware-button presses to
        /// this form.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormTreeSample));
            this.labelInfo = new Label();
            this.pictureBox1 = new PictureBox();
            this.btnOk = new PictureButton();
            this.btnDown = new PictureButton();
            this.hwb1 = new HardwareButton();
            this.btnUp = new PictureButton();
            this.btnClose = new PictureButton();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            this.labelInfo.Location = new Point(1, 4);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new Size(238, 25);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(41, 279);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(199, 41);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            // 
            // btnOk
            // 
            this.btnOk.ImageButtonDisabled = (Image)resources.GetObject("btnOk.ImageButtonDisabled");
            this.btnOk.ImageButtonEnabled = (Image)resources.GetObject("btnOk.ImageButtonEnabled");
            this.btnOk.ImageButtonPress = (Image)resources.GetObject("btnOk.ImageButtonPress");
            this.btnOk.Location = new Point(199, 139);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(41, 36);
            this.btnOk.TabIndex = 41;
            this.btnOk.MouseUp += new MouseEventHandler(this.btnOk_MouseUp);
            // 
            // btnDown
            // 
            this.btnDown.ImageButtonDisabled = (Image)resources.GetObject("btnDown.ImageButtonDisabled");
            this.btnDown.ImageButtonEnabled = (Image)resources.GetObject("btnDown.ImageButtonEnabled");
            this.btnDown.ImageButtonPress = (Image)resources.GetObject("btnDown.ImageButtonPress");
            this.btnDown.Location = new Point(199, 174);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new Size(41, 106);
            this.btnDown.TabIndex = 40;
            this.btnDown.MouseUp += new MouseEventHandler(this.btnDown_MouseUp);
            // 
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            // 
            // btnUp
            // 
            this.btnUp.ImageButtonDisabled = (Image)resources.GetObject("btnUp.ImageButtonDisabled");
            this.btnUp.ImageButtonEnabled = (Image)resources.GetObject("btnUp.ImageButtonEnabled");
            this.btnUp.ImageButtonPress = (Image)resources.GetObject("btnUp.ImageButtonPress");
            this.btnUp.Location = new Point(199, 34);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new Size(41, 106);
            this.btnUp.TabIndex = 39;
            this.btnUp.MouseUp += new MouseEventHandler(this.btnUp_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnClose.ImageButtonDisabled = (Image)resources.GetObject("btnClose.ImageButtonDisabled");
            this.btnClose.ImageButtonEnabled = (Image)resources.GetObject("btnClose.ImageButtonEnabled");
            this.btnClose.ImageButtonPress = (Image)resources.GetObject("btnClose.ImageButtonPress");
            this.btnClose.Location = new Point(0, 279);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(41, 41);
            this.btnClose.TabIndex = 38;
            this.btnClose.MouseUp += new MouseEventHandler(this.btnClose_MouseUp);
            // 
            // FormTreeSample
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 320);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new Point(0, 0);
            this.Name = "FormTreeSample";
            this.Text = "FormTreeSample";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.FormTreeSample_Load);
            this.KeyDown += new KeyEventHandler(this.FormTreeSample_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
