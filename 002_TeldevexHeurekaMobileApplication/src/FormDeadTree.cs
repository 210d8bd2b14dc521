/*
 * Edits one dead-tree record as a scrolling list of seven label rows, with the middle row as the
 * selected field. The constructor builds `_validPos`, the indices of the columns whose
 * descriptions are visible. `Load` then creates the labels and draws the window around
 * `_currentPos`. Clicks, arrow keys and the up/down buttons move the selection through `showPos`.
 * `showPanel` opens either a numeric panel or a left/right choice panel for the selected column,
 * and those panels' events write the new value back into the tree. Leaving goes through
 * `CloseForm`, which runs a check on the record and closes only when no errors remain.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;


namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public partial class FormDeadTree : Form
    {
        #region Init Variables

        private TreeDead _selectedDeadTree;
        private Project _project;
        
        /// <summary>
        /// Index into `_validPos`, not a column index; `_validPos[_currentPos]` is the column being
        /// edited.
        /// </summary>
        private int _currentPos;
        /// <summary>
        /// Seven value labels; row 3 is always the selected field, and the rows above and below
        /// show its neighbours in `_validPos`.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        private ClickableLabel[] _arrayDesc;

        private InputPanelNumeric _InputPanelNumeric;
        private InputpanelLeftRight _InputPanelLeftRight;

        /// <summary>
        /// Maps display order to column index. With columns [A visible, B hidden, C visible] it
        /// holds [0, 2], so hidden columns are skipped when scrolling.
        /// </summary>
        private List<int> _validPos;

        #endregion

        #region Constructor

        public FormDeadTree(Project project, TreeDead selectedTree)
        {
            InitializeComponent();

            _project = project;
            _selectedDeadTree = selectedTree;
        
            // Add input panel
            labelInfo.Text = "Edit dead tree: " + _selectedDeadTree.Description;
            
            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);

            // Must run before `Load`, because `showPos` and `showPanel` index into `_validPos`.
            validPos();
            
        }
        #endregion

        #region Validation pos and form

        private void validPos()
        {
            // The position counter follows the order of `GetTreeDead`, so the stored indices are
            // the same ones `GetName`, `GetValue` and `SetValue` take. A column name missing from
            // `TreeDeadDesc` makes the dictionary lookup throw `KeyNotFoundException`.
            List<ColumnValue> treeValues = _selectedDeadTree.GetTreeDead;
            Dictionary <string, ColumnDesc> treeDeadDesc = _project.TreeDeadDesc;
            int pos = 0;
            _validPos = new List<int>();
            
            foreach (ColumnValue cv in treeValues)
            {
                // Is the column visible?
                if (treeDeadDesc[cv.Name].Visible)
                {
                    _validPos.Add(pos);
                }
                pos++;
            }
        }

        #endregion

        #region Form initiate, create labels

        /// <summary>
        /// Runs from `Load`, after the constructor has created both input panels; it hooks their
        /// events and builds the label rows.
        /// </summary>
        private void initControls()
        {

            // Events from input panel
            _InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
            _InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(ClickedBack_Event);
            _InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(ClickedDot_Event);

            _InputPanelLeftRight.ClickedLeftEvent += new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent += new InputpanelLeftRight.ClickedRight(ClickedRight_Event);

            // Init labels
            int displayFactor = _project.DisplayWidth / 240;
            // `displayFactor` is integer division, so a width of 480 gives 2, 240 gives 1, and
            // anything under 240 gives 0.
            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];

            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Regular);
                _arrayDesc[i].Left = 0;
                // Rows step by 35 but are 36 high, so neighbouring rows overlap by one pixel and
                // share a single border line. For example, with factor 1, row 0 spans 34–70 and
                // row 1 spans 69–105.
                _arrayDesc[i].Top = i * 35 * displayFactor + 34 * displayFactor;
                _arrayDesc[i].Height = 36 * displayFactor;
                _arrayDesc[i].Width = 70 * displayFactor;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click += new EventHandler(ClickLableDesc_Click);
            }

            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Regular);
                // Starts at 69 while the description labels are 70 wide, so the two columns also
                // share one border pixel.
                _arrayValues[i].Left = 69 * displayFactor;
                _arrayValues[i].Top = i * 35 * displayFactor + 34 * displayFactor;
                _arrayValues[i].Height = 36 * displayFactor;
                _arrayValues[i].Width = 131 * displayFactor;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += new EventHandler(ClickLableValue_Click);
            }
        }

        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            // While the numeric panel holds an invalid entry, the selection cannot change. The
            // same guard appears on every navigation and close path.
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                return;
            
            ColumnDesc cdc = UserClickLabel(sender, e);

            // Show input keyboard
            showPanel(false);
        }

        /// <summary>
        /// `Position` on the clicked label is the column index set by `showPos`. `getPos` turns it
        /// back into an index in `_validPos`, and the list is redrawn only when that index differs
        /// from the current one.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender, EventArgs e)
        {
            ClickableLabel _selectedClickedLabel = (ClickableLabel)sender;

            Dictionary<string, ColumnDesc> treeDeadDesc = _project.TreeDeadDesc;

            ColumnDesc cd = treeDeadDesc[_selectedDeadTree.GetName(_selectedClickedLabel.Position)];

            if (_currentPos != getPos(_selectedClickedLabel.Position))
            {
                _currentPos = getPos(_selectedClickedLabel.Position);
                showPos(_currentPos);
            }

            return cd;

        }

        /// <summary>
        /// Linear search from column index to list index. With `_validPos` [0, 2, 5], column 5
        /// gives 2; a column not in the list falls back to 0.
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
        /// Any positive argument moves one row down and anything else moves one row up. Moves past
        /// either end are ignored, so `_currentPos` stays within 0 to Count−1.
        /// </summary>
        private void movePos(int posToMove)
        {
            
            if (posToMove > 0)
            {
                // Move one forward in the list
                if (_currentPos < (_validPos.Count) - 1)
                {
                    _currentPos++;
                    showPos(_currentPos);
                }
            }
            else
            {
                // Move one back in the list
                if (_currentPos > 0)
                {
                    // Add to positionmovement and update labels
                   _currentPos--;
                   showPos(_currentPos);
                }
            }
        }

        private void refreshSelctedPos()
        {

        }

        private void showPos(int currentPos)
        {

            // Update text
            for (int i = 0; i < 7; i++)
            {
                // Row i shows list entry `currentPos − (3 − i)`, so row 3 is the selection. At
                // `currentPos` 0, rows 0–2 hide and row 4 shows entry 1; with 5 entries and
                // `currentPos` 4, rows 4–6 hide.
                if (currentPos - (3 - i) >= 0 && (currentPos -(3 - i)) < _validPos.Count)
                {
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    _arrayValues[i].Text = _selectedDeadTree.GetValueDesc(_validPos[currentPos - (3 - i)]);
                }
                else
                    _arrayValues[i].Visible = false;

                if (i == 3)
                {
                    // Only row 3 is coloured, and no other row is ever recoloured, so the
                    // highlight stays fixed in the middle while the contents scroll past it.
                    _arrayValues[i].BackColor = System.Drawing.Color.CornflowerBlue;
                    _arrayValues[i].ForeColor = System.Drawing.Color.Wheat;
                }

            }

            for (int i = 0; i < 7; i++)
            {
                if (currentPos - (3 - i) >= 0 && (currentPos - (3 - i)) < _validPos.Count)
                {
                    _arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayDesc[i].Visible = true;
                    _arrayDesc[i].Text = _selectedDeadTree.GetShortName(_validPos[currentPos - (3 - i)]);
                }
                else
                    _arrayDesc[i].Visible = false;

                if (i == 3)
                {
                    _arrayDesc[i].BackColor = System.Drawing.Color.CornflowerBlue;
                    _arrayDesc[i].ForeColor = System.Drawing.Color.Wheat;
                }
            }

            // With a single visible column, `currentPos` is both 0 and Count−1, so both arrow
            // buttons end up disabled.
            if (currentPos == (_validPos.Count - 1))
            {
                btnDown.Enabled = false;
                // `Invalidate` forces a repaint so the picture button shows its enabled or
                // disabled image.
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
            
            // Check if panel are visible (if true - value has been changed)
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
            {
                showPanel(false);
            }
        }

        /// <summary>
        /// When `keyEnter` is true and the matching panel is already showing, the panel is hidden
        /// instead, so Enter toggles it. Otherwise the panel is attached to row 3. Only one of the
        /// two panels is left visible.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
                       
            // Get ColumnDesc 
            Dictionary<string, ColumnDesc> treeDeadDesc = _project.TreeDeadDesc;
            ColumnDesc cdc = treeDeadDesc[_selectedDeadTree.GetName(_validPos[_currentPos])];

            if (cdc.Visible)
            {
                // Visible - Show editable panel
                if (cdc.ValidValues != null)
                {
                    // Validvalues TRUE ==> Select from list
                    string[] values = cdc.ValidValues.Split('|');
                    if (values.Length > 1)
                    {
                        _InputPanelNumeric.Hide();

                        if (!_InputPanelLeftRight.Visible | !keyEnter)
                            _InputPanelLeftRight.BringPanelToFront(this, cdc, _arrayValues[3], _selectedDeadTree.GetValue(_validPos[_currentPos]));
                        else
                            _InputPanelLeftRight.Visible = false;

                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();

                        if (!_InputPanelNumeric.Visible | !keyEnter)
                            _InputPanelNumeric.BringPanelToFront(this, cdc, _arrayValues[3]);
                        else
                            _InputPanelNumeric.Visible = false;
                    }

                }
                else
                {
                    _InputPanelLeftRight.Hide();

                    if (!_InputPanelNumeric.Visible | !keyEnter)
                        _InputPanelNumeric.BringPanelToFront(this, cdc, _arrayValues[3]);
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

        #endregion

        #region Events

        private void ClickedNumericValue_Event(string numericValue)
        {
            // Each numeric event both shows the panel's current text in the middle row and stores
            // it at once, so the record always matches what is displayed.
            _arrayValues[3].Text = numericValue;
            _selectedDeadTree.SetValue(_validPos[_currentPos], numericValue);
            
        }

        private void ClickedBack_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedDeadTree.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedDot_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedDeadTree.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedLeft_Event(string value, string valueDescription)
        {
            // Only the stored value changes here; `valueDescription` is not used, and the middle
            // label is not updated by this handler.
            _selectedDeadTree.SetValue(_validPos[_currentPos], value);
        }

        private void ClickedRight_Event(string value, string valueDescription)
        {
            _selectedDeadTree.SetValue(_validPos[_currentPos], value);
        }

        #endregion


        #region Empty events

        private void ClickLableDesc_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region Keyboard/buttons events

        private void FormDeadTree_KeyDown(object sender, KeyEventArgs e)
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

                // Left with no panel open acts as the close button. When the left/right panel is
                // open, Left is handled further down as a choice key instead.
                if (!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible)
                    CloseForm();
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

            // 13 is the same key as `Keys.Enter`, so this runs only after the guard above has
            // passed.
            if (e.KeyValue == 13)
            {
                // Toggle mode: Enter opens the panel for the selected field, or closes it if it is
                // already open.
                showPanel( true);
            }


            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // Only unmodified digit keys 0–9 (48–57), the period key (190) and Backspace
                    // (8) are forwarded to the numeric panel.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || e.KeyValue == 190 || e.KeyValue == 8)
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }
                }
            }
            
            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are the Left and Right arrow key codes, which step through the valid
                // values.
                if (e.KeyValue == 37)
                    _InputPanelLeftRight.LeftKey();
                else if (e.KeyValue == 39)
                    _InputPanelLeftRight.RightKey();
            }

        }

        private void FormDeadTree_Load(object sender, EventArgs e)
        {
            initControls();
            // `_currentPos` is reset before the first draw, and both panels start hidden, so
            // `showPos` does not open one.
            _currentPos = 0;
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);
            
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
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                return;

            if (!_InputPanelLeftRight.Visible & !_InputPanelNumeric.Visible) CloseForm();
        }

        /// <summary>
        /// Opens the editor for the selected field without the toggle behaviour, unlike Enter.
        /// </summary>
        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            showPanel(false);
            
        }

        private void CloseForm()
        {
            FormControl _fc = new FormControl(_project);

            Cursor.Current = Cursors.Default;

            // `NumberOferrors` is read only after `CheckDeadTree` has filled it. The dialog is
            // shown only when errors exist, and the form closes afterwards only if
            // `ContainsErrors` reports none; otherwise the user stays on this form.
            _fc.CheckDeadTree(_selectedDeadTree);

            if (_fc.NumberOferrors > 0)
            {
                _fc.ShowDialog();
                _fc.Dispose();

                if (!_fc.ContainsErrors())
                    Close();
            }
            else
            {
                _fc.Dispose();
                Close();
            }
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && _InputPanelNumeric != null)
            {
                // Delegate removal matches on target and method, so these new delegate instances
                // detach the handlers added in `initControls`.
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
                // The labels were parented to this form, so disposing the form through
                // `base.Dispose` disposes them as child controls; here only their click handlers
                // are detached.
                foreach (ClickableLabel ld in _arrayDesc)
                {
                    ld.Click -= new EventHandler(ClickLableDesc_Click);
                }
                _arrayDesc = null;
            }

            if (disposing && _arrayValues != null)
            {
                foreach (ClickableLabel ld in _arrayValues)
                {
                    ld.Click -= new EventHandler(ClickLableValue_Click);
                }
                _arrayValues = null;
            }
            base.Dispose(disposing);

        }

        #endregion
    }
}
