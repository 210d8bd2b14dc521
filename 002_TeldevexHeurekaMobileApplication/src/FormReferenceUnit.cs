/*
 * Shows the visible columns of one reference unit record seven rows at a time, with the current
 * column always in the middle row, and edits that column through a numeric or a left/right choice
 * panel. The constructor stores the project, record and treatment unit and builds the list of
 * visible column indices. Load then creates the label grid and shows the first entry. Panel events
 * write each change straight into the record at the current column. The record is saved to the
 * database whenever the form closes and before the dead-tree form opens. Arrow keys, the up, down
 * and right buttons, and clicks on value labels do nothing while the numeric panel is open with an
 * invalid value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Teldevex.Heureka.Mobile.DataBaseLayer;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public partial class FormReferenceUnit : Form
    {
        /// <summary>
        /// Record being edited. Its values are read and written by zero-based column index.
        /// </summary>
        private ReferenceUnit _ru;
        private TreatmentUnit _tu;
        private Project _project;
        /// <summary>
        /// Index into _validPos, not a column index. The column being edited is
        /// _validPos[_currentPos].
        /// </summary>
        private int _currentPos;

        /// <summary>
        /// Both arrays hold seven labels, one per screen row, and row 3 is the current entry. Each
        /// label's Position holds the column index it shows, which UserClickLabel reads back.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        private ClickableLabel[] _arrayDesc;
        private InputPanelNumeric _InputPanelNumeric;
        private InputpanelLeftRight _InputPanelLeftRight;

        /// <summary>
        /// Zero-based column positions, taken as ColumnOrder minus one in initControls.
        /// </summary>
        private int posTCordNorth;
        private int posTCordEast;
        private int posGPSCordNorth;
        private int posGPSCordEast;

        /// <summary>
        /// Column indices of the record whose description is marked Visible, in record order. For
        /// example, if only columns 0, 2 and 5 are visible, this holds [0, 2, 5].
        /// </summary>
        private List<int> _validPos;

        /// <summary>
        /// validPos runs here, so _validPos exists before Load. The panels are created here, but
        /// their events are wired only in initControls.
        /// </summary>
        public FormReferenceUnit(Project project, ReferenceUnit ru, TreatmentUnit tu)
        {
            InitializeComponent();
            this._project = project;
            this._ru = ru;
            this._tu = tu;
            this.labelInfo.Text = "Plotdata Plot: " + this._ru.Description;

            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);

            validPos();
        }

        /// <summary>
        /// Maps a column index back to its slot in _validPos by linear search. With [0, 2, 5],
        /// column 5 gives 2. A column that is not listed gives 0, the first visible entry.
        /// </summary>
        private int getPos(int pos)
        {
            for (int i = 0; i < _validPos.Count; i++)
                if (pos.Equals(_validPos[i])) 
                    return i;
            return 0;
        }

        /// <summary>
        /// Wires the panel events and creates the fourteen row labels. The scale is DisplayWidth /
        /// 240 in integer division, so 240 gives 1, 480 gives 2 and 320 truncates to 1.
        /// </summary>
        private void initControls()
        {
            this._InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(this.ClickedNumericValue_Event);
            this._InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(this.ClickedBack_Event);
            this._InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(this.ClickedDot_Event);
            this._InputPanelLeftRight.ClickedLeftEvent += new InputpanelLeftRight.ClickedLeft(this.ClickedLeft_Event);
            this._InputPanelLeftRight.ClickedRightEvent += new InputpanelLeftRight.ClickedRight(this.ClickedRight_Event);

            int proskDescW = this._project.DisplayWidth / 240;
            this._arrayDesc = new ClickableLabel[7];
            this._arrayValues = new ClickableLabel[7];

            for (int i = 0; i < 7; i++)
            {
                this._arrayDesc[i] = new ClickableLabel();
                this._arrayDesc[i].Parent = this;
                this._arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                this._arrayDesc[i].Font = new Font("Tahoma", 12F, FontStyle.Regular);

                this._arrayDesc[i].Left = 0;
                // Rows step by 35 but are 36 high, so borders overlap by one pixel. At scale 1,
                // row 0 starts at 34 and row 6 ends at 280, just above the bottom buttons at 279.
                this._arrayDesc[i].Top = 35 * i * proskDescW + 34 * proskDescW;
                this._arrayDesc[i].Height = 36 * proskDescW;
                this._arrayDesc[i].Width = 70 * proskDescW;
                this._arrayDesc[i].Visible = true;
                this._arrayDesc[i].Click += new EventHandler(this.ClickLableDesc_Click);
            }

            int proskValueW = this._project.DisplayWidth / 240;

            for (int i = 0; i < 7; i++)
            {
                this._arrayValues[i] = new ClickableLabel();
                this._arrayValues[i].Parent = this;
                this._arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                this._arrayValues[i].Font = new Font("Tahoma", 12F, FontStyle.Regular);

                // Value labels start at 69, overlapping the 70-wide description column by one
                // pixel so the borders meet.
                this._arrayValues[i].Left = 69 * proskDescW;
                this._arrayValues[i].Top = 35 * i * proskValueW + 34 * proskValueW;
                this._arrayValues[i].Height = 36 * proskValueW;
                this._arrayValues[i].Width = 131 * proskValueW;
                this._arrayValues[i].Visible = true;
                this._arrayValues[i].Click += new EventHandler(this.ClickLableValue_Click);
            }

            // The description indexer throws KeyNotFoundException if any of these four names is
            // missing.
            Dictionary<string, ColumnDesc> desc = this._project.ReferenceUnitDesc;

            this.posTCordNorth = desc["TCordNorth"].ColumnOrder - 1;
            this.posTCordEast = desc["TCordEast"].ColumnOrder - 1;
            this.posGPSCordNorth = desc["GPSCordNorth"].ColumnOrder - 1;
            this.posGPSCordEast = desc["GPSCordEast"].ColumnOrder - 1;
        }

        /// <summary>
        /// The counter i advances for every column, visible or not, so the stored numbers are real
        /// column indices. A column name missing from the descriptions throws here.
        /// </summary>
        private void validPos()
        {
            List<ColumnValue> _list = this._ru.GetReferenceUnit;
            Dictionary<string, ColumnDesc> desc = this._project.ReferenceUnitDesc;

            int i = 0;
            _validPos = new List<int>();
            foreach (ColumnValue cv in _list)
            {
                if (desc[cv.Name].Visible == true)
                    _validPos.Add(i);

                i++;
            }
        }

        /// <summary>
        /// Moves to the clicked row's column and then calls showPanel(false), which always leaves
        /// both panels hidden.
        /// </summary>
        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                return;
            ColumnDesc desc = UserClickLabel(sender, e);
            this.showPanel(false);
        }

        /// <summary>
        /// Finds the description by the label's column index. showPos runs only when the slot
        /// actually changes.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender, EventArgs e)
        {
            ClickableLabel b = (ClickableLabel)sender;

            Dictionary<string, ColumnDesc> desc = this._project.ReferenceUnitDesc;

            ColumnDesc temp = desc[this._ru.GetName(b.Position)];

            if (this._currentPos != getPos(b.Position))
            {
                this._currentPos = getPos(b.Position);
                this.showPos(_currentPos);
            }

            return temp;
        }

        /// <summary>
        /// Only the sign of the argument matters, and zero counts as a move backward. The position
        /// stops at either end and does not wrap.
        /// </summary>
        private void movePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < _validPos.Count - 1)
                {
                    _currentPos++;
                    this.showPos(_currentPos);
                }
            }
            else
            {
                if (_currentPos > 0)
                {
                    _currentPos--;
                    this.showPos(_currentPos);
                }
            }

        }

        /// <summary>
        /// Row i shows slot currentPos - 3 + i. With currentPos 1, rows 0 and 1 fall before slot 0
        /// and are hidden, row 2 shows slot 0 and row 3 shows slot 1. Rows past the last slot are
        /// hidden too.
        /// </summary>
        private void showPos(int currentPos)
        {
            for (int i = 0; i < 7; i++)
            {
                //*****************************
                //** Move Valis Pos and given Pos to correct position on the current screen..
                //*****************************
                if (0 <= currentPos - (3 - i) && currentPos - (3 - i) < this._validPos.Count)
                {
                    this._arrayValues[i].Position = this._validPos[currentPos - (3 - i)];
                    this._arrayValues[i].Visible = true;
                    this._arrayValues[i].Text = _ru.GetValueDesc(this._validPos[currentPos - (3 - i)]);
                }
                else
                    this._arrayValues[i].Visible = false;

                // Row 3 is the only row ever coloured, and it always holds the current entry.
                if (i == 3)
                {
                    this._arrayValues[i].BackColor = Color.CornflowerBlue;
                    this._arrayValues[i].ForeColor = Color.Wheat;
                }
            }

            for (int i = 0; i < 7; i++)
            {
                //*****************************
                //** Move Valis Pos and given Pos to correct position on the current screen..
                //*****************************
                if (0 <= currentPos - (3 - i) && currentPos - (3 - i) < this._validPos.Count)
                {
                    this._arrayDesc[i].Position = this._validPos[currentPos - (3 - i)];
                    
                    this._arrayDesc[i].Visible = true;
                    this._arrayDesc[i].Text = this._ru.GetShortName(this._validPos[currentPos - (3 - i)]);
                }
                else
                    _arrayDesc[i].Visible = false;

                if (i == 3)
                {
                    this._arrayDesc[i].BackColor = System.Drawing.Color.CornflowerBlue;
                    this._arrayDesc[i].ForeColor = System.Drawing.Color.Wheat;
                }
            }
            

            // Down is disabled on the last slot and Up on the first. Invalidate requests a repaint
            // so the buttons redraw in their new state.
            if (currentPos == this._validPos.Count - 1)
            {
                btnDown.Enabled = false;
                this.btnDown.Invalidate();
            }
            else
            {
                btnDown.Enabled = true;
                this.btnDown.Invalidate();
            }

            if (currentPos == 0)
            {
                btnUp.Enabled = false;
                this.btnUp.Invalidate();
            }
            else
            {
                btnUp.Enabled = true;
                this.btnUp.Invalidate();
            }

            // Moving to another entry closes any open panel.
            if (this._InputPanelNumeric.Visible || this._InputPanelLeftRight.Visible)
                this.showPanel(false);
        }

        /// <summary>
        /// initControls must run before showPos, because the labels showPos fills are created
        /// there.
        /// </summary>
        private void FormReferenceUnit_Load(object sender, EventArgs e)
        {
            this.initControls();

            this._currentPos = 0;

            this._InputPanelNumeric.Visible = false;
            this._InputPanelLeftRight.Visible = false;

            this.showPos(_currentPos);
        }

        /// <summary>
        /// Stores numericValue in the record while the middle label shows its description. This
        /// lets the left/right panel display text but save a code.
        /// </summary>
        private void ClickedLeft_Event(string numericValue, string valueDescription)
        {
            this._arrayValues[3].Text = valueDescription;
            this._ru.SetValue(this._validPos[this._currentPos], numericValue);
        }
        private void ClickedRight_Event(string numericValue, string valueDescription)
        {
            this._arrayValues[3].Text = valueDescription;
            this._ru.SetValue(this._validPos[this._currentPos], numericValue);
        }

        /// <summary>
        /// The numeric, back and dot events all pass the whole edited text. The text replaces the
        /// label and the record value each time.
        /// </summary>
        private void ClickedNumericValue_Event(string numericValue)
        {
            this._arrayValues[3].Text = numericValue;
            this._ru.SetValue(this._validPos[this._currentPos], numericValue);
        }

        private void ClickedBack_Event(string numericValue)
        {
            this._arrayValues[3].Text = numericValue;
            this._ru.SetValue(this._validPos[this._currentPos], numericValue);
        }
        private void ClickedDot_Event(string numericValue)
        {
            this._arrayValues[3].Text = numericValue;
            this._ru.SetValue(this._validPos[this._currentPos], numericValue);
        }

        private void ClickLableDesc_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// KeyPreview is set, so the form sees keys before its controls. Left or Right with no
        /// panel open closes the form or opens the dead-tree form. With the left/right panel open,
        /// those keys step through its choices instead.
        /// </summary>
        private void FormReferenceUnit_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Up)
            {
                if (this._InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
                movePos(-1);
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                if (this._InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
                movePos(1);
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Left)
            {
                if (this._InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
                if (!this._InputPanelLeftRight.Visible && !this._InputPanelNumeric.Visible)
                    closeForm();
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Right)
            {
                if (this._InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
                if (!this._InputPanelLeftRight.Visible && !this._InputPanelNumeric.Visible)
                    selectTreeplanDead();
            }

            // Stops here on Enter while the numeric value is invalid, so the panel stays open.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                if (this._InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
            }

            // Key value 13 is Enter. showPanel(true) opens the right panel for the current column,
            // or closes it if it is already open.
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }


            if (this._InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // Forwards only unmodified digits 0 to 9 (48 to 57), key 190 and Backspace
                    // (8).
                    if (e.KeyValue >= 48 && e.KeyValue <= 57 || e.KeyValue == 190 || e.KeyValue == 8)
                    {
                        this._InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }
                }
            }


            if (this._InputPanelLeftRight.Visible)
            {
                if (e.KeyValue == 37)
                    this._InputPanelLeftRight.LeftKey();
                else if (e.KeyValue == 39)
                    this._InputPanelLeftRight.RightKey();
            }
        }
        
       
        /// <summary>
        /// Picks the panel from ValidValues, where more than one '|'-separated entry means a
        /// left/right list. "A|B|C" splits into three parts and gets the list panel, while a single
        /// entry or null gets the numeric panel. With keyEnter true, the chosen panel opens if
        /// closed and closes if open. With false, both end up hidden.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
            Dictionary<string, ColumnDesc> desc = this._project.ReferenceUnitDesc;
            ColumnDesc ColumnDesc = desc[this._ru.GetName(this._validPos[this._currentPos])];

            if (ColumnDesc.Visible)
            {
                if (ColumnDesc.ValidValues != null)
                {
                    string[] temp = ColumnDesc.ValidValues.Split('|');
                    if (temp.Length > 1)
                    {
                        _InputPanelNumeric.Hide();
                        // Only the list panel receives the current stored value, so it can start
                        // on that choice.
                        if(!_InputPanelLeftRight.Visible && keyEnter)
                            _InputPanelLeftRight.BringPanelToFront(this, ColumnDesc, this._arrayValues[3], this._ru.GetValue(_validPos[_currentPos]));
                        else
                            _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible && keyEnter)
                            _InputPanelNumeric.BringPanelToFront(this, ColumnDesc, this._arrayValues[3]);
                        else
                            _InputPanelNumeric.Visible = false;
                    }
                    
                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    if (!_InputPanelNumeric.Visible && keyEnter)
                        _InputPanelNumeric.BringPanelToFront(this, ColumnDesc, this._arrayValues[3]);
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
        /// On bool operands, &amp; gives the same result as &amp;&amp; here.
        /// </summary>
        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            this.movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            this.movePos(1);
        }

        /// <summary>
        /// Unlike the other buttons, close does not first check the numeric panel value.
        /// </summary>
        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            closeForm();
        }

        /// <summary>
        /// Checks the record first. When errors are found, the check dialog is shown, and the form
        /// closes only if no errors remain afterwards. Close raises Closing, which saves the
        /// record.
        /// </summary>
        private void closeForm()
        {
            FormControl fc = new FormControl(this._project);
            Cursor.Current = System.Windows.Forms.Cursors.Default;

            fc.CheckReferenceUnit(this._ru);

            if (fc.NumberOferrors > 0)
            {
                fc.ShowDialog();
                fc.Dispose();

                if(fc.ContainsErrors() == false)
                    this.Close();
            }
            else
            {
                fc.Dispose();
                this.Close();
            }
        }

        /// <summary>
        /// Saves first so the dead-tree form works from the stored record. The wait cursor covers
        /// the save and the form's construction. Afterwards showPos rebuilds the grid from the
        /// record and hides any panel.
        /// </summary>
        private void selectTreeplanDead()
        {
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            this.updateDatabase();
            FormPlantTreeDead ftd = new FormPlantTreeDead(this._project, this._ru);
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            ftd.ShowDialog();
            this.showPos(this._currentPos);
            ftd.Dispose();
        }

        /// <summary>
        /// showPanel(false) hides whichever panel is open.
        /// </summary>
        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            this.showPanel(false);
        }

        /// <summary>
        /// Saves on every close, whichever path triggered it.
        /// </summary>
        private void FormReferenceUnit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.updateDatabase();
        }

        /// <summary>
        /// Writes the whole record through DBSqlCeReferenceUnit.
        /// </summary>
        private void updateDatabase()
        {
            DBSqlCeReferenceUnit t = new DBSqlCeReferenceUnit(this._project);
            t.UpdateDatabase(this._ru);

            Dictionary<string, ColumnDesc> cd = this._project.ReferenceUnitDesc;
        }

        /// <summary>
        /// Same behaviour as the Right arrow key.
        /// </summary>
        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                return;
            if (!this._InputPanelLeftRight.Visible && !this._InputPanelNumeric.Visible)
                selectTreeplanDead();
        }

        /// <summary>
        /// Runs the completeness check against the record and its treatment unit. The check dialog
        /// appears only if the check fails, and the form stays open either way.
        /// </summary>
        private void btnControl_MouseUp(object sender, MouseEventArgs e)
        {
            Dictionary<string, ColumnDesc> desc = this._project.ReferenceUnitDesc;
            FormControl fc = new FormControl(this._project);
            Cursor.Current = System.Windows.Forms.Cursors.Default;

            if (fc.CheckReferenceUnitComplete(this._ru, this._tu) == false)
                fc.ShowDialog();
            else
                MessageBox.Show("No errors found!");
            
            fc.Dispose();
        }

        /// <summary>
        /// Removing a handler through a new delegate works because delegates compare by target and
        /// method. The label arrays are null if Load never ran, and everything is set to null after
        /// disposal so a second call skips these blocks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && !(this._InputPanelNumeric == null))
            {
                this._InputPanelNumeric.ClickedNumericEvent -= new InputPanelNumeric.ClickedNumeric(this.ClickedNumericValue_Event);
                this._InputPanelNumeric.ClickedBackEvent -= new InputPanelNumeric.ClickedBack(this.ClickedBack_Event);
                this._InputPanelNumeric.ClickedDotEvent -= new InputPanelNumeric.ClickedDot(this.ClickedDot_Event);
                this._InputPanelNumeric.Dispose();
                this._InputPanelNumeric = null;

                this._InputPanelLeftRight.ClickedLeftEvent -= new InputpanelLeftRight.ClickedLeft(this.ClickedLeft_Event);
                this._InputPanelLeftRight.ClickedRightEvent -= new InputpanelLeftRight.ClickedRight(this.ClickedRight_Event);
                this._InputPanelLeftRight.Dispose();
                this._InputPanelLeftRight = null;
            }

            if (disposing && !(this._arrayDesc == null))
            {
                foreach (ClickableLabel lable in this._arrayDesc)
                {
                    lable.Click -= new EventHandler(this.ClickLableDesc_Click);
                    lable.Dispose();
                }
                this._arrayDesc = null;
            }

            if (disposing && !(this._arrayValues == null))
            {
                foreach (ClickableLabel lable in this._arrayValues)
                {
                    lable.Click -= new EventHandler(this.ClickLableValue_Click);
                    lable.Dispose();
                }
                this._arrayValues = null;
            }

            base.Dispose(disposing);
        }
    }
}
