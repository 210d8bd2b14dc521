/*
 * Lets the user choose between the main stems and the group of other stems of one reference unit
 * plant, then opens the matching list dialog. Seven runtime labels form a scrolling window over
 * the choice list, with the current choice always drawn in the middle label. Up/down buttons,
 * arrow keys and label clicks change _currentPos, and showPos redraws the window and toggles the
 * arrow buttons. Right, Return and OK open a modal list for the current choice. Left and Close
 * read the stored main and other-stem counts and ask for confirmation before closing when either
 * is zero.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Microsoft.Win32;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormMainOrBiPlant : System.Windows.Forms.Form
    {
        #region fields

        private Label labelInfo;
        private PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private HardwareButton hwb1;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private PictureButton btnRight;
        /// <summary>
        /// Supplies the display width, used for scaling, and the column layouts used to read values
        /// out of the reference unit rows.
        /// </summary>
        private Project _project;
        private ReferenceUnit _referenceUnit;
        private ReferenceUnitPlant _referenceUnitPlant;

        /// <summary>
        /// Index into _listOfForms of the highlighted choice: 0 opens the main stem list and 1
        /// opens the other stems list.
        /// </summary>
        private int _currentPos;
        /// <summary>
        /// Created in initControls rather than by the designer, so Dispose below has to unhook and
        /// release them itself.
        /// </summary>
        private ClickableLabel[] _arrayOfLabels;
        private List<string> _listOfForms;

        #endregion


        #region Constructors

      

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Detaching ClickLableValue_Click before disposing each label stops a disposed label
            // from still holding a reference back to this form.
            if (disposing && _arrayOfLabels != null)
            {

                foreach (ClickableLabel control in _arrayOfLabels)
                {
                    control.Click -= ClickLableValue_Click;
                    control.Dispose();
                }
                _arrayOfLabels = null;

            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMainOrBiPlant));
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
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
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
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
            this.btnOk.TabIndex = 37;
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
            this.btnDown.TabIndex = 36;
            this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseUp);
            // 
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            this.hwb1.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.None;
            // 
            // btnUp
            // 
            this.btnUp.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonDisabled")));
            this.btnUp.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonEnabled")));
            this.btnUp.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonPress")));
            this.btnUp.Location = new System.Drawing.Point(199, 34);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(41, 106);
            this.btnUp.TabIndex = 35;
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
            this.btnClose.TabIndex = 34;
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
            this.btnRight.TabIndex = 52;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // FormMainOrBiPlant
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormMainOrBiPlant";
            this.Text = "FormMainOrBiPlant";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormMainOrBiPlant_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMainOrBiPlant_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion



        /// <summary>
        /// Only stores the rows; the labels and the list are built later, in the Load handler.
        /// </summary>
        public FormMainOrBiPlant(Project project, ReferenceUnit referenceUnit, ReferenceUnitPlant referenceUnitPlant)
        {
            InitializeComponent();
            labelInfo.Text = "Select:";

            _project = project;
            _referenceUnit = referenceUnit;
            _referenceUnitPlant = referenceUnitPlant;

           
        }



        #endregion

        #region Methods
        private void InitValues()
        {
         
            _listOfForms = new List<string>();
            _listOfForms.Add("Main Stem");
            _listOfForms.Add("Group of Other Stems ");
         
        }
        /// <summary>
        /// k is a whole-number scale factor taken from the display width: 240 gives 1 and 480 gives
        /// 2. With k = 1, label i sits at 34 + 35 * i, so label 3 is at 139, level with btnOk.
        /// Labels are 36 high on a 35 step, so neighbours overlap by one pixel.
        /// </summary>
        private void initControls()
        {
            int k = _project.DisplayWidth / 240;
            _arrayOfLabels = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                _arrayOfLabels[i].Top = 35 * i * k + 34 * k;
                _arrayOfLabels[i].Height = 36 * k;
                _arrayOfLabels[i].Width = 200 * k;
                _arrayOfLabels[i].Visible = true;
                _arrayOfLabels[i].Click += ClickLableValue_Click;
                // Position tells the click handler how far this label sits from the middle label,
                // index 3.
                _arrayOfLabels[i].Position = i;

            }

        }
        /// <summary>
        /// Label j shows item _currentPos + j - 3, so clicking it moves that item into the middle.
        /// For example, at position 0 a click on label 4 gives 0 - (3 - 4) = 1. Only visible labels
        /// hold an item, so a click always lands on a valid index.
        /// </summary>
        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            ClickableLabel label = (ClickableLabel)sender;

            _currentPos -= (3 - label.Position);
            showPos(_currentPos);
        }
        /// <summary>
        /// Moves one step down for a positive argument and one step up otherwise, and stops at
        /// either end of the list.
        /// </summary>
        private void movePos(int posToMove)
        {

            if (posToMove > 0)
            {
                if (_currentPos < _listOfForms.Count - 1)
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
        /// <summary>
        /// Fills the seven labels for the given position and hides every label whose item index
        /// falls outside the list.
        /// </summary>
        private void showPos(int currentPos)
        {

            int j = 0;

            foreach (ClickableLabel label in _arrayOfLabels)
            {

                // With position 0 and two items, only labels 3 and 4 get an index in range (0 and
                // 1), so labels 0 to 2 and 5 to 6 are hidden.
                if (currentPos - (3 - j) >= 0 & currentPos - (3 - j) < _listOfForms.Count)
                {
                    _arrayOfLabels[j].Visible = true;

                    _arrayOfLabels[j].Text = _listOfForms[currentPos - (3 - j)];
                }
                else
                {
                    _arrayOfLabels[j].Visible = false;
                }

                // Label 3 always shows the current choice, so only that label gets the highlight
                // colours. They are never reset, so they stay on it.
                if (j == 3)
                {
                    if (currentPos - (3 - j) >= 0 & currentPos - (3 - j) < _listOfForms.Count)
                    {

                        label.BackColor = Color.CornflowerBlue;
                        label.ForeColor = Color.Wheat;
                    }

                }
                j++;
            }




            // The arrow buttons are disabled at the matching end of the list. Invalidate makes the
            // PictureButton repaint with its enabled or disabled image.
            if (currentPos == _listOfForms.Count - 1)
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




        }
        #endregion

        /// <summary>
        /// initControls and InitValues must both run before showPos, which reads both the labels
        /// and the list.
        /// </summary>
        private void FormMainOrBiPlant_Load(object sender, EventArgs e)
        {
            initControls();
            InitValues();
            _currentPos = 0;
            showPos(_currentPos);
        }

        /// <summary>
        /// KeyPreview is set, so these keys reach the form even while a child control has focus.
        /// </summary>
        private void FormMainOrBiPlant_KeyDown(object sender, KeyEventArgs e)
        {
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
                CloseForm();
            }
            if (e.KeyCode == Keys.Right)
            {
                // Any position other than 0 or 1 opens nothing.
                if (_currentPos == 0)
                    selectPlantMain();
                else if (_currentPos == 1)
                    selectPlantBi();
            }
            if (e.KeyCode == Keys.Return)
            {
                if (_currentPos == 0)
                    selectPlantMain();
                else if (_currentPos == 1)
                    selectPlantBi();
            }
        }

        /// <summary>
        /// Asks the user before closing when the reference unit plant has no main stems, no other
        /// stems group, or neither. The form closes only when Yes is chosen, or at once when both
        /// counts are non-zero.
        /// </summary>
        private void CloseForm()
        {
            Dictionary<string, ColumnDesc> referenceUnitPlantDesc = _project.ReferenceUnitPlantDesc;

            // ColumnOrder is one-based while GetValue takes a zero-based index, hence the minus
            // one. The GUID is read from the plant row's GUID column.
            Guid referenceUnitPlantGuid = new Guid(_referenceUnitPlant.GetValue(referenceUnitPlantDesc["ReferenceUnitPlantGUID"].ColumnOrder - 1));
            DBSqlCeRead dBSqlCeRead = new DBSqlCeRead(_project);
            int numOfMain = dBSqlCeRead.GetNumberOfMainPlants(referenceUnitPlantGuid);
            int numOfBI = dBSqlCeRead.GetNumberOfBiPlants(referenceUnitPlantGuid);

            if (numOfMain == 0 && numOfBI == 0)
            {
                if (MessageBox.Show("No main stems and Oth. Stems group registred OK?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    this.Close();
            }
            else
                if (numOfMain == 0)
                {
                    if (MessageBox.Show("No main stems registred OK?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        this.Close();
                }
                else
                    if (numOfBI == 0)
                    {
                        if (MessageBox.Show("No Oth. Stems group registred OK?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                            this.Close();
                    }
                    else
                        this.Close();
        }
        /// <summary>
        /// Builds the main stem list for this plant GUID and the reference unit's plot number, then
        /// shows it modally.
        /// </summary>
        private void selectPlantMain()
        {
            Cursor.Current = Cursors.WaitCursor;
            Dictionary<string, ColumnDesc> referenceUnitPlantDesc = _project.ReferenceUnitPlantDesc;
            Guid referenceUnitPlantGuid = new Guid(_referenceUnitPlant.GetValue(referenceUnitPlantDesc["ReferenceUnitPlantGUID"].ColumnOrder - 1));
            Dictionary<string, ColumnDesc> referenceUnitDesc = _project.ReferenceUnitDesc;
            string referencePlotNr = _referenceUnit.GetValue(referenceUnitDesc["PlotNr"].ColumnOrder - 1);
            FormPlantMainList plantMainList = new FormPlantMainList(_project, referenceUnitPlantGuid, referencePlotNr, _referenceUnitPlant);
            // The wait cursor covers only the construction of the dialog and is cleared before
            // ShowDialog blocks.
            Cursor.Current = Cursors.Default;
            plantMainList.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is released here
            // once it returns.
            plantMainList.Dispose();
        }
        /// <summary>
        /// Works like selectPlantMain, but opens the other stems list, which is not given the plant
        /// row itself.
        /// </summary>
        private void selectPlantBi()
        {
            Cursor.Current = Cursors.WaitCursor;
            Dictionary<string, ColumnDesc> referenceUnitPlantDesc = _project.ReferenceUnitPlantDesc;
            Guid referenceUnitPlantGuid = new Guid(_referenceUnitPlant.GetValue(referenceUnitPlantDesc["ReferenceUnitPlantGUID"].ColumnOrder - 1));
            Dictionary<string, ColumnDesc> referenceUnitDesc = _project.ReferenceUnitDesc;
            string referencePlotNr = _referenceUnit.GetValue(referenceUnitDesc["PlotNr"].ColumnOrder - 1);
            FormPlantBiList plantBiList = new FormPlantBiList(_project, referenceUnitPlantGuid, referencePlotNr);
            Cursor.Current = Cursors.Default;
            plantBiList.ShowDialog();
            plantBiList.Dispose();

        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (_currentPos == 0)
                selectPlantMain();
            else if (_currentPos == 1)
                selectPlantBi();
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (_currentPos == 0)
                selectPlantMain();
            else if (_currentPos == 1)
                selectPlantBi();
        }

        /// <summary>
        /// Goes through the same count check and confirmation as the Left key.
        /// </summary>
        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            CloseForm();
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
