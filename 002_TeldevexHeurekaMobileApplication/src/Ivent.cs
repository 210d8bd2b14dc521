/*
 * Shows a scrolling, multi-column list of ColumnValue items on a fixed grid of clickable labels,
 * keeps the selected item on the fourth row, and lets the user edit it through numeric, left/right
 * or ordered-list input panels. FormBase builds the label grid in Load from the column count, keys
 * and start pixels a subclass sets in its own constructor. Every key press, button tap or label
 * click then updates _selectedPos and calls showPos to redraw all rows. Edits from the input
 * panels are written straight into the selected ColumnValue, and only the selected row is redrawn.
 * InputPanelOrderedList reuses FormBase as a one-column modal dialog that reorders the caller's
 * list object in place; showOrderedListPanel reads that list back after ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Utils;
using System.Text;


namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    /// <summary>
    /// A base form for several other forms. This form is not meant to be instansiated but instead used in the inheritance chain of several other forms. 
    /// 
    /// This forms makes the assumption that two columns will be of fixed width: the OK button and the input panel shared column.
    /// 
    /// Forms that inherit from this form must provide the number of columns and the column key names. The key names are the same as those used in the <c>ColumnValue</c> and <c>ColumnDesc</c>. Both columns and keys are represented in zero indexed arrays going from left to right.
    /// </summary>
    public class FormBase : Form
    {
        private System.ComponentModel.IContainer components;
        private Label labelInfo;
        private HardwareButton hwb1;
        protected PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        protected PictureButton btnClose;
        private Panel bottomControlPanel;

        bool _inputPanelsDisabled;
        int _labelHeight;
        List<int> _visibleIndices; // contains valid item indices that are visible
        ColumnValue[] _items; // contains all items
        int _selectedPos; // position among the visible items
        /// <summary>
        /// Indexed as _rows[row][col]; row 3 always shows the selected item and the other rows show
        /// its neighbours above and below.
        /// </summary>
        ClickableLabel[][] _rows = null;
        InputPanelNumeric _InputPanelNumeric;
        InputPanelLeftRight _InputPanelLeftRight;
        string[] _columnKeys;
        int _numberOfColumns;
        /// <summary>
        /// Left pixel of each column; a column ends where the next one starts, and the last one
        /// ends at the left edge of btnOk.
        /// </summary>
        int[] _columnStartPixel;

        /// <summary>
        /// Unhooks the panel and label handlers before disposing them so none keeps a delegate to
        /// this form. Both panels are created together in the constructor, so one null check covers
        /// both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && _InputPanelNumeric != null)
            {
                _InputPanelNumeric.ClickedNumericEvent -= new InputPanelNumeric.ClickedNumeric(InputPanelNumeric_Event);
                _InputPanelNumeric.ClickedBackEvent -= new InputPanelNumeric.ClickedBack(InputPanelNumeric_Event);
                _InputPanelNumeric.ClickedDotEvent -= new InputPanelNumeric.ClickedDot(InputPanelNumeric_Event);
                _InputPanelNumeric.Dispose();
                _InputPanelNumeric = null;

                _InputPanelLeftRight.SelectionChangedEvent -= new InputPanelLeftRight.SelectionChanged(SelectionChanged_Event);
                _InputPanelLeftRight.Dispose();
                _InputPanelLeftRight = null;
            }
            if (disposing && _rows != null)
            {
                foreach (ClickableLabel[] row in _rows)
                {
                    foreach (ClickableLabel label in row)
                    {
                        label.Click -= new EventHandler(ClickLabelValue_Click);
                        label.Dispose();
                    }
                }

                _rows = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBase));
            this.labelInfo = new System.Windows.Forms.Label();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.bottomControlPanel = new System.Windows.Forms.Panel();
            this.bottomControlPanel.SuspendLayout();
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
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 32;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // bottomControlPanel
            // 
            this.bottomControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bottomControlPanel.BackColor = System.Drawing.Color.Gainsboro;
            this.bottomControlPanel.Controls.Add(this.btnClose);
            this.bottomControlPanel.Location = new System.Drawing.Point(0, 279);
            this.bottomControlPanel.Name = "bottomControlPanel";
            this.bottomControlPanel.Size = new System.Drawing.Size(240, 41);
            // 
            // FormBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.bottomControlPanel);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "FormBase";
            this.Text = "FormBase";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormBase_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormBase_KeyDown);
            this.bottomControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Setting the array recomputes _visibleIndices from each item's Description.Visible, so
        /// any reorder or visibility change needs the whole array set again. Example: items flagged
        /// true, false, true give visible indices 0 and 2. A null array leaves the previous indices
        /// in place.
        /// </summary>
        protected ColumnValue[] Items { 
            get{
                return this._items;
            }

            set
            {
                this._items = value;
                if (this._items != null)
                {
                    this._visibleIndices = new List<int>();
                    // Create array with only visible indices
                    for (int i = 0; i < this._items.Length; i++)
                    {
                        if (this._items[i].Description.Visible)
                        {
                            _visibleIndices.Add(i);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Must be set before ColumnKeys and ColumnStartPixel, whose setters compare their array
        /// length with this value, which is 0 until set.
        /// </summary>
        protected int NumberOfColumns
        {
            set
            {
                _numberOfColumns = value;
            }
        }

        /// <summary>
        /// Lets subclasses size extra bottom-panel buttons to match the close button.
        /// </summary>
        protected Size BottomControlPanelButtonSize
        {
            get
            {
                return btnClose.Size;
            }
        }


        /// <summary>
        /// Provide the column keys to define the values from <c>ColumnValue</c> and <c>ColumnDesc</c> that are used to fill each column on each row.
        /// </summary>
        protected string[] ColumnKeys
        {
            set
            {
                if (this._numberOfColumns != value.Length)
                {
                    throw new ArgumentOutOfRangeException("value", "ColumnKeys cannot differ from number of columns");
                }
                this._columnKeys = value;
            }
        }

        protected int[] ColumnStartPixel
        {
            set
            {
                if (this._numberOfColumns != value.Length)
                {
                    throw new ArgumentOutOfRangeException("value", "ColumnSeparation cannot differ from number of columns");
                }
                this._columnStartPixel = value;
            }
        }

        /// <summary>
        /// Wether to use input panels or not
        /// </summary>
        protected bool inputPanelsDisabled
        {
            get
            {
                return _inputPanelsDisabled;
            }
            set
            {
                _inputPanelsDisabled = value;
            }
        }

        /// <summary>
        /// Constructor f FormBase
        /// </summary>
        public FormBase()
        {
            InitializeComponent(); // the designer inserted function
            // The panels are created here, but their events are hooked only in initControls during
            // Load.
            _InputPanelNumeric = new InputPanelNumeric(null, this);
            _InputPanelLeftRight = new InputPanelLeftRight(null, this);
        }

        // Set the title label text
        protected void SetTitle(string title)
        {
            labelInfo.Text = title;
        }




        protected int selectedPos
        {
            get
            {
                return _selectedPos;
            }
            set
            {
                _selectedPos = value;
            }
        }

        /// <summary>
        /// Docks the control inside the gray bottom bar next to btnClose.
        /// </summary>
        protected void addControlToBottomControlPanel(UserControl control, DockStyle dockStyle)
        {
            control.Dock = dockStyle;
            bottomControlPanel.Controls.Add(control);
        }

        /// <summary>
        /// Initalize the _InputPanelNumeric and create the labels needed for each position. Resize the size of the labels in relation to the given bouds.
        /// </summary>
        private void initControls()
        {
            this.SuspendLayout();
            _InputPanelNumeric.ClickedNumericEvent += new InputPanelNumeric.ClickedNumeric(InputPanelNumeric_Event);
            _InputPanelNumeric.ClickedBackEvent += new InputPanelNumeric.ClickedBack(InputPanelNumeric_Event);
            _InputPanelNumeric.ClickedDotEvent += new InputPanelNumeric.ClickedDot(InputPanelNumeric_Event);

            _InputPanelLeftRight.SelectionChangedEvent += new InputPanelLeftRight.SelectionChanged(SelectionChanged_Event);

            // Row height is taken from btnOk, so the OK button lines up with exactly one row.
            _labelHeight = btnOk.Bounds.Height;
            // Integer division drops any remainder. Example with a 320-pixel form: (320 - 25 - 41)
            // / 36 = 7 rows.
            int numberOfRows = (this.Bounds.Height - labelInfo.Bounds.Height - bottomControlPanel.Bounds.Height) / _labelHeight;
            int end;
            _rows = new ClickableLabel[numberOfRows][];
            for (int row = 0; row < numberOfRows; row++)
            {
                _rows[row] = new ClickableLabel[_numberOfColumns];
                for (int col = 0; col < _numberOfColumns; col++)
                {
                    end = this.Bounds.Width - btnOk.Bounds.Width;
                    // By the setter checks, _columnStartPixel.Length equals _numberOfColumns, so
                    // this test picks out every column except the last.
                    if (col != _columnStartPixel.Length - 1)
                    {
                        end = this._columnStartPixel[col + 1]; // The last columns end is the start of the next column
                    }

                    _rows[row][col] = new ClickableLabel();
                    initLabel(_rows[row][col], row, _columnStartPixel[col], end);

                }
               
            }
            this.ResumeLayout();
        }


        /// <summary>
        /// Sets up a label at the screen position given by its row and column bounds. 
        /// </summary>
        /// <param name="label">The label to set up</param>
        /// <param name="row">The row the label is placed on</param>
        /// <param name="columnStart">Left edge of the column</param>
        /// <param name="columnEnd">Right edge of the column</param>
        private void initLabel(ClickableLabel label, int row, int columnStart, int columnEnd)
        {

            label.Parent = this;
            label.BorderStyle = BorderStyle.FixedSingle;
            label.Font = new Font("Tahoma", 12f, FontStyle.Regular);
            label.Left = columnStart;
            // Rows step by _labelHeight - 1 so that neighbouring borders share one pixel. With
            // labelInfo ending at 29 and 36-pixel rows, row 0 starts at 34 and row 3 at 139, the
            // same tops as btnUp and btnOk.
            label.Top = 5 + labelInfo.Bounds.Bottom + row * (_labelHeight - 1);
            label.Height = _labelHeight;
            // The +1 makes each column's right border overlap the next column's left border.
            label.Width = columnEnd - columnStart + 1;
            label.Visible = true;

            label.Click += new EventHandler(ClickLabelValue_Click);
        }

        private void ClickLabelValue_Click(object sender, EventArgs e)
        {
            ClickableLabel label = (ClickableLabel)sender;
            // Position was written by SetRowContent as a position among visible items, so the
            // click selects that item and showPos scrolls it onto row 3.
            this.selectedPos = label.Position;
            showPos();

            // Enough to validate left input panel since none of the action below will destroy a valid input.
            if ((_InputPanelNumeric.Visible && !_InputPanelNumeric.ValidValue) || (inputPanelsDisabled))
                return;
            // Reached only when input panels are enabled and the numeric panel is not showing an
            // invalid value; otherwise the click just moves the selection.
            showInputPanel();
        }

        /// <summary>
        /// The main render call
        /// </summary>
        protected void showPos()
        {
            this.SuspendLayout(); // needed to avoid flickering
            // Set content from each row
            for (int row = 0; row < _rows.Length; row++)
            {
                SetRowContent(row);
            }
            this.ResumeLayout();
            enableControls();

            // Re-showing an open panel makes it follow the selection to the new item.
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
            {
                showInputPanel();
            }
        }

        protected virtual void enableControls()
        {
            // Down is disabled on the last visible item and Up on the first, matching the clamping
            // in FormBase_KeyDown.
            btnDown.Enabled = !(_selectedPos == _visibleIndices.Count - 1);
            btnDown.Invalidate();
            btnUp.Enabled = !(_selectedPos == 0);
            btnUp.Invalidate();
        }

        /// <summary>
        /// Sets the row at hand to visible or invisble based on the given index selected. Sets also the correct color based on wether data is valid or not
        /// </summary>
        /// <param name="row"></param>
        private void SetRowContent(int row)
        {
           
            for (int col = 0; col < _numberOfColumns; col++)
            {
                ClickableLabel label = _rows[row][col];

                // Row 3 shows the selected item. Example: with _selectedPos 5, row 0 shows
                // position 2 and row 6 shows position 8. Positions below 0 or past the last
                // visible item leave the label hidden.
                int labelRow = _selectedPos - (3 - row);

                bool visible = (labelRow >= 0 && (labelRow < _visibleIndices.Count));
                label.Visible = visible;
                label.Position = labelRow;

                if (visible)
                {
                    ColumnValue colVal = _items[_visibleIndices[labelRow]];

                   
                    // Each column's key picks which ColumnValue field it shows; any key other than
                    // these three throws on the first render.
                    switch (_columnKeys[col])
                    {
                        case "Value":
                            label.Text = colVal.Value;
                            break;
                        case "ValueDesc":
                            label.Text = colVal.ValueDesc;
                            break;
                        case "ShortName":
                            label.Text = colVal.ShortName;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("_columnKeys", "No match when searching for key, please add key");
                    }

                    bool validData = Validation.IsInRange(colVal.Value, colVal.ValidValues, colVal.AllowNULL, colVal.DataType);
                    bool extraRequirement = colVal.IsEditable;
                    // The colour depends on whether the value is in range and whether the item is
                    // editable; row == 3 marks the selected row.
                    Validation.setLabelColor(label, row == 3, validData, extraRequirement);
                }
            }
        }


        /// <summary>
        /// Decides which input panel to show if any.
        /// </summary>
        private void showInputPanel()
        {
            ColumnValue colVal = _items[_visibleIndices[_selectedPos]];
            // The '|'-separated valid values decide which panel is used; an empty string still
            // splits into one element.
            string[] validValueArray = colVal.Description.ValidValues.Split('|');

            Regex RegOrderedList = new Regex("\\{.*\\}");
   
            // A value containing a braced part such as {A,B} is treated as an ordered list. The
            // dialog opens only if no panel was showing, so a second press while a panel is open
            // just hides it.
            if (RegOrderedList.Match(colVal.Value).Success)
            {
                // Is the tool already in use?
                bool showOrderedList = !_InputPanelNumeric.Visible && !_InputPanelLeftRight.Visible;

                // Hide all
                _InputPanelNumeric.Hide();
                _InputPanelLeftRight.Hide();

                if (showOrderedList)
                    showOrderedListPanel(colVal);
            }
            else
            {
                // More than one valid value gives the left/right chooser; a single value or none
                // gives the numeric panel.
                if (validValueArray.Length > 1) // Nonspecific, But left/right input panel depends on size of ValidValuArray
                {
                    _InputPanelNumeric.Hide();
                    List<int> customOrder = null;
                    if (colVal.Description.DescShort.StartsWith("CaliperCode")) // Specific property with a custom species order
                    {
                        // Items whose short description starts with "CaliperCode" get their
                        // choices in the "SpeciesOrder" custom order instead of list order.
                        customOrder = CustomOrder.GetCustomOrder("SpeciesOrder", validValueArray);
                    }
                    // Both panels are anchored to _rows[3][1], the second column of the selected
                    // row, so any subclass that reaches this path needs at least two columns.
                    _InputPanelLeftRight.BringPanelToFront(this, colVal.Description, _rows[3][1], colVal.Value, customOrder);

                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    _InputPanelNumeric.BringPanelToFront(this, colVal.Description, _rows[3][1]);
                }
            }
        }

        private void showOrderedListPanel(ColumnValue colVal)
        {
            // Shed of the {}'s and state the current order in UI
            string currentOrderValue = colVal.Value.Substring(1, colVal.Value.Length - 2);

            // Compose List of the ColumnValue of all valid species
            List<ColumnValue> preOrderedList = new List<ColumnValue>();

            string[] shortNames = colVal.Description.ValidValues.Split('|');
            string[] fullNames = colVal.Description.ValidValuesDesc.Split('|');
            foreach (string s in currentOrderValue.Split(','))
            {
                int i = 0;
                // Linear search for the short code's index; it stops at shortNames.Length when the
                // code is not found.
                for (; i < shortNames.Length && shortNames[i] != s; ++i) ;

                string fullName = s;
                // The display name falls back to the short code when fullNames has no entry at
                // that index.
                if (i < fullNames.Length)
                {
                    fullName = fullNames[i];
                }

                ColumnValue _CV = new ColumnValue();
                _CV.IsEditable = false;
                _CV.Value = fullName;

                ColumnDesc CD = new ColumnDesc();
                _CV.Description = CD;
                CD.Visible = true;

                // Value holds the name shown in the dialog, while Description.Value keeps the
                // short code that is written back afterwards.
                CD.Value = s;

                preOrderedList.Add(_CV);
            }

            // The dialog keeps this same List object and reorders it in place, so after ShowDialog
            // returns, preOrderedList holds the user's order.
            InputPanelOrderedList IPOL = new InputPanelOrderedList(preOrderedList);
            IPOL.ShowDialog();
            IPOL.Dispose();

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            for (int i = 0; i < preOrderedList.Count; ++i )
            {
                if (i > 0)
                    sb.Append(",");

                sb.Append(preOrderedList[i].Description.Value);
            }
            sb.Append("}");
            colVal.Value = sb.ToString();
            showPos();
        }




        private void InputPanelNumeric_Event(string numericValue)
        {
            // Stores the panel's value in the selected item and redraws only row 3, where the
            // selected item always sits.
            _items[_visibleIndices[_selectedPos]].Value = numericValue;
            SetRowContent(3); // Row 3 holds the selected item
        }

        private void SelectionChanged_Event(string value, string valueDescription)
        {
            // The description is ignored; only the chosen value is stored.
            InputPanelNumeric_Event(value);
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            KeyEventArgs _KeyEventArgs = new KeyEventArgs(Keys.Up);
            // Routing through the key handler gives the buttons the same clamping and redraw as
            // the arrow keys.
            FormBase_KeyDown(this, _KeyEventArgs);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            KeyEventArgs _KeyEventArgs = new KeyEventArgs(Keys.Down);
            FormBase_KeyDown(this, _KeyEventArgs);
        }

        private void FormBase_Load(object sender, EventArgs e)
        {
            // The grid is built here and not in the constructor because a subclass sets the column
            // count, keys and start pixels in its own constructor, which runs after FormBase's.
            initControls();

            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;

            _selectedPos = 0;
            showPos();
        }

        private void FormBase_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == Keys.Up) 
            { // Scroll up a Listbox
                // Clamped at 0, so Up on the first item leaves the selection unchanged.
                _selectedPos -= (_selectedPos == 0) ? 0 : 1;
            }
            if (e.KeyCode == Keys.Down)
            { // Scroll down a Listbox
                // Clamped at the last visible item.
                _selectedPos += (_selectedPos >= _visibleIndices.Count - 1) ? 0 : 1;
            }
            if (e.KeyCode == Keys.Left)
            { // Return to main menu
                CloseForm();
            }
            // Return opens an editor only when input panels are enabled.
            if (e.KeyCode == Keys.Return && !inputPanelsDisabled) 
            {
                showInputPanel();
            }

            if (_InputPanelNumeric.Visible && e.Modifiers == Keys.None)
            {
                // KeyValue 48–57 are Keys.D0–D9, 190 is Keys.OemPeriod and 8 is Keys.Back; only
                // presses without modifiers reach the numeric panel.
                if ((e.KeyValue >= 48 && e.KeyValue <= 57) || e.KeyValue == 190 || e.KeyValue == 8)
                {
                    _InputPanelNumeric.KeyboardValue(e.KeyValue);

                }
            }

            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are the Keys.Left and Keys.Right codes.
                if (e.KeyValue == 37)
                {
                    _InputPanelLeftRight.LeftKey();
                }
                else if (e.KeyValue == 39)
                {
                    _InputPanelLeftRight.RightKey();
                }

            }

            // Every key press ends with a full redraw, whichever branch ran.
            showPos();
        }

        /// <summary>
        /// Protected so that a subclass can attach it to other buttons.
        /// </summary>
        protected void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            // Closing goes through the Left-key path, which calls CloseForm.
            KeyEventArgs _KeyEventArgs = new KeyEventArgs(Keys.Left);
            FormBase_KeyDown(this, _KeyEventArgs);
        }
        protected void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            showInputPanel();
        }

        private void CloseForm()
        {
            this.Close();
        }
    }

    /// <summary>
    /// One-column modal dialog that lets the user reorder a list of ColumnValue items; it edits the
    /// list object passed to its constructor.
    /// </summary>
    public class InputPanelOrderedList : FormBase
    {
        private System.ComponentModel.IContainer components;
        List<ColumnValue> _values;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #region ButtonsInitHack
        PictureButton btnMoveUp;
        PictureButton btnMoveDown;
        #endregion

        public InputPanelOrderedList(List<ColumnValue> values)
        {
            // The buttons can be built here because the base constructor has already run
            // InitializeComponent, so BottomControlPanelButtonSize is available.
            initButtons();
            SetTitle("Species Order");
            // NumberOfColumns comes first because the ColumnKeys and ColumnStartPixel setters
            // check their lengths against it.
            NumberOfColumns = 1;
            string[] columnKeys = { "Value" };
            ColumnKeys = columnKeys;
            int[] startPixel = { 0 };
            ColumnStartPixel = startPixel;
            _values = values;
            // Items gets an array copy of the list; moveListItem changes the list and assigns a
            // fresh copy after every move.
            Items = _values.ToArray();

            // Keeps label clicks and Return from opening input panels inside the dialog.
            inputPanelsDisabled = true;
        }
        private void initButtons()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputPanelOrderedList));

            this.btnMoveUp = new PictureButton();

             btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.BorderStyle = BorderStyle.None;
            // Sized like the close button so all bottom-bar buttons match.
            btnMoveUp.Size = this.BottomControlPanelButtonSize;
            btnMoveUp.MouseUp += btnMoveUp_MouseUp;
        
            btnMoveUp.ImageButtonEnabled = (Image)resources.GetObject("btnMoveUp.Enabled");
            btnMoveUp.ImageButtonDisabled = (Image)resources.GetObject("btnMoveUp.Disabled");
            btnMoveUp.ImageButtonPress = (Image)resources.GetObject("btnMoveUp.Pressed");



            this.btnMoveDown = new PictureButton();
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.BorderStyle = BorderStyle.None;
            btnMoveDown.Size = this.BottomControlPanelButtonSize;
            btnMoveDown.MouseUp += btnMoveDown_MouseUp;

            btnMoveDown.ImageButtonDisabled = (Image)resources.GetObject("btnMoveDown.Disabled");
            btnMoveDown.ImageButtonEnabled = (Image)resources.GetObject("btnMoveDown.Enabled");
            btnMoveDown.ImageButtonPress = (Image)resources.GetObject("btnMoveDown.Pressed");
            

            this.addControlToBottomControlPanel(btnMoveUp, DockStyle.Right);
            this.addControlToBottomControlPanel(btnMoveDown, DockStyle.Right);

            // The OK button closes the form like the close button
            btnOk.MouseUp -= btnOk_MouseUp;
            // OK now closes the dialog through the Left-key path instead of opening an input
            // panel.
            btnOk.MouseUp += btnClose_MouseUp;
        }
        private void btnMoveUp_MouseUp(object sender, MouseEventArgs e)
        {
            
            this.moveListItem(-1);
        }

        private void btnMoveDown_MouseUp(object sender, MouseEventArgs e)
        {
            this.moveListItem(1);
        }

        protected override void enableControls()
        {
            base.enableControls();

            // The move buttons are disabled at the list ends, judged by the full list count.
            btnMoveUp.Enabled = this.selectedPos > 0;
            btnMoveDown.Enabled = this.selectedPos < this._values.Count - 1;
            
        }

        private void moveListItem(int numberOfStepsToMove)
        {
            int targetPos = this.selectedPos + numberOfStepsToMove;

            // Moves that would go past either end are ignored.
            if (targetPos < 0 || targetPos >= this._values.Count)
                return;

            ColumnValue moveCol = _values[this.selectedPos];
            _values.RemoveAt(this.selectedPos);
            // Example: with selectedPos 2 and a step of -1, the item is removed from index 2 and
            // inserted at index 1.
            _values.Insert(targetPos, moveCol);
            // Reassigning Items rebuilds _visibleIndices for the new order, and the selection then
            // follows the moved item.
            this.Items = _values.ToArray();
            this.selectedPos = targetPos;
                
            this.showPos();
                        
        }
    }
}
