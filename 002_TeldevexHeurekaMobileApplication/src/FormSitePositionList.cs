/*
 * A Windows CE form that lists one reference unit's site positions in seven stacked label rows.
 * The user can step through them with buttons or keys, add or remove entries, and open the
 * selected one in a detail dialog. On Load the rows are built and column indexes are read from the
 * project's site position layout. The list is then loaded from the database and the first entry is
 * shown. Every change goes through _currentPos and showPos, which redraws the window around it.
 * The list is edited only in memory and handed to the database layer when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormSitePositionList : Form
    {
        /// The private members
        private ReferenceUnit _ru;
        /// <summary>
        /// Parsed once from the unit's ReferenceUnitGUID column; used to create new positions and
        /// to save the list on close.
        /// </summary>
        private Guid _ruGUID;
        private Project _project;
        /// <summary>
        /// Seven rows; the middle row, index 3, always shows the entry at _currentPos.
        /// </summary>
        private ClickableLabel[] _arrayOfLabels;
        /// <summary>
        /// Index of the selected entry. It stays 0 when the list is empty.
        /// </summary>
        private int _currentPos;
        private List<SitePosition> _listOfSitePositions;
        /// <summary>
        /// Zero-based column indexes set in initControls. ColumnOrder is one-based, hence the minus
        /// one there and in the constructor.
        /// </summary>
        private int posSitePositionId;
        private int posPositionTypeCode;
        private int posMaturityClassCode;
 
        public FormSitePositionList(Project project, ReferenceUnit ru)
        {
            InitializeComponent();

            _ru = ru;
            _project = project;
            labelInfo.Text = "Site Position Plot: " + _ru.Description;
            Dictionary<string, ColumnDesc> d = _project.ReferenceUnitDesc;
            // new Guid throws FormatException if the column text is not a GUID, so a bad unit
            // record stops the form here.
            _ruGUID = new Guid(_ru.GetValue(d["ReferenceUnitGUID"].ColumnOrder - 1));
        }

        private void InitValues()
        {
            Dictionary<string, ColumnDesc> d = _project.ReferenceUnitDesc;
            Guid g = new Guid(_ru.GetValue(d["ReferenceUnitGUID"].ColumnOrder - 1));

            DBSqlCeRead db = new DBSqlCeRead(_project);
            // Replaces the whole in-memory list; called once, from Load.
            _listOfSitePositions = db.GetAllSitePositions(g);
        }

        private void initControls()
        {
            // Integer scale factor: a width of 240 gives 1, 480 gives 2, and 320 still gives 1.
            int multi = _project.DisplayWidth / 240;
            _arrayOfLabels = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new System.Drawing.Font("Tahoma", 12F, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                // At scale 1 row 0 starts at 34, the top of btnUp, and row 6 at 244. Each row is
                // 36 high on a 35 pitch, so neighbouring borders overlap by one pixel.
                _arrayOfLabels[i].Top = 35 * i * multi + 34 * multi;
                _arrayOfLabels[i].Height = 36 * multi;
                _arrayOfLabels[i].Width = 200 * multi;
                _arrayOfLabels[i].Visible = true;
            }

            Dictionary<string, ColumnDesc> d = _project.SitePositionDesc;
            posSitePositionId = d["SitePositionId"].ColumnOrder - 1;
            posPositionTypeCode = d["PositionTypeCode"].ColumnOrder - 1;
            posMaturityClassCode = d["MaturityClassCode"].ColumnOrder - 1;
        }

        private void refereshSelectedPos()
        {
            // Only the middle row is rewritten, because the detail dialog edits just the entry at
            // _currentPos. Text is id, maturity class code and position type code, separated by
            // spaces.
            ClickableLabel lab = _arrayOfLabels[3];
            lab.Text = _listOfSitePositions[_currentPos].GetValue(posSitePositionId) + " "
                        + _listOfSitePositions[_currentPos].GetMaturityClassCode(posMaturityClassCode) + " "
                        + _listOfSitePositions[_currentPos].GetPositionTypeCode(posPositionTypeCode);
        }

        private void showPos(int currentPos)
        {
            int j = 0;
            foreach (ClickableLabel lab in _arrayOfLabels)
            {
                // Row j shows list index currentPos - (3 - j). With currentPos 1 and 5 entries,
                // rows 0 and 1 map to -2 and -1 and are hidden, and rows 2 to 6 show entries 0 to
                // 4.
                if ((currentPos - (3 - j)) < 0 || (currentPos - (3 - j) > (_listOfSitePositions.Count - 1)))
                {
                    _arrayOfLabels[j].Visible = false;
                }
                else
                {
                    _arrayOfLabels[j].Visible = true;
                    _arrayOfLabels[j].Text = _listOfSitePositions[(currentPos - (3 - j))].GetValue(posSitePositionId) + " " 
                                        + _listOfSitePositions[(currentPos - (3 - j))].GetMaturityClassCode(posMaturityClassCode) + " "
                                        + _listOfSitePositions[(currentPos - (3 - j))].GetPositionTypeCode(posPositionTypeCode);
                }

                if (j == 3)
                {
                    // The middle row gets the highlight colours only when it holds an entry. The
                    // colours are never reset, and no other row receives them.
                    if (!((currentPos - (3 - j)) < 0 || (currentPos - (3 - j) > (_listOfSitePositions.Count - 1))))
                    {
                        lab.BackColor = Color.CornflowerBlue;
                        lab.ForeColor = Color.Wheat;
                    }
                }
                j++;
            }
            // SCROLLBAR....
            if (currentPos == (_listOfSitePositions.Count - 1))
            {
                // Down is disabled at the last entry. On an empty list Count - 1 is -1, so Down
                // stays enabled, but movePos then does nothing.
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
                // Up is disabled on the first entry.
                btnUp.Enabled = false;
                btnDown.Invalidate();
            }
            else
            {
                btnUp.Enabled = true;
                btnDown.Invalidate();
            }

            if (_listOfSitePositions.Count > 0)
            {
                // Open and remove need at least one entry. btnOk is not toggled; its handler
                // checks the count itself.
                btnRight.Enabled = true;
                btnRemove.Enabled = true;
            }
            else
            {
                btnRight.Enabled = false;
                btnRemove.Enabled = false;
            }
        }

        void movePos(int posToMove)
        {
            // Only the sign matters, and the move is one step. At either end nothing changes and
            // no redraw happens.
            if (posToMove > 0)
            {
                if (_currentPos < (_listOfSitePositions.Count - 1))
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

        void createNewSitePosition()
        {
            SitePosition sp = new SitePosition(_project);
            // The list is passed before the new entry is appended, so it does not contain the new
            // object.
            sp.CreateNewSitePosition(_ruGUID, _listOfSitePositions);
            _listOfSitePositions.Add(sp);
            _currentPos = _listOfSitePositions.Count - 1;
            showPos(_currentPos);
        }

        void removeSitePosition()
        {
            if (_listOfSitePositions.Count == 0) return;
            // Removed from memory only; the list saved on close no longer holds it. Selection
            // moves to the previous entry, and removing index 0 keeps 0, which then shows the
            // former second entry.
            _listOfSitePositions.RemoveAt(_currentPos);
            _currentPos--;
            if (_currentPos < 0) _currentPos = 0;
            showPos(_currentPos);
        }

        void openSitePositionForm(SitePosition selTree)
        {
            // Set the wait cursor.
            Cursor.Current = Cursors.WaitCursor;
            // The dialog is built from the entry at _currentPos. The wait cursor covers only
            // construction and is reset before ShowDialog blocks.
            FormSitePosition _formSitePLot = new FormSitePosition(_project, _listOfSitePositions[_currentPos]);

            Cursor.Current = Cursors.Default;
            _formSitePLot.ShowDialog();
            // Runs after the dialog closes, so the middle row reflects any edits made there.
            refereshSelectedPos();
            _formSitePLot.Dispose();
        }

        /// <summary>
        /// KeyPreview is set, so these keys arrive even when a child control has focus. Left
        /// closes, Right opens the selection, Return does nothing, key value 112 adds and opens,
        /// and 113 removes.
        /// </summary>
        private void FormSitePositionList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                movePos(-1);
            }
            if (e.KeyCode == Keys.Down)
            {
                movePos(+1);
            }
            if (e.KeyCode == Keys.Left)
            {
                this.Close();
            }
            if (e.KeyCode == Keys.Right)
            {
                if (_listOfSitePositions.Count > 0)
                    openSitePositionForm(_listOfSitePositions[_currentPos]);
            }
            if (e.KeyCode == Keys.Return)
            {
            }
            if (e.KeyValue == 112)
            {
                createNewSitePosition();
                openSitePositionForm(_listOfSitePositions[_currentPos]);
            }
            if (e.KeyValue == 113)
            {
                removeSitePosition();
            }
        }

        private void FormSitePositionList_Load(object sender, EventArgs e)
        {
            // Labels and column indexes must exist and the list must be loaded before showPos
            // reads them.
            initControls();
            InitValues();
            this._currentPos = 0;
            showPos(_currentPos);
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            this.Close();
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(+1);
        }

        private void btnAdd_MouseUp(object sender, MouseEventArgs e)
        {
            createNewSitePosition();
            openSitePositionForm(_listOfSitePositions[_currentPos]);
        }

        private void btnRemove_MouseUp(object sender, MouseEventArgs e)
        {
            removeSitePosition();
        }

        private void FormSitePositionList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close path, the Close button and the Left key included, so the
            // in-memory list is always handed over for saving.
            DBSqlCeSitePosition db = new DBSqlCeSitePosition(_project);
            db.UpdateDatabase(_listOfSitePositions, _ruGUID);
        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (_listOfSitePositions.Count > 0)
                openSitePositionForm(_listOfSitePositions[_currentPos]);
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            // Same action as btnRight.
            if (_listOfSitePositions.Count > 0)
                openSitePositionForm(_listOfSitePositions[_currentPos]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The rows built in initControls are disposed here, and the field is cleared so a
            // repeated Dispose skips them.
            if (disposing && (_arrayOfLabels != null))
            {
                for (int i = 0; i < _arrayOfLabels.Length; i++)
                {
                    _arrayOfLabels[i].Dispose();
                }
                _arrayOfLabels = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Laid out for a 240 by 320 client area. The Up, OK and Down buttons at x 199 sit right of
        /// the 200-pixel rows that initControls builds at scale 1.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSitePositionList));
            this.labelInfo = new System.Windows.Forms.Label();
            this.btnRemove = new PictureButton();
            this.btnAdd = new PictureButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnOk = new PictureButton();
            this.btnDown = new PictureButton();
            this.btnUp = new PictureButton();
            this.btnClose = new PictureButton();
            this.btnRight = new PictureButton();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.labelInfo.Location = new System.Drawing.Point(1, 4);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(238, 25);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemove.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonDisabled")));
            this.btnRemove.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonEnabled")));
            this.btnRemove.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonPress")));
            this.btnRemove.Location = new System.Drawing.Point(80, 279);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(41, 41);
            this.btnRemove.TabIndex = 57;
            this.btnRemove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRemove_MouseUp);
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
            this.btnAdd.TabIndex = 56;
            this.btnAdd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnAdd_MouseUp);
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
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            this.hwb1.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.None;
            // 
            // btnOk
            // 
            this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
            this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
            this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
            this.btnOk.Location = new System.Drawing.Point(199, 139);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(41, 36);
            this.btnOk.TabIndex = 55;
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
            this.btnDown.TabIndex = 54;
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
            this.btnUp.TabIndex = 53;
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
            this.btnClose.TabIndex = 52;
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
            this.btnRight.TabIndex = 59;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // FormSitePositionList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Name = "FormSitePositionList";
            this.Text = "FormSitePositionList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormSitePositionList_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormSitePositionList_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormSitePositionList_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private Label labelInfo;
        private PictureButton btnRemove;
        private PictureButton btnAdd;
        private PictureBox pictureBox1;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private PictureButton btnRight;

    }
}
