/*
 * Lists the main stems of one reference-unit plant on a small screen and lets the user browse,
 * add, delete and open them. On Load it builds seven clickable row labels, reads the plants for
 * the given plant GUID from the database into an in-memory list, and draws the rows around the
 * selected index, which is shown in the middle row. Arrow keys, two numeric key values and the
 * picture buttons all lead to movePos, createNewMainPlant, removeMainPlant, openPlantMainForm or
 * CloseForm, which share the list and _currentPos. Changes stay in memory until the form closes,
 * when the whole list is written back for the same GUID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Microsoft.WindowsCE.Forms;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormPlantMainList : Form
    {
        private System.Windows.Forms.Label labelInfo;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Releases the unmanaged resources used by the Form and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // The row labels are created in code rather than through the components container, so
            // their Click handlers are removed and the labels disposed here.
            if (disposing && (_arrayOfLabels != null))
            {
                foreach (ClickableLabel label in _arrayOfLabels)
                {
                    label.Click -= new System.EventHandler(this.ClickLableValue_Click);
                    label.Dispose();
                }

                _arrayOfLabels = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPlantMainList));
            this.labelInfo = new System.Windows.Forms.Label();
            this.btnRemove = new PictureButton();
            this.btnAdd = new PictureButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.hwb1 = new HardwareButton();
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
            this.btnRemove.TabIndex = 41;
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
            this.btnAdd.TabIndex = 40;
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
            this.hwb1.HardwareKey = HardwareKeys.None;
            // 
            // btnOk
            // 
            this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
            this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
            this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
            this.btnOk.Location = new System.Drawing.Point(199, 139);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(41, 36);
            this.btnOk.TabIndex = 39;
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
            this.btnDown.TabIndex = 38;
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
            this.btnUp.TabIndex = 37;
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
            this.btnClose.TabIndex = 36;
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
            this.btnRight.TabIndex = 44;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // FormPlantMainList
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
            this.Name = "FormPlantMainList";
            this.Text = "FormPlantMainList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormPlantMainList_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormPlantMainList_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPlantMainList_KeyDown);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Index into _listOfMainPlants of the selected plant, which showPos draws in the middle
        /// label (index 3).
        /// </summary>
        private int _currentPos;
        private List<PlantMain> _listOfMainPlants;
        /// <summary>
        /// Identifies the reference-unit plant whose main plants are loaded in InitValues and saved
        /// in FormPlantMainList_Closing.
        /// </summary>
        private System.Guid _ruPlantGUID;
        private Project _project;
        private string _ruDescription;
        /// <summary>
        /// 
        /// </summary>
        /// <param name="project"></param>
        /// <param name="ruPlantGUID"></param>
        /// <param name="ruDescription"></param>
        /// <param name="referenceUnitPlant"></param>
        public FormPlantMainList(Project project, System.Guid ruPlantGUID, string ruDescription, ReferenceUnitPlant referenceUnitPlant)
        {
            // Must run before labelInfo.Text is set, because InitializeComponent creates
            // labelInfo.
            InitializeComponent();

            _project = project;
            _ruDescription = ruDescription;
            labelInfo.Text = "List of Main Stems: " + ruDescription;
            _ruPlantGUID = ruPlantGUID;
            _referenceUnitPlant = referenceUnitPlant;
        }

        private PictureButton btnRemove;
        private PictureButton btnAdd;
        private PictureBox pictureBox1;
        private HardwareButton hwb1;
        /// <summary>
        /// Seven row labels built by initControls; each stores in Position the list index it
        /// currently shows, so a click can select that plant.
        /// </summary>
        private ClickableLabel[] _arrayOfLabels;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        private PictureButton btnClose;

        void FormPlantMainList_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.KeyCode == System.Windows.Forms.Keys.Up)
            {
                movePos(-1);
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Down)
            {
                movePos(1);
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Left)
            {
                CloseForm();
            }

            if (e.KeyCode == System.Windows.Forms.Keys.Right)
            {
                // Opening is skipped when the list is empty, because _currentPos would index
                // nothing.
                if (_listOfMainPlants.Count > 0) openPlantMainForm(_listOfMainPlants[_currentPos]);
            }

            // Key value 112 appends a new main plant, selects it and opens it straight away in the
            // detail form, the same as the Add button.
            if (e.KeyValue == 112)
            {
                createNewMainPlant();
                openPlantMainForm(_listOfMainPlants[_currentPos]);
            }

            //Remove
            if (e.KeyValue == 113)
            {
                removeMainPlant();
            }
        }

        private void FormPlantMainList_Load(object sender, EventArgs e)
        {
            initControls();
            // The labels must exist before showPos runs, and the list must be loaded, so
            // initControls and InitValues come first.
            InitValues();

            _currentPos = 0;
            showPos(_currentPos);
        }

        private void InitValues()
        {
            DBSqlCeRead dbReader = new DBSqlCeRead(_project);
            _listOfMainPlants = dbReader.GetAllMainPlants(_ruPlantGUID);
        }

        private int posPlantId;
        private int posSpeciesCode;
        private int posHeight;
        private void initControls()
        {
            // Integer scale factor from the display width against a 240-pixel layout: a width of
            // 240 or 320 gives 1, a width of 480 gives 2.
            int diff = _project.DisplayWidth / 240;

            _arrayOfLabels = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                // Rows are 35 units apart but 36 tall, so bordered labels overlap by one pixel;
                // with a factor of 1, row 0 sits at 34 and row 6 at 244.
                _arrayOfLabels[i].Top = (35 * i * diff) + (34 * diff);
                _arrayOfLabels[i].Height = 36 * diff;
                _arrayOfLabels[i].Width = 200 * diff;
                _arrayOfLabels[i].Visible = true;
                _arrayOfLabels[i].Click += new System.EventHandler(this.ClickLableValue_Click);
            }

            //Hitta positioner för de kolumner som ska visas
            Dictionary<string, ColumnDesc> _colMainPlantDesc = _project.PlantMainDesc;
            // ColumnOrder is 1-based while GetValue takes a 0-based index, so one is subtracted; a
            // column with order 1 is read at index 0.
            posPlantId = _colMainPlantDesc["PlantId"].ColumnOrder - 1;
            posSpeciesCode = _colMainPlantDesc["SpeciesCode"].ColumnOrder - 1;
            posHeight = _colMainPlantDesc["Height"].ColumnOrder - 1;
        }

        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            ClickableLabel selectedLabel = (ClickableLabel)sender;
            _currentPos = selectedLabel.Position;
            showPos(_currentPos);
        }

        /// <summary>
        /// Rewrites only the middle label, which holds the selected plant, after the detail form
        /// may have changed its values.
        /// </summary>
        private void refereshSelectedPos()
        {
            //Uppdatera text för vald position i listan
            int speciesCode = Convert.ToInt32(_listOfMainPlants[_currentPos].GetValue(posSpeciesCode));
            _arrayOfLabels[3].Text = _listOfMainPlants[_currentPos].GetValue(posPlantId) + " " + _listOfMainPlants[_currentPos].GetPlantName(speciesCode) + " " +
                _listOfMainPlants[_currentPos].GetHeight(posHeight) + " dm";

        }

        /// <summary>
        /// Label pos shows the plant at currentPos - (3 - pos), a window from currentPos - 3 to
        /// currentPos + 3. For example, with currentPos 1 and five plants, labels 0 and 1 are
        /// hidden (indexes -2 and -1) and labels 2 to 6 show plants 0 to 4.
        /// </summary>
        private void showPos(int currentPos)
        {
            int pos = 0;
            foreach (ClickableLabel label in _arrayOfLabels)
            {
                //visa aktuell plantor
                if ((currentPos - (3 - pos) >= 0) & ((currentPos - (3 - pos)) < _listOfMainPlants.Count))
                {
                    _arrayOfLabels[pos].Position = currentPos - (3 - pos); 
                    _arrayOfLabels[pos].Visible = true;

                    int speciesCode = Convert.ToInt32(_listOfMainPlants[currentPos - (3 - pos)].GetValue(posSpeciesCode));
                    _arrayOfLabels[pos].Text = _listOfMainPlants[currentPos - (3 - pos)].GetValue(posPlantId) + " " + _listOfMainPlants[currentPos - (3 - pos)].GetPlantName(speciesCode) + " " +
                        _listOfMainPlants[currentPos - (3 - pos)].GetHeight(posHeight) + " dm";
                }
                else
                {
                    _arrayOfLabels[pos].Visible = false;
                }

                // Only the middle label is recoloured, and only when it shows a plant; the other
                // labels are never given these colours.
                if ((pos == 3) & ((currentPos - (3 - pos) >= 0) & ((currentPos - (3 - pos)) < _listOfMainPlants.Count)))
                {
                    label.BackColor = Color.CornflowerBlue;
                    label.ForeColor = Color.Wheat;
                }
                pos++;
            }

            // Visa knappar
            if (currentPos == (_listOfMainPlants.Count - 1))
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

            // Opening and deleting need a selected plant, so those buttons are enabled only when
            // the list holds at least one.
            if (_listOfMainPlants.Count > 0)
            {
                btnRight.Enabled = true;
                btnRemove.Enabled = true;
            }
            else
            {
                btnRight.Enabled = false;
                btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Moves by one step in the sign of posToMove, whatever its size, and does nothing at
        /// either end of the list.
        /// </summary>
        private void movePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < (_listOfMainPlants.Count - 1))
                {
                    _currentPos += 1;
                    showPos(_currentPos);
                }
            }
            else
            {
                if (_currentPos > 0)
                {
                    _currentPos -= 1;
                    showPos(_currentPos);
                }
            }
        }
        private FormPlantMain _formPlantMain;
        private void selectTree()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            FormPlantMain formPlantMain = new FormPlantMain(_project, _listOfMainPlants[_currentPos], _ruDescription);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            formPlantMain.ShowDialog();
            formPlantMain.Dispose();
        }
        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// CreateNewPlantMain is given the existing list before the new plant is appended; the new
        /// plant is then selected as the last entry.
        /// </summary>
        private void createNewMainPlant()
        {
            PlantMain newMainPlant = new PlantMain(_project);
            newMainPlant.CreateNewPlantMain(_ruPlantGUID, _listOfMainPlants);
            _listOfMainPlants.Add(newMainPlant);
            _currentPos = _listOfMainPlants.Count - 1;
            showPos(_currentPos);
        }


        /// <summary>
        /// Raised by the open FormPlantMain through CreateNewMainPlantCallback: it adds and selects
        /// a new plant here and then hands it to the still-open detail form so that form switches
        /// to it.
        /// </summary>
        private void createNewMainPlantCallBack()
        {
            PlantMain newMainPlant = new PlantMain(_project);
            newMainPlant.CreateNewPlantMain(_ruPlantGUID, _listOfMainPlants);
            _listOfMainPlants.Add(newMainPlant);
            _currentPos = _listOfMainPlants.Count - 1;
            showPos(_currentPos);
            _formPlantMain.RefereshData(_listOfMainPlants[_currentPos]);

        }

        /// <summary>
        /// Deletes only from the in-memory list; the database sees the change when the form closes.
        /// The selection moves to the previous plant and is held at 0, so removing index 0 of three
        /// plants leaves the old index 1 selected at 0.
        /// </summary>
        private void removeMainPlant()
        {
            if (MessageBox.Show("Delete selected MainPlant?", "Information",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                if (_listOfMainPlants.Count > 0)
                {
                    _listOfMainPlants.RemoveAt(_currentPos);
                    _currentPos--;
                    if (_currentPos < 0) _currentPos = 0;
                    showPos(_currentPos);
                }
            }
        }

        /// <summary>
        /// The callback is attached only while the modal dialog is shown, so a new plant requested
        /// from the detail form lands in this list. If that happens, _currentPos points at the new
        /// plant when the middle row is refreshed.
        /// </summary>
        private void openPlantMainForm(PlantMain selMainPlant)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            _formPlantMain = new FormPlantMain(_project, selMainPlant, _ruDescription);

            _formPlantMain.CreateNewMainPlantCallback += new FormPlantMain.CreateNewMainPlant(createNewMainPlantCallBack);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            _formPlantMain.ShowDialog();

            _formPlantMain.CreateNewMainPlantCallback -= new FormPlantMain.CreateNewMainPlant(createNewMainPlantCallBack);
            _formPlantMain.Dispose();

            refereshSelectedPos();
        }

        private void btnRemove_MouseUp(object sender, MouseEventArgs e)
        {
            removeMainPlant();
        }

        private void btnAdd_MouseUp(object sender, MouseEventArgs e)
        {
            createNewMainPlant();
            openPlantMainForm(_listOfMainPlants[_currentPos]);
        }


        /// <summary>
        /// Passes the whole list with the reference-unit GUID to UpdateDatabase on every close,
        /// which is how adds, edits and removals made here are saved.
        /// </summary>
        private void FormPlantMainList_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DBSqlCePlantMain dbPlantMainList = new DBSqlCePlantMain(_project);
            dbPlantMainList.UpdateDatabase(_listOfMainPlants, _ruPlantGUID);
        }

        private PictureButton btnRight;
        private ReferenceUnitPlant _referenceUnitPlant;

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (_listOfMainPlants.Count > 0) openPlantMainForm(_listOfMainPlants[_currentPos]);
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (_listOfMainPlants.Count > 0) openPlantMainForm(_listOfMainPlants[_currentPos]);
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// FormControl checks the number of main plants against the reference-unit plant. With no
        /// errors the form closes at once; with errors the check dialog is shown and the form
        /// closes only if ContainsErrors is false afterwards.
        /// </summary>
        private void CloseForm()
        {
            FormControl frm = new FormControl( _project );
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            frm.CheckNumerOfMainPlants(_listOfMainPlants, _referenceUnitPlant);
            if (frm.NumberOferrors > 0)
            {
                frm.ShowDialog();
                frm.Dispose();
                if (!frm.ContainsErrors()) Close();
            }
            else
            {
                frm.Dispose();
                Close();
            }
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(1);
        }
    }
}
