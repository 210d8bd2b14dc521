/*
 * Shows the treatment histories of one reference unit as a scrollable list on a 240x320-based
 * mobile screen, and lets the user add, remove and open entries. The constructor resolves the
 * unit's GUID. The Load handler then builds seven labels, reads the unit's histories from the
 * database and draws a window of the list centred on the selected entry. Buttons and keys move the
 * selection or change the list in memory only. The whole list is written back to the database in
 * one step when the form closes, however it is closed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    /// <summary>
    /// FormTreatmentHistoryList.
    /// </summary>
    public class FormTreatmentHistoryList : Form
    {
        private System.Windows.Forms.Label labelInfo;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnOk;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnDown;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnUp;
        /// <summary>
        /// Associated with the form, but its HardwareKey is set to None during initialization.
        /// </summary>
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnRemove;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnAdd;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnClose;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnRight;

        private ReferenceUnit _ru;
        /// <summary>
        /// Set once in the constructor; used when creating new entries and when the list is saved
        /// on closing.
        /// </summary>
        Guid _ruGUID;
        private Project _project;
        /// <summary>
        /// Seven labels created at runtime in initControls, not by InitializeComponent, so Dispose
        /// releases them separately.
        /// </summary>
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.ClickableLabel[] _arrayOfLabels;

        private int _currentPos; // Indicates the current position in the treatment history list

        /// <summary>
        /// In-memory working copy of the histories; adds and removes change only this list until
        /// the Closing handler saves it.
        /// </summary>
        private System.Collections.Generic.List<TreatmentHistory> _listOfTreatmentHistory;

        /// <summary>
        /// Positions of Treatment history table
        /// </summary>
        int posTreatmentHistoryId;
        /// <summary>
        /// Zero-based indexes into a TreatmentHistory row, each the column's 1-based ColumnOrder
        /// minus one; filled in initControls and read by showPos and refereshSelectedPos.
        /// </summary>
        int posTreatmentTypeCode;
        int posYearsSinceTreatment;

        #region Dispose Routine

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The runtime labels are not part of the components container, so each is disposed
            // here, then the array is cleared so a second Dispose call skips this loop.
            if (disposing && (_arrayOfLabels != null))
            {
                foreach (ClickableLabel cl in _arrayOfLabels)
                {
                    cl.Dispose();
                }
                _arrayOfLabels = null;
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Controls initialize
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Lays out the fixed controls in 240x320 coordinates: the up and down buttons and the ok
        /// button on the right, and the close, add, remove and right buttons along the bottom. It
        /// wires the mouse, load, closing and key events; KeyPreview lets the form see keys before
        /// its child controls do.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreatmentHistoryList));
            this.labelInfo = new System.Windows.Forms.Label();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnRemove = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnAdd = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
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
            // btnOk
            // 
            this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
            this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
            this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
            this.btnOk.Location = new System.Drawing.Point(199, 139);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(41, 36);
            this.btnOk.TabIndex = 47;
            this.btnOk.MouseUp += new MouseEventHandler(this.btnOk_MouseUp);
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
            this.btnDown.MouseUp += new MouseEventHandler(this.btnDown_MouseUp);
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
            this.btnUp.MouseUp += new MouseEventHandler(this.btnUp_MouseUp);

                        // 
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            this.hwb1.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.None;
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonDisabled")));
            this.btnRemove.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonEnabled")));
            this.btnRemove.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonPress")));
            this.btnRemove.Location = new System.Drawing.Point(80, 279);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(41, 41);
            this.btnRemove.TabIndex = 49;
            this.btnRemove.MouseUp += new MouseEventHandler(this.btnRemove_MouseUp);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAdd.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnAdd.ImageButtonDisabled")));
            this.btnAdd.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnAdd.ImageButtonEnabled")));
            this.btnAdd.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnAdd.ImageButtonPress")));
            this.btnAdd.Location = new System.Drawing.Point(40, 279);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(41, 41);
            this.btnAdd.TabIndex = 48;
            this.btnAdd.MouseUp += new MouseEventHandler(this.btnAdd_MouseUp);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(121, 279);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(119, 41);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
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
            this.btnClose.MouseUp += new MouseEventHandler(this.btnClose_MouseUp);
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
            this.btnRight.MouseUp += new MouseEventHandler(this.btnRight_MouseUp);
            // 
            // FormTreatmentHistoryList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormTreatmentHistoryList";
            this.Text = "FormTreatmentHistoryList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormTreatmentHistoryList_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormTreatmentHistoryList_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTreatmentHistoryList_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion

        #region Constructor

        /// <summary>
        /// FormTreatmentHistoryList.
        /// 
        /// </summary>
        public FormTreatmentHistoryList(Project project, ReferenceUnit ru)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _ru = ru;
            _project = project;

            labelInfo.Text = "TU- History Plot: " + _ru.Description;

            System.Collections.Generic.Dictionary<String, ColumnDesc> ruDesc;
            // ColumnOrder is 1-based while GetValue takes a zero-based index, hence the minus one;
            // the stored value is parsed as GUID text, and the Guid constructor throws if it is
            // not in a valid format.
            ruDesc = _project.ReferenceUnitDesc;
                                        // Find out Reference Unit Guid from Reference unit object      
            _ruGUID = new Guid(_ru.GetValue(ruDesc["ReferenceUnitGUID"].ColumnOrder - 1));


        }

        #endregion
        /// <summary>
        /// Initialization of values
        /// </summary>
        private void InitValues()
        {
            System.Collections.Generic.Dictionary<String, ColumnDesc> ruDesc;
            ruDesc = _project.ReferenceUnitDesc;
            // A local variable that hides the field of the same name; it is recomputed the same
            // way, so both hold the same GUID.
            Guid _ruGUID = new Guid(_ru.GetValue(ruDesc["ReferenceUnitGUID"].ColumnOrder - 1));

            DBSqlCeRead _dbRead = new DBSqlCeRead(this._project);
            // Replaces any earlier list with a fresh read of this unit's histories.
            _listOfTreatmentHistory = _dbRead.GetAllTreatmentHistories(_ruGUID);
        }
        /// <summary>
        /// Init all controls with dynamic size
        /// </summary>
        private void initControls()
        {
        
            // Integer division, so only whole multiples scale: a width of 480 gives 2, while any
            // width from 240 to 479 gives 1.
            int sizeRatio = _project.DisplayWidth / 240; // get size ratio
            _arrayOfLabels = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                // Rows step by 35 from a top of 34; at ratio 1, label 0 sits at 34 and label 6 at
                // 244, and each 36-high label overlaps the next by one pixel.
                _arrayOfLabels[i].Top = 35*i*sizeRatio + 34*sizeRatio;
                _arrayOfLabels[i].Height = 36 * sizeRatio;
                _arrayOfLabels[i].Width = 200 * sizeRatio;
                _arrayOfLabels[i].Visible = true;
            }

            System.Collections.Generic.Dictionary<String, ColumnDesc> treatHistDesc;
            treatHistDesc = _project.TreatmentHistoryDesc;

            // Column indexes must be set before showPos first runs, which is why Load calls this
            // method before drawing.
            posTreatmentHistoryId = treatHistDesc["TreatmentHistoryId"].ColumnOrder - 1;
            posTreatmentTypeCode = treatHistDesc["TreatmentTypeCode"].ColumnOrder - 1;
            posYearsSinceTreatment = treatHistDesc["YearsSinceTreatment"].ColumnOrder - 1;

        }
        /// <summary>
        /// refereshSelectedPos
        /// 
        /// Updates selected label position
        /// </summary>
        private void refereshSelectedPos()
        {
            // Only the middle label is rewritten, because showPos always puts the selected entry
            // at label 3; this assumes the list holds an entry at _currentPos.
            _arrayOfLabels[3].Text = _listOfTreatmentHistory[this._currentPos].GetValue(posTreatmentHistoryId) + " " + _listOfTreatmentHistory[this._currentPos].GetValue(posYearsSinceTreatment) + " yr " + _listOfTreatmentHistory[this._currentPos].GetValue(posTreatmentTypeCode);
        }

        /// <summary>
        /// showPos
        /// 
        /// Set the positions treatment histories in the form using the 
        /// currentPos and list of Treatment histories.
        /// 
        /// </summary>
        /// <param name="currentPos"></param>
        private void showPos(int currentPos)
        {
            // Label n shows entry currentPos - 3 + n, so the selection sits in the middle of a
            // seven-row window. Example: with currentPos 1 and 5 entries, labels 0 and 1 map to -2
            // and -1 and are hidden, and labels 2 to 6 show entries 0 to 4.
            int posAll = 0;
            foreach (ClickableLabel cl in _arrayOfLabels)
            {
                if (currentPos - (3 - posAll) >= 0 && currentPos - (3 - posAll) < _listOfTreatmentHistory.Count)
                {
                    
                    _arrayOfLabels[posAll].Visible = true;

                    _arrayOfLabels[posAll].Text = _listOfTreatmentHistory[currentPos - (3 - posAll)].GetValue(posTreatmentHistoryId) + " " + _listOfTreatmentHistory[currentPos - (3 - posAll)].GetValue(posYearsSinceTreatment) + " yr " + _listOfTreatmentHistory[currentPos - (3 - posAll)].GetValue(posTreatmentTypeCode);

                }
                else
                {
                    _arrayOfLabels[posAll].Visible = false;
                }
                // Highlights the middle label only when it holds an entry; no other label's
                // colours are changed here.
                if (posAll == 3)
                {
                    if (currentPos - (3 - posAll) >= 0 && currentPos - (3 - posAll) < _listOfTreatmentHistory.Count)
                    {
                        cl.BackColor = Color.CornflowerBlue;
                        cl.ForeColor = Color.Wheat;
                    }
                }
                posAll++;
            }

            // Down is disabled on the last entry and Up on the first; Invalidate makes the picture
            // buttons redraw with their disabled or enabled image.
            if (currentPos == _listOfTreatmentHistory.Count - 1 )
            {
                this.btnDown.Enabled = false;
                this.btnDown.Invalidate();
            }
            else
            {
                this.btnDown.Enabled = true;
                this.btnDown.Invalidate();
            }
            if (currentPos == 0 )
            {
                this.btnUp.Enabled = false;
                this.btnUp.Invalidate();
            }
            else
            {
                this.btnUp.Enabled = true;
                this.btnUp.Invalidate();
            }

           

            // Open and remove are enabled only when there is at least one entry; the ok button's
            // state is not changed here.
            if (_listOfTreatmentHistory.Count > 0)
            {
                this.btnRight.Enabled = true;
                this.btnRemove.Enabled = true;
            }
            else
            {
                this.btnRight.Enabled = false;
                this.btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// movePos
        /// 
        /// Moves up and down in the list 
        /// 
        /// </summary>
        /// <param name="posToMove"></param>
        private void movePos(int posToMove)
        {
            // Only the sign matters: any positive value moves one step down, and zero or a
            // negative value moves one step up. At either end nothing changes and the list is not
            // redrawn.
            if (posToMove > 0) // down
            {
                
                if (_currentPos < (_listOfTreatmentHistory.Count - 1)) // if we are not at the bottom,increment current pos
                {
                    _currentPos += 1;
                    showPos(_currentPos); // display next treatment history
                }            
            }
            else
            {
                if (_currentPos > 0) // if we are not a the top, decrement current pos
                {
                    _currentPos--;
                    showPos(_currentPos); // display prev treatment history
                }
            }
        }
        /// <summary>
        /// createNewTreatmentHistory
        /// 
        /// Creates a new treatment history for the reference unit, 
        /// adds it to the list and selects it. 
        /// </summary>
        private void createNewTreatmentHistory()
        {


            TreatmentHistory nyTreatmentHistory = new TreatmentHistory(_project);

            // Receives the unit GUID and the current list before the new entry is added to that
            // list.
            nyTreatmentHistory.CreateNewTreatmentHistory(_ruGUID, this._listOfTreatmentHistory);

            // Add created treatment history to the list
            _listOfTreatmentHistory.Add(nyTreatmentHistory);

            // Selects the newly appended last entry, so callers can open it through _currentPos
            // straight away.
            _currentPos = _listOfTreatmentHistory.Count - 1;
            showPos(_currentPos);
        }
        /// <summary>
        /// Removes treatment history from list
        /// </summary>
        private void removeTreatmentHistory()
        {
            // With an empty list there is nothing to remove, and RemoveAt would throw.
            if (_listOfTreatmentHistory.Count == 0) return;
            _listOfTreatmentHistory.RemoveAt(_currentPos);
            // Selects the previous entry, or the first entry if the first was removed. Example:
            // with 3 entries at position 0, removal leaves 2 entries and the position clamps from
            // -1 back to 0.
            _currentPos -= 1;
            if (_currentPos < 0) _currentPos = 0;
            showPos(_currentPos);

        }
        /// <summary>
        /// Opens the treatment history form
        /// </summary>
        /// <param name="selTreatmentHistory"></param>
        private void openTreatmentHistoryForm(TreatmentHistory selTreatmentHistory)
        {
            // Shows a wait cursor only while the detail form is constructed; the form always opens
            // the entry at _currentPos.
            Cursor.Current = Cursors.WaitCursor;
            // Open treatment history form
            FormTreatmentHistory resForm = new FormTreatmentHistory(_project, _listOfTreatmentHistory[_currentPos]);
            Cursor.Current = Cursors.Default;

            resForm.ShowDialog();
            // The detail form may have changed the entry's values, so the selected row's text is
            // rebuilt after the dialog returns.
            refereshSelectedPos();

            resForm.Dispose();

        }

        #region Event handlers

        /// <summary>
        /// KeyDown event
        /// 
        /// Events from key strokes.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormTreatmentHistoryList_KeyDown(object sender, KeyEventArgs e)
        {
            // The checks are separate ifs, but each key code matches at most one of them.
            if (e.KeyCode == Keys.Up)
            {                
                movePos(-1);
            }
            if (e.KeyCode == Keys.Down)
            {
                movePos(1);
            }
            if (e.KeyCode == Keys.Left)
            {
                Close();
            }
            if (e.KeyCode == Keys.Right)
            {
                if (_listOfTreatmentHistory.Count > 0) openTreatmentHistoryForm(_listOfTreatmentHistory[_currentPos]);

            }
            // Key value 112 acts like the add button: it creates an entry and opens it straight
            // away.
            if (e.KeyValue == 112)
            {

                createNewTreatmentHistory();
                openTreatmentHistoryForm(_listOfTreatmentHistory[_currentPos]);
            }
            // Key value 113 acts like the remove button; an empty list is ignored inside
            // removeTreatmentHistory.
            if (e.KeyValue == 113)
            {
                removeTreatmentHistory();
            }
        }
        /// <summary>
        /// Load event
        /// 
        /// Initializes controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormTreatmentHistoryList_Load(object sender, EventArgs e)
        {
            // Order matters: labels and column indexes must exist, and the list must be loaded,
            // before showPos draws position 0.
            initControls();
            InitValues();
            _currentPos = 0;
            showPos(this._currentPos);

        }
        /// <summary>
        /// MouseUp event
        /// 
        /// Up button pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(-1);
        }
        /// <summary>
        /// MouseUp event
        /// 
        /// Down button pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(1);
        }
        /// <summary>
        /// MouseUp event
        /// 
        /// Add button pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_MouseUp(object sender, MouseEventArgs e)
        {
            createNewTreatmentHistory();
            openTreatmentHistoryForm(_listOfTreatmentHistory[_currentPos]);
        }
        /// <summary>
        /// MouseUp event
        /// 
        /// Remove button pressed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemove_MouseUp(object sender, MouseEventArgs e)
        {
            removeTreatmentHistory();
        }
        /// <summary>
        /// Closing event
        /// 
        /// Writes all treatment histories to the database
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormTreatmentHistoryList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // Update the entire block
            DBSqlCeTreatmentHistory _dbWrite = new DBSqlCeTreatmentHistory(this._project);
            // Saves the entire in-memory list for this unit, which is when all adds and removes
            // reach the database. This also runs when closing through the Left key or the close
            // button.
            _dbWrite.UpdateDatabase(this._listOfTreatmentHistory, this._ruGUID);
        }
        /// <summary>
        /// Right button event
        /// 
        /// Opens the selected treatment history
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {


            // Opens the selected entry only if the list is not empty, the same check the Right key
            // uses.
            if (_listOfTreatmentHistory.Count > 0) openTreatmentHistoryForm(_listOfTreatmentHistory[_currentPos]);
        }
        #endregion

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {           
         
            // Behaves exactly like the right button.
            if (_listOfTreatmentHistory.Count > 0) openTreatmentHistoryForm(_listOfTreatmentHistory[_currentPos]);
        }
        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {

            // Closing triggers the Closing handler, which saves the list.
            Close();
        }
    }

}
