/*
 * Shows a small scrolling menu of three data-entry choices for a project and reference unit, and
 * opens the chosen one as a modal dialog. On Load, seven labels are built at runtime, the menu
 * entries are filled in and the window is drawn at index 0. The Up/Down buttons and keys, or a tap
 * on a label, change _currentPos and redraw through showPos. The Ok and Right buttons and the
 * Right and Return keys all run selectForm, which maps _currentPos to a dialog. btnClose and the
 * Left key close this form.
 */
namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.WindowsCE.Forms;
    using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
    using System.ComponentModel;
    using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
    using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

    public class FormPlantTreeDead : Form
    {
        #region Fields (14) 

        /// <summary>
        /// Seven labels form a window onto the menu, and label 3 is the fixed highlight slot, so
        /// label j shows entry _currentPos - (3 - j).
        /// </summary>
        private ClickableLabel[] _arrayOfLabels;
        /// <summary>
        /// Index into _listOfForms of the highlighted entry; movePos keeps it between 0 and Count -
        /// 1.
        /// </summary>
        private int _currentPos;
        private List<string> _listOfForms;
        private Project _project;
        private ReferenceUnit _referenceUnit;
        private IContainer components = null;
        private Label labelInfo;
        private HardwareButton hwb1;
        private PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private PictureButton btnRight;


        #endregion Fields 
        #region Constructors (1) 

        /// <summary>
        /// Project and reference unit are only stored here; the display width is read from the
        /// project in Load, and both are passed to each dialog.
        /// </summary>
        public FormPlantTreeDead(Project project, ReferenceUnit referenceUnit)
        {
            this.InitializeComponent();
            labelInfo.Text = "Select: ";
            _project = project;
            _referenceUnit = referenceUnit;
        }

        #endregion Constructors 
        #region Methods (17) 

        // Private Methods (17) 

        private void initControls()
        {
            // Integer scale factor from the display width against the 240-pixel design width: 240
            // gives 1 and 480 gives 2, while any width under 240 gives 0 and so zero-sized labels.
            int multiplier = this._project.DisplayWidth / 240;
            _arrayOfLabels = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new System.Drawing.Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                // Rows start below the 34-pixel header and step 35 while being 36 tall, so
                // neighbouring borders overlap by one pixel; with multiplier 1, label 3 sits at
                // top 139, level with btnOk.
                _arrayOfLabels[i].Top = 35 * i * multiplier + (34 * multiplier);
                _arrayOfLabels[i].Height = 36 * multiplier;
                _arrayOfLabels[i].Width = 200 * multiplier;
                _arrayOfLabels[i].Visible = true;
                _arrayOfLabels[i].Click += new EventHandler(ClickLableValue_Click);
                // Position tells the click handler which slot was tapped.
                _arrayOfLabels[i].Position = i;
            }
        }
        
        void ClickLableValue_Click(object sender, EventArgs e)
        {
            ClickableLabel l = (ClickableLabel)sender;
            // Brings the tapped slot's entry into the highlight: at position 0, tapping label 4
            // (showing entry 1) gives 0 - (3 - 4) = 1. Labels for out-of-range entries are hidden,
            // so a tap always lands on a valid index.
            _currentPos=_currentPos-(3-l.Position);
            this.showPos(_currentPos);
        }

        private void movePos(int posToMove)
        {
            // Only the sign matters: each call moves one step, and at either end of the list
            // nothing changes and no redraw happens.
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

        private void showPos(int currentPos)
        {
            int j = 0;
            foreach (ClickableLabel l in _arrayOfLabels)
            {

                // Shows label j only if its entry index exists; at position 0, labels 0 to 2 map
                // to -3 to -1 and are hidden.
                if (currentPos - (3 - j) >= 0 & currentPos - (3 - j) < _listOfForms.Count)
                {

                    _arrayOfLabels[j].Visible = true;
                    _arrayOfLabels[j].Text = _listOfForms[currentPos - (3 - j)];
                }
                else
                    _arrayOfLabels[j].Visible = false;

                // Highlight colours go on slot 3 only, and only when the list has at least three
                // entries; they are never reset, since slot 3 always holds the current entry.
                if (_listOfForms.Count >= 3)
                    if (j == 3)
                    {
                        l.BackColor = Color.CornflowerBlue;
                        l.ForeColor = System.Drawing.Color.Wheat;
                    }
                j++;
            }
            // Disables whichever arrow would move past an end; Invalidate makes the picture button
            // repaint with its enabled or disabled image.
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

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so these keys reach the form even when a child
        /// control has focus.
        /// </summary>
        private void FormPlantTreeDead_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
                movePos(-1);
            if (e.KeyCode == Keys.Down)
                movePos(1);
            if (e.KeyCode == Keys.Left)
                Close();
            if (e.KeyCode == Keys.Right)
                selectForm();
            if (e.KeyCode == Keys.Return)
                selectForm();
        }

        private void InitValues()
        {
            // Entry order must match the index checks in selectForm.
            _listOfForms = new List<string>();
            _listOfForms.Add("Caliper Plot");
            _listOfForms.Add("Regeneration Plot");
            _listOfForms.Add("Site Data");
        }

        private void FormPlantTreeDead_Load(object sender, EventArgs e)
        {
            // Order matters: showPos needs both the labels and the list, and initControls reads
            // _project, which the constructor set.
            initControls();
            InitValues();
            _currentPos = 0;
            showPos(_currentPos);
        }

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

        private void selectReferenceUnitPlant()
        {
            // The wait cursor covers only the dialog's construction; it is reset before ShowDialog
            // blocks until the dialog closes, and the dialog is then disposed.
            Cursor.Current = Cursors.WaitCursor;
            FormReferenceUnitPlant f = new FormReferenceUnitPlant(_project, _referenceUnit);
            Cursor.Current = Cursors.Default;
            f.ShowDialog();
            f.Dispose();
        }

        private void selectReferenceUnitTree()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Forces a collection before building the dialog and again after disposing it.
            GC.Collect();
            FormReferenceUnitTree f = new FormReferenceUnitTree(_project, _referenceUnit);
            Cursor.Current = Cursors.Default;
            f.ShowDialog();
            f.Dispose();
            GC.Collect();
        }

        private void selectSiteData()
        {
            Cursor.Current = Cursors.WaitCursor;
            GC.Collect();
            FormReferenceUnitSiteData f = new FormReferenceUnitSiteData(_project, _referenceUnit);
            Cursor.Current = Cursors.Default;
            f.ShowDialog();
            f.Dispose();
            f = null;
            GC.Collect();
        }

        private void selectTreatmentHistory()
        {
            Cursor.Current = Cursors.WaitCursor;
            FormTreatmentHistoryList f = new FormTreatmentHistoryList(_project, _referenceUnit);
            Cursor.Current = Cursors.Default;
            f.ShowDialog();
            f.Dispose();
            f = null;
        }

        private void selectSitePosition()
        {
            Cursor.Current = Cursors.WaitCursor;
            FormSitePositionList f = new FormSitePositionList(_project, _referenceUnit);
            Cursor.Current = Cursors.Default;
            f.ShowDialog();
            f.Dispose();
        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            selectForm();
        }

        private void selectForm()
        {
            // Index 0 ("Caliper Plot") opens the tree form, 1 the plant form and 2 site data; any
            // other value does nothing.
            if (_currentPos== 0)
                this.selectReferenceUnitTree();
            else if (_currentPos== 1)
                this.selectReferenceUnitPlant();

            //reference Unit Site data
            else if (_currentPos == 2)
                this.selectSiteData();
        }

        #endregion Methods 

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            selectForm();
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The runtime labels aren't in components, so they are unhooked and disposed here;
            // nulling the array makes a second Dispose skip this step.
            if (disposing && (_arrayOfLabels != null))
            {
                foreach (ClickableLabel l in _arrayOfLabels)
                {
                    l.Click -= new EventHandler(ClickLableValue_Click);
                    l.Dispose();

                }
                _arrayOfLabels = null;


            }
            base.Dispose(disposing);
        }


      


        /// <summary>
        /// Lays out a 240x320 client area; btnUp, btnOk and btnDown are stacked at x=199, just
        /// right of the 200-wide labels, and hwb1 is tied to the form with no hardware key
        /// assigned.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPlantTreeDead));
            this.labelInfo = new System.Windows.Forms.Label();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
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
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            this.hwb1.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.None;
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
            this.btnOk.TabIndex = 31;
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
            this.btnDown.TabIndex = 30;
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
            this.btnUp.TabIndex = 29;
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
            this.btnClose.TabIndex = 28;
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
            this.btnRight.TabIndex = 50;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // FormPlantTreeDead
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
            this.Name = "FormPlantTreeDead";
            this.Text = "FormPlantTreeDead";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormPlantTreeDead_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPlantTreeDead_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
