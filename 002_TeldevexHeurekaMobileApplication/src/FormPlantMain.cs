/*
 * Lets the user step through and edit the visible column values of one main plant record in a
 * seven-row list whose middle row is the selected column. The constructor builds `_validPos`, the
 * column indices whose descriptions are visible, and `_currentPos` is an index into that list, not
 * a column index. The row labels and panel event hookups are created only in the Load handler, so
 * `showPos` and `RefereshData` must not run before the form has loaded. Edits go straight into the
 * `PlantMain` through the numeric or left/right input panel that `showPanel` picks for the current
 * column. Closing the form and requesting a new record both first run the record through
 * `FormControl`'s check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using CustomControls = Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables; 




namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public partial class FormPlantMain : Form
    {
        /// <summary>
        /// Record being edited; every value change is written into it at once, and `RefereshData`
        /// swaps in another record.
        /// </summary>
        private PlantMain _selectedMainPlant;
        private Project _project;
        /// <summary>
        /// Index into `_validPos`, ranging from 0 to `_validPos.Count - 1`; the column index is
        /// `_validPos[_currentPos]`.
        /// </summary>
        private int _currentPos;

        /// <summary>
        /// Seven value labels, one per visible row; index 3 is always the selected row, and the
        /// input panels are anchored to it.
        /// </summary>
        private CustomControls.ClickableLabel[] _arrayValues;
        private CustomControls.ClickableLabel[] _arrayDesc;

        private CustomControls.InputPanelNumeric _InputPanelNumeric;
        private CustomControls.InputpanelLeftRight _InputPanelLeftRight;

        /// <summary>
        /// Column indices of visible columns, in column order, rebuilt by `validPos` whenever the
        /// record changes.
        /// </summary>
        private List<int> _validPos;
        
        public delegate void CreateNewMainPlant();
        /// <summary>
        /// Invoked by `AddNewMainPlant` without a null check, so it must be assigned before the
        /// Right key or right button is used.
        /// </summary>
        public CreateNewMainPlant CreateNewMainPlantCallback;

        public FormPlantMain(Project project, PlantMain selectedMainPlant, string ruDescription)
        {
            InitializeComponent();
            _selectedMainPlant = selectedMainPlant;
            _project = project;

            Dictionary<string, ColumnDesc> columnsDesc = _project.PlantMainDesc;

            // `ColumnOrder` is 1-based, so subtracting 1 gives the index for `GetValue`; the
            // description dictionary must contain "PlantId" or the indexer throws.
            int colOrderIdx = columnsDesc["PlantId"].ColumnOrder - 1;
            string plantId = _selectedMainPlant.GetValue(colOrderIdx);


            labelInfo.Text = "Edit Main Stem: " + plantId;
            

            // The panels are created here but their events are wired in `initControls` on Load,
            // and `showPos` reads their `Visible` state, so they must exist before the first
            // `showPos`.
            _InputPanelNumeric = new CustomControls.InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new CustomControls.InputpanelLeftRight(_project, this);

            validPos();
        }


        /// <summary>
        /// `i` counts every column, hidden ones included, so stored entries are real column
        /// indices; for example, visibility flags [true, false, true, true] give `_validPos` = {0,
        /// 2, 3}.
        /// </summary>
        private void validPos()
        {
            List<ColumnValue> columnValues = _selectedMainPlant.GetPlantMain;
            Dictionary<string, ColumnDesc> columnDesc = _project.PlantMainDesc;

            int i = 0;

            _validPos = new List<int>();
           
            foreach (ColumnValue columnValue in columnValues)
            {
                // Each value's `Name` must be a key in `PlantMainDesc`, otherwise the dictionary
                // indexer throws.
                if (columnDesc[columnValue.Name].Visible == true)
                {
                    _validPos.Add(i);                    
                }
                
                i = i + 1;

            }
            

        }

         /// <summary>
         /// Reuses the open form for another record: it resets the title, rebuilds `_validPos` and
         /// selects a starting row; it relies on the labels built on Load.
         /// </summary>
         public void RefereshData(PlantMain selectedMainPlant)
        {


            _selectedMainPlant = selectedMainPlant;
            Dictionary<string, ColumnDesc> columnsDesc = _project.PlantMainDesc;

            int colOrderIdx = columnsDesc["PlantId"].ColumnOrder - 1;
            string plantId = _selectedMainPlant.GetValue(colOrderIdx);


            labelInfo.Text = "Edit Mainplant: " + plantId;

            validPos();
                
            _currentPos = 0;

            // When `FirstEditablePos` returns a positive value, the selection starts one past it;
            // otherwise it starts at index 1 of `_validPos`.
            int pos = selectedMainPlant.FirstEditablePos();
            if (pos > 0)
            {
                _currentPos = pos+1;
            }
            else _currentPos = 1;
              

            


            showPos(_currentPos);

            if (pos > 0)
            {
                // A visible numeric panel holding an invalid value blocks the jump to the editable
                // row, leaving the selection shown above.
                if (_InputPanelNumeric.Visible && (!_InputPanelNumeric.ValidValue)) return;

                // Passes the row label at index `_currentPos` as if it had been clicked, so
                // `UserClickLabel` reselects by that label's column, then `showPanel(false)` opens
                // the editor for it.
                ColumnDesc columnDesc = UserClickLabel(_arrayValues[_currentPos], null);
                showPanel(false);

            }

           
           

        }

        private void initControls()
        {
            _InputPanelNumeric.ClickedNumericEvent += new CustomControls.InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
            _InputPanelNumeric.ClickedBackEvent += new CustomControls.InputPanelNumeric.ClickedBack(ClickedBack_Event);
            _InputPanelNumeric.ClickedDotEvent += new CustomControls.InputPanelNumeric.ClickedDot(ClickedDot_Event);

            _InputPanelLeftRight.ClickedLeftEvent += new CustomControls.InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent += new CustomControls.InputpanelLeftRight.ClickedRight(ClickedRight_Event);

            // Integer division, so a display width of 240 or 320 gives 1 and 480 gives 2; all
            // label geometry is scaled by this factor.
            int factor = _project.DisplayWidth / 240;

            _arrayDesc = new CustomControls.ClickableLabel[7];
            _arrayValues = new CustomControls.ClickableLabel[7];

            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new CustomControls.ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new Font("Tahoma", 12F, FontStyle.Regular);
                _arrayDesc[i].Left = 0;
                // Rows are 35 units apart but 36 high, so adjacent borders overlap by one unit; at
                // factor 1, row 0 starts at 34 and row 6 ends at 280, between the Up button's top
                // and the bottom button bar.
                _arrayDesc[i].Top = (35 * i * factor) + (34 * factor);
                _arrayDesc[i].Height = 36 * factor;
                _arrayDesc[i].Width = 70 * factor;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click += new EventHandler(ClickLableDesc_Click);
            }
            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new CustomControls.ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new Font("Tahoma", 12F, FontStyle.Regular);
                // Starts at 69 while the description labels are 70 wide, so the two columns share
                // one border line.
                _arrayValues[i].Left = 69 * factor;
                _arrayValues[i].Top = (35 * i * factor) + (34 * factor);
                _arrayValues[i].Height = 36 * factor;
                _arrayValues[i].Width = 131 * factor;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += new EventHandler(ClickLableValue_Click);
            }



        }



        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            // While a numeric entry is invalid, clicks on other rows are ignored, so the user
            // cannot leave the row.
            if (_InputPanelNumeric.Visible && (!_InputPanelNumeric.ValidValue)) return;

            ColumnDesc columnDesc = UserClickLabel(sender, e);
            showPanel(false);

        }

        /// <summary>
        /// Maps the clicked label's column index back to its `_validPos` index and redraws only
        /// when the selection changes; the returned description is not used by either caller.
        /// </summary>
        private ColumnDesc UserClickLabel(Object sender, EventArgs e)
        {
            CustomControls.ClickableLabel label = (CustomControls.ClickableLabel)sender;
            Dictionary<string, ColumnDesc> columnsDesc = _project.PlantMainDesc;
            ColumnDesc columnDesc = columnsDesc[_selectedMainPlant.GetName(label.Position)];

            if (_currentPos != getPos(label.Position))
            {
                _currentPos = getPos(label.Position);
                showPos(_currentPos);
            }            

            return columnDesc;
        }

        /// <summary>
        /// Linear search of `_validPos`; for example, with {0, 2, 5}, `getPos(5)` returns 2 and a
        /// missing column such as 3 returns 0, selecting the first row.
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
        /// Only the sign of the argument matters; the selection moves one step and stops at either
        /// end of `_validPos` without wrapping.
        /// </summary>
        private void movePos(int posToMove)
        {

            if (posToMove > 0)
            {
                if (_currentPos < _validPos.Count - 1)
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

        private void refreshSelctedPos()
        {
            
        }
        /// <summary>
        /// Row i shows `_validPos` index `currentPos - (3 - i)`, keeping the selection in row 3;
        /// for example, with `currentPos` 1 and five visible columns, rows 0 and 1 map to -2 and -1
        /// and are hidden, while rows 2 to 6 show indices 0 to 4.
        /// </summary>
        private void showPos(int currentPos)
        {
            for (int i = 0; i < 7; i++)
            {
                if (currentPos - (3 - i) >= 0 && (currentPos - (3 - i)) < _validPos.Count)
                {
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    _arrayValues[i].Text = _selectedMainPlant.GetValueDesc(_validPos[currentPos - (3 - i)]);

                }
                else
                {
                    _arrayValues[i].Visible = false;

                }

                // Only row 3 is recoloured, and these colours are never reset, so the highlight
                // stays on the middle row whatever it shows.
                if (i == 3)
                {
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
                    _arrayDesc[i].Text = _selectedMainPlant.GetShortName(_validPos[currentPos - (3 - i)]);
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



            // The Down and Up buttons are disabled at the last and first visible column, matching
            // the stops in `movePos`.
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

            // If an editor is open, `showPanel(false)` rebinds it to the newly selected column
            // rather than closing it.
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
            {
                showPanel(false);
            }

            
            
        }

        /// <summary>
        /// Chooses the editor from the column's `ValidValues`: two or more '|'-separated entries
        /// use the left/right panel, and a single entry or null uses the numeric panel; with
        /// `keyEnter` true, an already visible chosen panel is hidden instead, so Enter toggles it.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
            Dictionary<string, ColumnDesc> columnsDesc = _project.PlantMainDesc;
            // Throws if `_validPos` is empty, since `_currentPos` then indexes nothing.
            ColumnDesc columnDesc = columnsDesc[_selectedMainPlant.GetName(_validPos[_currentPos])];
            string[] validValueDesc;




            if (columnDesc.Visible)
            {
                if ((columnDesc.ValidValues != null))
                {


                    validValueDesc = columnDesc.ValidValues.Split('|');
                    if (validValueDesc.Length > 1)
                    {
                        _InputPanelNumeric.Hide();
                        // The single `|` evaluates both operands, but the result matches `||` for
                        // these bools.
                        if (!_InputPanelLeftRight.Visible | !keyEnter) _InputPanelLeftRight.BringPanelToFront(this, columnDesc, _arrayValues[3], _selectedMainPlant.GetValue(_validPos[_currentPos]));
                        else _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {

                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible || !keyEnter) _InputPanelNumeric.BringPanelToFront(this, columnDesc, _arrayValues[3]);
                        else _InputPanelNumeric.Visible = false;
                    }
                }
                else
                {

                    _InputPanelLeftRight.Visible = false;
                    if (!_InputPanelNumeric.Visible || !keyEnter) _InputPanelNumeric.BringPanelToFront(this, columnDesc, _arrayValues[3]);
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
        /// The numeric panel reports the whole current text on each digit, backspace or dot, so the
        /// label and the record are overwritten with it every time.
        /// </summary>
        private void ClickedNumericValue_Event(string numericValue)
        {

            _arrayValues[3].Text = numericValue;
            _selectedMainPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedBack_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedMainPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedDot_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedMainPlant.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Only stores the chosen value; unlike the numeric handlers, this does not write the row 3
        /// label text.
        /// </summary>
        private void ClickedLeft_Event(string value, string valueDescription)
        {
            _selectedMainPlant.SetValue(_validPos[_currentPos], value);   
        }

        private void ClickedRight_Event(string value, string valueDescription)
        {
            _selectedMainPlant.SetValue(_validPos[_currentPos], value);   
        }


        private void ClickLableDesc_Click(object sender, EventArgs e)
        {


        }


        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            // The non-short-circuit `&` gives the same result as `&&` here; an open numeric panel
            // with an invalid value keeps the selection in place.
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(1);
        }

        /// <summary>
        /// Labels and event hookups are created here, so they are built once per form instance, and
        /// the first render starts at the first visible column with both panels hidden.
        /// </summary>
        private void FormPlantMain_Load(object sender, EventArgs e)
        {
            initControls();
            _currentPos = 0;
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
             
            showPos(_currentPos);
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// Hardware and keyboard keys are handled in turn, not as alternatives, so one key can
        /// trigger several blocks; every navigation block first refuses to act while the numeric
        /// entry is invalid.
        /// </summary>
        private void FormPlantMain_KeyDown(object sender, KeyEventArgs e)
        {
            bool rightKeyPushed = false;
            if (e.KeyCode == Keys.Up)
            {
                if (_InputPanelNumeric.Visible && (!_InputPanelNumeric.ValidValue)) return;
                movePos(-1);
            }
            if (e.KeyCode == Keys.Down)
            {
                if (_InputPanelNumeric.Visible && (!_InputPanelNumeric.ValidValue)) return;
                movePos(1);
            }
            if (e.KeyCode == Keys.Left)
            {
                if (_InputPanelNumeric.Visible && (!_InputPanelNumeric.ValidValue)) return;

                // Left closes the form only when no editor is open; with the left/right panel
                // open, the same key is forwarded to it further down.
                if (!_InputPanelLeftRight.Visible && !_InputPanelNumeric.Visible)
                    CloseForm();
            }

            if (e.KeyCode == Keys.Right)
            {
                if (_InputPanelNumeric.Visible && (!_InputPanelNumeric.ValidValue)) return;

                if (!_InputPanelNumeric.Visible && !_InputPanelLeftRight.Visible)
                {
                    // Marks the key as used so that, if `AddNewMainPlant` leaves the left/right
                    // panel visible, this same press is not also passed on as `RightKey`.
                    rightKeyPushed = true;
                    AddNewMainPlant();
                }
            }

            if (e.KeyCode == Keys.Enter)
            {
                if (_InputPanelNumeric.Visible && (!_InputPanelNumeric.ValidValue)) return;
            }

            // Key value 13 is Enter; after the validity guard above, it toggles the editor for the
            // current column.
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }


            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // With no modifiers, only digit keys 48 to 57, the period key (190) and
                    // Backspace (8) reach the numeric panel.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || (e.KeyValue == 190) || e.KeyValue == 8)
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }

                }
            }


            if (_InputPanelLeftRight.Visible && (!rightKeyPushed))  
            {
                // Key values 37 and 39 are the Left and Right arrows, stepping through the
                // column's valid values.
                if (e.KeyValue == 37)
                    _InputPanelLeftRight.LeftKey();
                else
                if (e.KeyValue == 39)
                    _InputPanelLeftRight.RightKey();
            }

            
          
        }

        /// <summary>
        /// The current record must pass `FormControl`'s check before a new one is requested; when
        /// errors are found, the dialog is shown and the callback is skipped.
        /// </summary>
        private void AddNewMainPlant()
        {
            FormControl formControl = new FormControl(_project);
            // Resets the wait cursor before the check dialog can appear.
            Cursor.Current = Cursors.Default;

            formControl.CheckPlantMain(_selectedMainPlant);
            if (formControl.NumberOferrors > 0)
            {
                formControl.ShowDialog();
                formControl.Dispose();
            }
            else
            {
                formControl.Dispose();
                CreateNewMainPlantCallback();
            }

        }

        
        /// <summary>
        /// Opens the editor for the selected row, or rebinds an already open one to it.
        /// </summary>
        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            showPanel(false);
        }


        /// <summary>
        /// Closes without a dialog when the check finds no errors; otherwise it shows the dialog
        /// and closes only if `ContainsErrors` then reports none.
        /// </summary>
        private void CloseForm()
        {
            
            FormControl formControl = new FormControl(_project);
           
            Cursor.Current = Cursors.Default;
            

            formControl.CheckPlantMain(_selectedMainPlant);
            if (formControl.NumberOferrors > 0)
            {
                formControl.ShowDialog();
                formControl.Dispose();

                // Error in check      
                if (!formControl.ContainsErrors()) Close();
            }
            else
            {
                formControl.Dispose(); 
                Close();
            }


            
        }

        /// <summary>
        /// Unlike the Right key, this button does not check whether an input panel is open or holds
        /// an invalid value.
        /// </summary>
        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            AddNewMainPlant();
        }


    } 
}
