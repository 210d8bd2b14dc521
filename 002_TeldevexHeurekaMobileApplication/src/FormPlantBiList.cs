/*
 * Shows the plant group records that belong to one parent record, read from the database, in a
 * scrolling window of seven labels. The selected record always sits in the middle slot. Load
 * builds the labels and column indexes, reads the list and selects position 0. Buttons and keys
 * move _currentPos through movePos, which redraws through showPos. Add and remove change only the
 * in-memory list, which is written back as a whole when the form closes. After the modal detail
 * form closes, only the middle label is rebuilt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using System.Collections.Generic;


namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormPlantBiList  : Form
	{
        
        #region declaration

        private System.Windows.Forms.Label labelInfo;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnOk;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnDown;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnUp;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnRemove;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnAdd;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnClose;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnRight;
        
        /// <summary>
        /// Key of the parent record; used to load the list, to create new records and to save on
        /// closing.
        /// </summary>
        Guid            _ruPlantGUID;
        Project         _project;

	    private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.ClickableLabel []  _arrayOfLabels;

        /// <summary>
        /// Index into _listOfBiPlants of the selected record, shown in label slot 3; movePos keeps
        /// it within 0..Count-1, and it stays 0 for an empty list.
        /// </summary>
        int                             _currentPos;
        
        /// <summary>
        /// Working copy of the records; additions and removals are only passed to UpdateDatabase
        /// when the form closes.
        /// </summary>
        List<PlantBi>                   _listOfBiPlants;

        string                          _ruDescription;

        /// <summary>
        /// Zero-based indexes into each record's values, derived in initControls from the 1-based
        /// ColumnOrder of PlantBiDesc.
        /// </summary>
        int         posPlantId;
        int         posSpeciesCode;
        int         posHeight;
        int         posStems;

        #endregion

        #region initControls

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The row labels are created in code rather than through components, so their Click
            // handlers are detached and they are disposed here.
            if (disposing && (_arrayOfLabels != null))
            {
                foreach (Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.ClickableLabel arrayLabel in _arrayOfLabels)
                {
                    arrayLabel.Click -= new EventHandler(ClickLableValue_Click);                    
                    arrayLabel.Dispose();


                }

                _arrayOfLabels = null;
            }

            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPlantBiList));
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
            // FormPlantBiList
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
            this.Name = "FormPlantBiList";
            this.Text = "FormPlantBiList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new EventHandler(this.FormPlantBiList_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormPlantBiList_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPlantBiList_KeyDown);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;

        #endregion
		#region Constructor

		/// <summary>
		/// Only stores the arguments; the list is read later, in the Load handler.
		/// </summary>
		public FormPlantBiList(Project project, Guid ruPlantGUID, string ruDescription)
        {
            InitializeComponent();

            _project            = project;
            _ruPlantGUID        = ruPlantGUID;
            _ruDescription      = ruDescription;
            labelInfo.Text      = "List of Grp. of Oth. Stems: " + ruDescription;
        }

	    private void InitValues()
	    {
	        DBSqlCeRead dbRead = new DBSqlCeRead(_project);

	        // Replaces the working list with every record read for the parent key.
	        _listOfBiPlants = dbRead.GetAllBiPlants(_ruPlantGUID);
        }

        #endregion

		#region private functions

        void initControls()
        {
            // Integer scale factor for the row layout: a 480-pixel-wide display gives 2, and a
            // 320-pixel one gives 1.
            int dspFactor = _project.DisplayWidth / 240;

            
            _arrayOfLabels      = new ClickableLabel[7];

            // Create labels in the list
            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i]                   = new ClickableLabel();
                _arrayOfLabels[i].Parent            = this;
                _arrayOfLabels[i].BorderStyle       = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font              = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfLabels[i].Left              = 0;
                // Rows start 34 units down and are spaced 35 apart but 36 high, so neighbouring
                // borders overlap by one; with factor 1, row 0 is at 34 and row 6 at 244.
                _arrayOfLabels[i].Top               = 35 * i * dspFactor + 34 * dspFactor;
                _arrayOfLabels[i].Height            = 36 * dspFactor;
                _arrayOfLabels[i].Width             = 200 * dspFactor;
                _arrayOfLabels[i].Visible           = true;

                _arrayOfLabels[i].Click += new EventHandler(ClickLableValue_Click);
            }

            // Set the column order numbers
            Dictionary<string, ColumnDesc>  columnDescs = _project.PlantBiDesc;
            // Each of these keys must exist in PlantBiDesc, or the dictionary lookup throws
            // KeyNotFoundException.
            posPlantId      = columnDescs["PlantId"].ColumnOrder - 1;
            posSpeciesCode  = columnDescs["SpeciesCode"].ColumnOrder - 1;
            posHeight       = columnDescs["Height"].ColumnOrder - 1;
            posStems        = columnDescs["Stems"].ColumnOrder - 1;


        }


        /// <summary>
        /// Position was set by showPos to the list index the label shows, so clicking a row selects
        /// that record and re-centres the list on it.
        /// </summary>
        void ClickLableValue_Click(object sender, EventArgs e)
        {
            ClickableLabel  cLabel = (ClickableLabel)sender;
 
            _currentPos = cLabel.Position;
            showPos(_currentPos);
        }

        /// <summary>
        /// Rebuilds only the middle label, in the same format as showPos; the species code is
        /// converted to int for the name lookup.
        /// </summary>
        void refereshSelectedPos()
        {
            int speciesCode = Convert.ToInt32(_listOfBiPlants[_currentPos].GetValue(posSpeciesCode));
            _arrayOfLabels[3].Text  = _listOfBiPlants[_currentPos].GetValue(posPlantId) + " "  + 
                                        _listOfBiPlants[_currentPos].GetPlantName(speciesCode) + " " + 
                                        _listOfBiPlants[_currentPos].GetHeight(posHeight) + " dm (" + 
                                        _listOfBiPlants[_currentPos].GetNumberOfStems(posStems) + ")";
        }

        /// <summary>
        /// Slot i shows record currentPos - (3 - i), so up to three neighbours appear on each side
        /// of the selection. Example: with currentPos 1 and 5 records, slots 0 and 1 (indexes -2
        /// and -1) are hidden, slot 2 shows 0, slot 3 shows 1, and slots 4 to 6 show 2 to 4.
        /// </summary>
        void showPos(int currentPos)
        {
            int i = 0;

            // Update the screen
            foreach (ClickableLabel cLabel in _arrayOfLabels)
            {
                
                if ((currentPos - (3 - i) >= 0) & (currentPos - (3 - i) < _listOfBiPlants.Count))
                {
                    _arrayOfLabels[i].Position = currentPos - (3 - i);
                    _arrayOfLabels[i].Visible  = true;
                    int speciesCode = Convert.ToInt32(_listOfBiPlants[currentPos - (3 - i)].GetValue(posSpeciesCode));

                    _arrayOfLabels[i].Text  =   _listOfBiPlants[currentPos - (3 - i)].GetValue(posPlantId)      + " "  + 
                                                _listOfBiPlants[currentPos - (3 - i)].GetPlantName(speciesCode)  + " " + 
                                                _listOfBiPlants[currentPos - (3 - i)].GetHeight(posHeight)       + " dm (" + 
                                                _listOfBiPlants[currentPos - (3 - i)].GetNumberOfStems(posStems) + ")";

                }
                else
                {
                    // A hidden slot keeps its old Position and text.
                    _arrayOfLabels[i].Visible  = false;
                }
                
                // Color the selected position in the list
                if (i == 3)
                {
                    // The highlight colours are set only on slot 3, and only when a selected
                    // record exists.
                    if ((currentPos - (3 - i) >= 0) & (currentPos - (3 - i) < _listOfBiPlants.Count))
                    {
                        cLabel.BackColor    = Color.CornflowerBlue;
                        cLabel.ForeColor    = Color.Wheat;
                    }
                }
                i++;
            }

            // Enable/Disable buttons
            if (currentPos == (_listOfBiPlants.Count-1))
            {
                btnDown.Enabled           = false;
                btnDown.Invalidate();
            }
            else
            {
                btnDown.Enabled           = true;
                btnDown.Invalidate();
            }
            if (currentPos == 0)
            {
                btnUp.Enabled             = false;
                btnUp.Invalidate();
            }
            else
            {
                btnUp.Enabled             = true;
                btnUp.Invalidate();
            }
             
            // Disable the buttons of an empty list
            if (_listOfBiPlants.Count > 0)
            {
                btnRight.Enabled          = true;
                btnRemove.Enabled         = true;
            }
            else
            {
                btnRight.Enabled          = false;
                btnRemove.Enabled         = false;
            }
        }

        void movePos(int posToMove)
        {
            // A positive argument moves down one record; zero or negative moves up one. At either
            // end nothing changes and no redraw happens.
            if (posToMove > 0)
            {
                if (_currentPos < (_listOfBiPlants.Count - 1))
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

        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            Close();
        }

        void createNewBiPlant()
        {
            // The new record is initialised with the parent key and the current list before it is
            // appended, then selected as the last entry.
            PlantBi plantBi = new PlantBi(_project);
            plantBi.CreateNewPlantBi(_ruPlantGUID, _listOfBiPlants);

            _listOfBiPlants.Add(plantBi);
            _currentPos = _listOfBiPlants.Count - 1;
            showPos(_currentPos);
        }

        void removeBiPlant()
        {
            // The record is removed from the list only; the list without it is what Closing passes
            // to UpdateDatabase.
            if (MessageBox.Show("Delete selected PlantGroup?", "Information",  MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                if (_listOfBiPlants.Count > 0)
                {
                    _listOfBiPlants.RemoveAt(_currentPos);
                    // The selection moves to the previous record. Example: with 3 records and
                    // position 0 removed, -1 is clamped to 0, which now shows the former second
                    // record.
                    _currentPos--;
                    if (_currentPos < 0) _currentPos = 0;
                    showPos(_currentPos);

                }
            }

        }

        /// <summary>
        /// The caller must pass the record at _currentPos, because refereshSelectedPos redraws that
        /// index after the dialog returns.
        /// </summary>
        void openBiPlantForm(PlantBi selBiPlant)
        {
            // The wait cursor covers only the construction of the detail form; the modal dialog is
            // disposed once it closes.
            Cursor.Current  = Cursors.WaitCursor;
            FormPlantBi frmPlantBi = new FormPlantBi(_project, selBiPlant, _ruDescription);
            Cursor.Current  = Cursors.Default;

            frmPlantBi.ShowDialog();
            frmPlantBi.Dispose();

            refereshSelectedPos();
        }


        #endregion

		#region event functions
		
		/// <summary>
		/// KeyPreview is set, so these keys reach the form before its child controls. Left closes
		/// the form, and Right opens the selected record only when one exists.
		/// </summary>
		private void FormPlantBiList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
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
                Close();
            }
            if (e.KeyCode == Keys.Right)
            {
                if(_listOfBiPlants.Count>0)
                    openBiPlantForm(_listOfBiPlants[_currentPos]);
            }
            if (e.KeyCode == Keys.Return)
            {
            }
            if (e.KeyValue == 112)                  // Softkey F1 = create a new plant group
            {
                createNewBiPlant();
                openBiPlantForm(_listOfBiPlants[_currentPos]);
            }
            // Key value 113 removes the selected record after confirmation.
            if (e.KeyValue == 113)
            {
                removeBiPlant();
            }

        }

        /// <summary>
        /// The order matters: showPos needs the labels and column indexes from initControls, and
        /// the list read by InitValues.
        /// </summary>
        private void FormPlantBiList_Load(object sender, EventArgs e)
        {
            initControls();
            InitValues();
            _currentPos = 0;
            showPos(_currentPos);
        }

        #endregion

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(1);
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            Close();
        }

        private void btnAdd_MouseUp(object sender, MouseEventArgs e)
        {
            // createNewBiPlant leaves _currentPos on the new last entry, so the detail form opens
            // on the record just added.
            createNewBiPlant();
            openBiPlantForm(_listOfBiPlants[_currentPos]);
        }

        private void btnRemove_MouseUp(object sender, MouseEventArgs e)
        {
            removeBiPlant();
        }

        /// <summary>
        /// Every way of closing passes through here, and the whole working list is written for the
        /// parent key, including added records and leaving out removed ones.
        /// </summary>
        private void FormPlantBiList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DBSqlCePlantBi dbWrite = new DBSqlCePlantBi(_project);

            dbWrite.UpdateDatabase(_listOfBiPlants, _ruPlantGUID);


        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            // The count check prevents indexing into an empty list; the Ok button below does the
            // same.
            if (_listOfBiPlants.Count > 0)
                openBiPlantForm(_listOfBiPlants[_currentPos]);
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            if(_listOfBiPlants.Count>0)
                openBiPlantForm(_listOfBiPlants[_currentPos]);
        }
	}
}
