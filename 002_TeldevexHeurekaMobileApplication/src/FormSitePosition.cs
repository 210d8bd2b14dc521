/*
 * Edits one site position record on a small handheld screen by showing its visible columns as a
 * scrolling list of seven description and value label pairs, with the middle row as the current
 * column. The constructor builds the list of visible column indices, Load creates the labels and
 * draws the window around the first entry, and each move goes through movePos or UserClickLabel
 * into showPos, which redraws the rows and closes any open input panel. showPanel opens or closes
 * an input panel for the middle row: a left/right chooser when the column lists several allowed
 * values, else a numeric pad. Panel events write the entered or chosen value straight back into
 * the record. While the numeric pad is open with an invalid value, the move, Enter and OK paths
 * return early, though the close button still closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormSitePosition : Form
    {
        /// <summary>
        /// The record being edited; its values are read and written by column index through
        /// GetValue, SetValue, GetName and GetShortName.
        /// </summary>
        private SitePosition _selectedSitePosition;
        private Project _project;
        /// <summary>
        /// Index into _validPos, not a record column index; the column shown in the middle row is
        /// _validPos[_currentPos].
        /// </summary>
        private int _currentPos;
        /// <summary>
        /// Seven value labels, one per screen row; slot 3 is always the current row and the one the
        /// input panels are handed. Each label's Position holds the record column index it shows.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        /// <summary>
        /// Seven description labels parallel to _arrayValues, showing short column names for the
        /// same rows.
        /// </summary>
        private ClickableLabel[] _arrayDesc;
        private InputPanelNumeric _InputPanelNumeric;
        private InputpanelLeftRight _InputPanelLeftRight;
        /// <summary>
        /// Record column indices of the visible columns, in record order; scrolling moves through
        /// these entries only.
        /// </summary>
        private List<int> _validPos;
        private System.Windows.Forms.Label labelInfo;
        private PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes the form for the specified project and site position.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="selectedSitePosition">The site position to edit.</param>
        public FormSitePosition(Project project,SitePosition selectedSitePosition)
        {
            InitializeComponent();
            _project = project;
            
            _selectedSitePosition = selectedSitePosition;
            Dictionary<string, ColumnDesc> desc = _project.SitePositionDesc;
            // ColumnOrder is reduced by 1 to get the 0-based index GetValue takes, so an order of
            // 1 reads value 0.
            int valueId = desc["SitePositionId"].ColumnOrder - 1;
            string sitePositionId = _selectedSitePosition.GetValue(valueId);
            labelInfo.Text = "Edit Site Position: " + sitePositionId;
            // Both panels are built here, but their events are hooked up only in initControls,
            // which runs on Load.
            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);
            // Must run before Load, because showPos there indexes _validPos.
            validPos();
        }

        /// <summary>
        /// Calculate all valid positions.
        /// </summary>
        private void validPos()
        {

            // Each column's name is looked up in SitePositionDesc, so a name missing from that
            // dictionary throws KeyNotFoundException.
            List<ColumnValue> siteposition = _selectedSitePosition.GetSiteposition;
            Dictionary<string, ColumnDesc> desc = _project.SitePositionDesc;
            int i = 0;
            _validPos = new List<int>();
            foreach (ColumnValue column in siteposition)
            {
                if (desc[column.Name].Visible)
                {
                    _validPos.Add(i);
                }
                // i counts every column, visible or not, so stored entries are record indices.
                // Example: columns A visible, B hidden, C visible give _validPos {0, 2}, and
                // _currentPos 1 shows C.
                i++;
            }


        }

        /// <summary>
        /// Initializes the controls.
        /// </summary>
        private void initControls()
        {
            // Subscribed on Load; Dispose removes these same handlers.
            _InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
            _InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(ClickedBack_Event);
            _InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(ClickedDot_Event);
            _InputPanelLeftRight.ClickedLeftEvent += new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent += new InputpanelLeftRight.ClickedRight(ClickedRight_Event);
            // Integer division: a 480-pixel-wide display gives 2 and doubles every offset and size
            // below, while widths from 240 to 479 give 1.
            int ScreenRatio = _project.DisplayWidth / 240;
            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new System.Drawing.Font("Tahoma", 12.0f, System.Drawing.FontStyle.Regular);
                _arrayDesc[i].Left = 0;
                // Rows start 34 units down, below labelInfo, and step 35 units while being 36
                // high, so neighbouring rows overlap by one unit. With ratio 1, row 0 sits at 34
                // and row 6 at 244, ending at 280.
                _arrayDesc[i].Top = 35 * i * ScreenRatio + 34 * ScreenRatio;
                _arrayDesc[i].Height = 36 * ScreenRatio;
                _arrayDesc[i].Width = 70 * ScreenRatio;
                _arrayDesc[i].Visible = true;

                _arrayDesc[i].Click += new EventHandler(ClickLableDesc_Click);

            }

            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new System.Drawing.Font("Tahoma", 12.0f, System.Drawing.FontStyle.Regular);
                // The value column starts at 69, one unit inside the 70-wide description column,
                // and ends at 200, next to the buttons placed at x 199.
                _arrayValues[i].Left = 69 * ScreenRatio;
                _arrayValues[i].Top = 35 * i * ScreenRatio + 34 * ScreenRatio;
                _arrayValues[i].Height = 36 * ScreenRatio;
                _arrayValues[i].Width = 131 * ScreenRatio;
                _arrayValues[i].Visible = true;

                _arrayValues[i].Click += new EventHandler(ClickLableValue_Click);
            }



        }

        /// <summary>
        /// Handles the Click event of the ClickLableDesc control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ClickLableDesc_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clicks the lableValue_ click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void ClickLableValue_Click(object sender, EventArgs e)
        {
            // Ignores the click while the numeric pad holds an invalid value, so the row cannot
            // change with an unfinished entry.
            if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                return;
            // UserClickLabel first recentres on the clicked row, which closes any open panel
            // through showPos; showPanel(true) then opens the panel for that row. Clicking the row
            // already in the middle skips showPos, so the call toggles instead and an open panel
            // closes.
            UserClickLabel(sender, e);
            showPanel(true);

        }

        /// <summary>
        /// Users the click label.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        private ColumnDesc UserClickLabel(object sender, EventArgs e)
        {
            ClickableLabel cl = (ClickableLabel)sender;
            Dictionary<string, ColumnDesc> desc = _project.SitePositionDesc;
            // The label's Position is set by showPos to a record column index, so it names the
            // column that was clicked; its place in _validPos is the new current position.
            ColumnDesc columnDesc = desc[_selectedSitePosition.GetName(cl.Position)];
            // Position values come from _validPos in showPos, so IndexOf finds the clicked row's
            // entry.
            if (_currentPos != _validPos.IndexOf(cl.Position))
            {
                // Adding the difference leaves _currentPos equal to the clicked entry. Example:
                // current 2, clicked entry 5, 2 + (5 - 2) = 5.
                _currentPos += _validPos.IndexOf(cl.Position) - _currentPos;
                showPos(_currentPos);
            }

            return columnDesc;

        }

        /// <summary>
        /// Moves the pos.
        /// </summary>
        /// <param name="posToMove">The pos to move.</param>
        private void movePos(int posToMove)
        {


            // A positive argument steps down, zero or negative steps up; the move is one row, and
            // at either end nothing changes and showPos is not called.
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
        /// Shows the pos.
        /// </summary>
        /// <param name="currentPos">The current pos.</param>
        private void showPos(int currentPos)
        {
            for (int i = 0; i < 7; i++)
            {

                // Slot i shows entry currentPos - 3 + i, so slot 3 is the current entry and slots
                // falling outside 0 to Count-1 are hidden. Example: currentPos 0 hides slots 0 to
                // 2 and fills slots 3 to 6 with entries 0 to 3; with 5 entries and currentPos 4,
                // slots 4 to 6 are hidden.
                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
                {
                    // Position records the column index so a click on this label can find its row
                    // again.
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    _arrayValues[i].Text = _selectedSitePosition.GetValue(_validPos[currentPos - (3 - i)]);
                }
                else
                {
                    _arrayValues[i].Visible = false;
                }
                // Colours are set only on slot 3 and never reset, so the highlight stays on the
                // middle row while its content changes.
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
                    _arrayDesc[i].Text = _selectedSitePosition.GetShortName(_validPos[currentPos - (3 - i)]);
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

            // Disables Down on the last entry and Up on the first, matching the limits in movePos;
            // Invalidate repaints each button after its Enabled state is set.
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
            // With keyEnter false, showPanel hides whichever panel is open, so any move away from
            // a row closes its editor.
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
            {
                showPanel(false);
            }

        }

        /// <summary>
        /// Shows the panel.
        /// </summary>
        private void showPanel(bool keyEnter)
        {
            Dictionary<string, ColumnDesc> desc = _project.SitePositionDesc;

            ColumnDesc columnDesc = desc[_selectedSitePosition.GetName(_validPos[_currentPos])];
            if (columnDesc.Visible)
            {
                if (columnDesc.ValidValues != null)
                {
                    // Allowed values are separated by '|'; "A|B" splits into two and gets the
                    // left/right chooser, which is passed the current value, while a single entry
                    // such as "A", or a null ValidValues, gets the numeric pad.
                    string[] validValues = columnDesc.ValidValues.Split('|');
                    if (validValues.Length > 1)
                    {
                        // Hiding the other panel first keeps at most one panel shown.
                        _InputPanelNumeric.Hide();
                        // The non-short-circuit & evaluates both operands. The result is true only
                        // when the panel is hidden and the call came from a key or click.
                        if (!_InputPanelLeftRight.Visible & keyEnter)
                            _InputPanelLeftRight.BringPanelToFront(this, columnDesc, _arrayValues[3], _selectedSitePosition.GetValue(_validPos[_currentPos]));
                        else
                            _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();
                        // Same toggle as for the chooser: the pad opens only when it is hidden and
                        // keyEnter is true; otherwise it is hidden.
                        if (!_InputPanelNumeric.Visible & keyEnter)
                            _InputPanelNumeric.BringPanelToFront(this, columnDesc, _arrayValues[3]);
                        else
                            _InputPanelNumeric.Visible = false;
                    }
                   
                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    if (!_InputPanelNumeric.Visible & keyEnter)
                        _InputPanelNumeric.BringPanelToFront(this, columnDesc, _arrayValues[3]);
                    else
                        _InputPanelNumeric.Visible = false;
                }

            }
            else
            {

                // For a column whose description is not visible, both panels are hidden.
                _InputPanelLeftRight.Hide();
                _InputPanelNumeric.Hide();
            }

        }

        /// <summary>
        /// Clickeds the value_ event.
        /// </summary>
        /// <param name="numericValue">The numeric value.</param>
        private void ClickedNumericValue_Event(string numericValue)
        {
            // The received string replaces both the middle label's text and the stored value on
            // every press.
            _arrayValues[3].Text = numericValue;
            _selectedSitePosition.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Clickeds the back_ event.
        /// </summary>
        /// <param name="numericValue">The numeric value.</param>
        private void ClickedBack_Event(string numericValue)
        {
            // As for digits, the string received after a backspace replaces the label text and the
            // stored value.
            _arrayValues[3].Text = numericValue;
            _selectedSitePosition.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Clickeds the dot_ event.
        /// </summary>
        /// <param name="numericValue">The numeric value.</param>
        private void ClickedDot_Event(string numericValue)
        {
            // The string received after the dot replaces the label text and the stored value in
            // the same way.
            _arrayValues[3].Text = numericValue;
            _selectedSitePosition.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Clickeds the left_ event.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="valueDescription">The value description.</param>
        private void ClickedLeft_Event(string value, string valueDescription)
        {
            // Stores the chosen value in the record; the middle label's text is not changed here.
            _selectedSitePosition.SetValue(_validPos[_currentPos], value);
        }

        /// <summary>
        /// Clickeds the right_ event.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="valueDescription">The value description.</param>
        private void ClickedRight_Event(string value, string valueDescription)
        {
            // Same as the left step: only the record's value is set here.
            _selectedSitePosition.SetValue(_validPos[_currentPos], value);
        }

        /// <summary>
        /// Handles the KeyDown event of the FormSitePosition control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs"/> instance containing the event data.</param>
        private void FormSitePosition_KeyDown(object sender, KeyEventArgs e)
        {
            // Up, Down, Left, Right and Enter each return early while the numeric pad shows an
            // invalid value, before any later step in this handler runs.
            if (e.KeyCode == Keys.Up)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
                movePos(-1);
            }
            if (e.KeyCode == Keys.Down)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
                movePos(1);
            }

            if (e.KeyCode == Keys.Left)
            {

                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
                // Left closes the form only when no panel is open; with the chooser open it falls
                // through to LeftKey below.
                if (!_InputPanelLeftRight.Visible && !_InputPanelNumeric.Visible)
                    Close();

            }

            if (e.KeyCode == Keys.Right)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;


            }
            if (e.KeyCode == Keys.Enter)
            {
                if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                    return;
            }

            // 13 is the key value of Enter, so this runs only if the Enter guard above did not
            // return; Enter toggles the middle row's panel.
            if (e.KeyValue == 13)
            {
                showPanel(true);
            }
            // Checked after the Enter step, so a pad opened by this same Enter is already visible
            // here, but 13 is not among the values forwarded to it.
            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // 48 to 57 are the digit keys, 190 the period key and 8 Backspace; only
                    // presses without modifier keys reach the pad.
                    if (e.KeyValue >= 48 && e.KeyValue <= 57 || e.KeyValue == 190 || e.KeyValue==8)
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);
                    }
                }
            }
            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are the Left and Right arrow key values; they reach the chooser only
                // while it is visible.
                if (e.KeyValue == 37)
                    _InputPanelLeftRight.LeftKey();
                else if (e.KeyValue == 39)
                    _InputPanelLeftRight.RightKey();

            }


        }

        /// <summary>
        /// Moves up one row, as the Up key.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                return;
            movePos(-1);
        }

        /// <summary>
        /// Moves down one row, as the Down key.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                return;
            movePos(1);
        }

        /// <summary>
        /// Opens or closes the panel of the current row, as the Enter key.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue)
                return;
            showPanel(true);
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            // Closes without the invalid-value guard that the other buttons use.
            Close();
        }

        /// <summary>
        /// Handles the Load event of the FormSitePosition control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void FormSitePosition_Load(object sender, EventArgs e)
        {
            // Labels are created here rather than in the constructor; showPos below needs both
            // them and _validPos.
            initControls();
            _currentPos = 0;
            // Both panels start hidden, so the first Enter or OK opens one instead of closing it.
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="T:System.Windows.Forms.Form"/> is reclaimed by garbage collection.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            // Only the numeric panel is null-checked, and the constructor creates both panels
            // together; nulling them makes a repeated Dispose skip this block.
            if (disposing && _InputPanelNumeric != null)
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
            // The label arrays stay null until Load, so a form disposed before loading skips this
            // cleanup.
            if (disposing && _arrayDesc != null)
            {
                foreach (ClickableLabel lable in _arrayDesc)
                {
                    lable.Click -= new EventHandler(ClickLableDesc_Click);
                    lable.Dispose();
                }
                _arrayDesc = null;
            }
            if (disposing && _arrayValues != null)
            {
                foreach (ClickableLabel lable in _arrayValues)
                {
                    lable.Click -= new EventHandler(ClickLableValue_Click);
                    lable.Dispose();
                }
                _arrayValues = null;
            }

            // Runs after the panels and labels are released, so the base form disposes its own
            // controls last.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSitePosition));
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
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
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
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
            // FormSitePosition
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
            this.MinimizeBox = false;
            this.Name = "FormSitePosition";
            this.Text = "FormSitePosition";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormSitePosition_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSitePosition_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
