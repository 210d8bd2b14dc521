/*
 * Shows the trees of one plot as a list of seven clickable labels, with the selected tree always
 * in the middle label. The user can move the selection, add or remove trees, and open a tree in a
 * modal detail form. The trees are loaded from the database in the Load handler and held in
 * _listOfTrees. Additions, edits and removals reach the database only when CloseForm writes the
 * whole list back. Caliper readings arrive by callback and become new trees; distance-meter
 * readings are buffered after btnStartLogDME is pressed, averaged, and written into the selected
 * tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using CustomControls = Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Sound = Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Sound;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormTreeList : Form
    {
        #region Member variables
        private System.Windows.Forms.Label labelInfo;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnRemove;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnAdd;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnOk;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnDown;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnUp;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnClose;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnRight;
        private System.Windows.Forms.Label lblLastDist;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnHme;
        private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnStartLogDME;
        private System.Windows.Forms.Label lblReceive;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Identifies the plot; it selects which trees InitValues loads and which plot CloseForm
        /// writes back.
        /// </summary>
        private Guid _ruTreeGUID;
        private Project _project;
        private CaliperTree _caliperTree;
        private DMETree _dmeTree;
        /// <summary>
        /// Buffer of distance-meter readings waiting to be averaged. It is emptied when logging
        /// starts and when averaging returns a difference message.
        /// </summary>
        private List<DMETree> _listOfDmeTree;
        /// <summary>
        /// Seven row labels. Slot 3 always shows the tree at _currentPos, slots 0 to 2 show the
        /// three trees before it, and slots 4 to 6 show the three after it.
        /// </summary>
        private CustomControls.ClickableLabel[] _arrayOfLabels;
        /// <summary>
        /// Index of the selected tree in _listOfTrees. It stays 0 while the list is empty.
        /// </summary>
        private int _currentPos;
        private List<Tree> _listOfTrees;
        /// <summary>
        /// These pos fields are zero-based column indexes into a Tree's values, computed once in
        /// initControls as ColumnOrder - 1.
        /// </summary>
        private int posTreeGUID;
        private int posTreeId;
        private int posSpeciesCode;
        private int posDiameter;
        private int posIsSampleTree;
        private int posDistA;
        private int posDistB;
        private int posDistC;
        private int posAngle;
        private int posDistance;
        private int posXCoordinate;
        private int posYCoordinate;
        /// <summary>
        /// GUIDs of sample trees already checked; showPos paints their labels green.
        /// </summary>
        private List<Guid> _lisOfCheckedSampleTrees;
        /// <summary>
        /// Highest sample tree id for this plot, read once on load and passed to Tree.CreateNewTree
        /// for every new tree.
        /// </summary>
        private int _sampleTreeIdMax;
        private int _dmePackageReceived = 0;
        /// <summary>
        /// Gate for SaveDmeTree. Readings are ignored while this is false. btnStartLogDME sets it
        /// true, and it goes back to false once an averaged reading has been stored in a tree.
        /// </summary>
        private bool _ReceiveDmePackages = false;
        private int _PosTexNumberOfValues = 3;                 // Number of values in TEX packages
        /// <summary>
        /// Passed on to FormBasalArea when the form closes.
        /// </summary>
        private ReferenceUnit _selectedReferenceunit;
        #endregion
        #region ComponentDesigner generated code
        /// <summary>
        /// Unhooks the label click handlers before disposing the labels, and removes the device
        /// callbacks that initControls added to the project's units. Removing works with a new
        /// delegate because delegates with the same target and method compare equal. _project must
        /// already be set, which the constructor guarantees.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (_arrayOfLabels != null))
            {
                foreach (CustomControls.ClickableLabel cb in _arrayOfLabels)
                {
                    cb.Click -= ClickLableValue_Click;
                    cb.Dispose();
                }
                _arrayOfLabels = null;
            }
            if (disposing && _project.CaliperUnit.UpdateCaliperTreeCallback != null)
            {
                _project.CaliperUnit.UpdateCaliperTreeCallback -= new Caliper.UpdateCaliperTree(CollectTree);
            }
            if (disposing && _project.DMEUnit.IsOpen)
            {
                _project.DMEUnit.UpdateDmeTreeCallback -= new DME.UpdateDmeTree(CollectDME);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the fixed controls for a 240 by 320 client area. The seven tree rows are not
        /// created here; initControls builds them at run time.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreeList));
            this.labelInfo = new System.Windows.Forms.Label();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblLastDist = new System.Windows.Forms.Label();
            this.lblReceive = new System.Windows.Forms.Label();
            this.btnStartLogDME = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnHme = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnRight = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnRemove = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnAdd = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.labelInfo.Location = new System.Drawing.Point(1, 4);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(178, 25);
            // 
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            this.hwb1.HardwareKey = Microsoft.WindowsCE.Forms.HardwareKeys.None;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(121, 279);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(118, 41);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblLastDist
            // 
            this.lblLastDist.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblLastDist.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblLastDist.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lblLastDist.Location = new System.Drawing.Point(121, 280);
            this.lblLastDist.Name = "lblLastDist";
            // 23 high: Mono draws no text in a label lower than its font's line height.
            this.lblLastDist.Size = new System.Drawing.Size(77, 23);
            // 
            // lblReceive
            // 
            this.lblReceive.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.lblReceive.Location = new System.Drawing.Point(185, 4);
            this.lblReceive.Name = "lblReceive";
            this.lblReceive.Size = new System.Drawing.Size(51, 25);
            this.lblReceive.Text = "R";
            this.lblReceive.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnStartLogDME
            // 
            this.btnStartLogDME.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnStartLogDME.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnStartLogDME.ImageButtonDisabled")));
            this.btnStartLogDME.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnStartLogDME.ImageButtonEnabled")));
            this.btnStartLogDME.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnStartLogDME.ImageButtonPress")));
            this.btnStartLogDME.Location = new System.Drawing.Point(160, 279);
            this.btnStartLogDME.Name = "btnStartLogDME";
            this.btnStartLogDME.Size = new System.Drawing.Size(40, 41);
            this.btnStartLogDME.TabIndex = 51;
            this.btnStartLogDME.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnStartLogDME_MouseUp);
            // 
            // btnHme
            // 
            this.btnHme.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnHme.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnHme.ImageButtonDisabled")));
            this.btnHme.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnHme.ImageButtonEnabled")));
            this.btnHme.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnHme.ImageButtonPress")));
            this.btnHme.Location = new System.Drawing.Point(120, 279);
            this.btnHme.Name = "btnHme";
            this.btnHme.Size = new System.Drawing.Size(41, 41);
            this.btnHme.TabIndex = 47;
            this.btnHme.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnHme_MouseUp);
            // 
            // btnRight
            // 
            this.btnRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnRight.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonDisabled")));
            this.btnRight.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonEnabled")));
            this.btnRight.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonPress")));
            this.btnRight.Location = new System.Drawing.Point(199, 279);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(41, 41);
            this.btnRight.TabIndex = 44;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnRemove.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonDisabled")));
            this.btnRemove.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonEnabled")));
            this.btnRemove.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRemove.ImageButtonPress")));
            this.btnRemove.Location = new System.Drawing.Point(80, 279);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(41, 41);
            this.btnRemove.TabIndex = 33;
            this.btnRemove.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRemove_MouseUp);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnAdd.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnAdd.ImageButtonDisabled")));
            this.btnAdd.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnAdd.ImageButtonEnabled")));
            this.btnAdd.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnAdd.ImageButtonPress")));
            this.btnAdd.Location = new System.Drawing.Point(40, 279);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(41, 41);
            this.btnAdd.TabIndex = 32;
            this.btnAdd.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnAdd_MouseUp);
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
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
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
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 279);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 28;
            this.btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseDown);
            // 
            // FormTreeList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.lblReceive);
            this.Controls.Add(this.btnStartLogDME);
            this.Controls.Add(this.btnHme);
            this.Controls.Add(this.lblLastDist);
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
            this.Name = "FormTreeList";
            this.Text = "FormTreeList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormTreeList_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormTreeList_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTreeList_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion
        #region Constructors
        /// <summary>
        /// Only stores its arguments. Trees, labels and callbacks are set up later in
        /// FormTreeList_Load, so _listOfTrees is null until the form loads.
        /// </summary>
        public FormTreeList(Project project, ReferenceUnit selectedReferenceunit, Guid ruTreeGUID, string ruDescription)
        {
            InitializeComponent();
            _selectedReferenceunit = selectedReferenceunit;
            labelInfo.Text = "Tree list Plot: " + ruDescription;
            _project = project;
            _ruTreeGUID = ruTreeGUID;
            _listOfDmeTree = new List<DMETree>();
        }
        #endregion
        #region Event handling methods
        /// <summary>
        /// KeyPreview is set, so the form sees these keys before the focused child. Up and Down
        /// move the selection by one and Left closes and saves. Right and Return open the selected
        /// tree. Key value 112 adds a tree and opens it as new, and 113 removes the selected tree.
        /// </summary>
        private void FormTreeList_KeyDown(object sender, KeyEventArgs e)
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
                // The guard keeps an empty list from being indexed.
                if (_listOfTrees.Count > 0) openTreeForm(_listOfTrees[_currentPos], false);
            }
            if (e.KeyCode == Keys.Return)
            {
                if (_listOfTrees.Count > 0) openTreeForm(_listOfTrees[_currentPos], false);
            }
            if (e.KeyValue == 112)
            {              
                createNewTree();
                openTreeForm(_listOfTrees[_currentPos], true);
            }
            if (e.KeyValue == 113)
            {
                removeTree();
            }
        }       
        /// <summary>
        /// The order matters. initControls must build the labels and column indexes before showPos
        /// uses them, and InitValues must fill _listOfTrees before showPos reads it.
        /// </summary>
        private void FormTreeList_Load(object sender, EventArgs e)
        {
            initControls();
            InitValues();
            _currentPos = 0;
            showPos(_currentPos);
        }
        /// <summary>
        /// Runs three queries for this plot: all trees, the GUIDs of checked sample trees, and the
        /// highest id in the TreeSample table.
        /// </summary>
        private void InitValues()
        {
            DBSqlCeRead sqlCe = new DBSqlCeRead(_project);
            _listOfTrees = sqlCe.GetAllTrees(_ruTreeGUID);
            _lisOfCheckedSampleTrees = sqlCe.GetAllCheckedSampleTrees(_ruTreeGUID);
            _sampleTreeIdMax = sqlCe.GetMaxTreeId("TreeSample", _ruTreeGUID);
        }
        /// <summary>
        /// Sizes the rows by integer division of the display width by 240. For example, width 480
        /// gives fact 2 and doubles every size, while width 320 still gives 1.
        /// </summary>
        private void initControls()
        {
            int fact = _project.DisplayWidth / 240;
            _arrayOfLabels = new CustomControls.ClickableLabel[7];        //Initiera array med 7 platser

            lblReceive.Visible = false;
            // The HME and DME buttons are hidden when no COM port is configured for them. The
            // receive indicator is shown, empty, only when a DME port exists.
            if (_project.ComPort_HME == string.Empty) this.btnHme.Visible = false;
            if (_project.ComPort_DME == string.Empty) this.btnStartLogDME.Visible = false;
            else
            {
                lblReceive.Visible = true;
                lblReceive.Text = string.Empty;
            }
            // Sets how many DME readings are averaged into one value; the project setting replaces
            // the default of 3.
            _PosTexNumberOfValues = _project.PosTexNumberOfValues;
            
            for (int i = 0; i < 7; i++)                   //Loopa 7 varv
            {
                _arrayOfLabels[i] = new CustomControls.ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new Font("Tahoma", 12F, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                // With fact 1, row i starts at 34 + 35*i. Row 0 is at 34 and row 6 at 244, ending
                // at 280 just above the bottom buttons. Each row is 36 high, so neighbouring rows
                // share one pixel of border.
                _arrayOfLabels[i].Top = 35 * i * fact + 34 * fact;
                _arrayOfLabels[i].Height = 36 * fact;
                _arrayOfLabels[i].Width = 200 * fact;
                _arrayOfLabels[i].Visible = true;
                _arrayOfLabels[i].Click += new System.EventHandler(this.ClickLableValue_Click);
            }

            Dictionary<string, ColumnDesc> columnDescDic = _project.TreeDesc;
            // ColumnOrder is one-based, so 1 is subtracted to index GetValue and SetValue. If any
            // of these names is missing from TreeDesc, the dictionary lookup throws.
            posTreeId = columnDescDic["TreeId"].ColumnOrder - 1;
            posSpeciesCode = columnDescDic["SpeciesCode"].ColumnOrder - 1;
            posDiameter = columnDescDic["Diameter"].ColumnOrder - 1;
            posIsSampleTree = columnDescDic["IsSampleTree"].ColumnOrder - 1;
            posDistA = columnDescDic["DistA"].ColumnOrder - 1;
            posDistB = columnDescDic["DistB"].ColumnOrder - 1;
            posDistC = columnDescDic["DistC"].ColumnOrder - 1;
            posAngle = columnDescDic["Angle"].ColumnOrder - 1;
            posTreeGUID = columnDescDic["TreeGUID"].ColumnOrder - 1;
            posDistance = columnDescDic["Distance"].ColumnOrder - 1;
            posXCoordinate = columnDescDic["XCoordinate"].ColumnOrder - 1;
            posYCoordinate = columnDescDic["YCoordinate"].ColumnOrder - 1;
            
            // Callbacks are attached only to units that are open, so closed devices never call
            // into this form.
            if (_project.CaliperUnit.IsOpen)
            {
                _project.CaliperUnit.UpdateCaliperTreeCallback += new Caliper.UpdateCaliperTree(CollectTree);
            }
            if (_project.DMEUnit.IsOpen)
            {
                _project.DMEUnit.UpdateDmeTreeCallback += new DME.UpdateDmeTree(CollectDME);
            }
        }
        /// <summary>
        /// showPos sets each label's Position to the index of the tree it shows. Clicking a label
        /// selects that tree and re-centres the list on it.
        /// </summary>
        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            CustomControls.ClickableLabel cb = (CustomControls.ClickableLabel)sender;
            _currentPos = cb.Position;
            showPos(_currentPos);
        }
        /// <summary>
        /// The reading is handed over through the _caliperTree field. Invoke then runs
        /// SaveCaliperTree on the thread that owns the form and waits for it, so controls are only
        /// touched there.
        /// </summary>
        private void CollectTree(CaliperTree calTree)
        {
            _caliperTree = calTree;
            this.Invoke(new EventHandler(SaveCaliperTree));
        }
        /// <summary>
        /// This handler works the same way as CollectTree, using the _dmeTree field and
        /// SaveDmeTree.
        /// </summary>
        private void CollectDME(DMETree dmeTree)
        {
            _dmeTree = dmeTree;
            this.Invoke(new EventHandler(SaveDmeTree));
        }
        /// <summary>
        /// Turns a caliper reading into a new tree with type code 1 and selects it, without opening
        /// the detail form.
        /// </summary>
        private void SaveCaliperTree(object sender, EventArgs e)
        {
            int treeCode = _caliperTree.SpeciesCode;
            int diameter = _caliperTree.Diameter;
            bool isSampleTree = _caliperTree.IsSampleTree;
            createNewTree(treeCode, diameter, isSampleTree, 1);                //TypeCode = 1 Caliper
        }
        /// <summary>
        /// Sample trees always play sampletree.wav. Other trees play tree.wav only when the
        /// project's TreeSound flag is false. The files are looked up in the directory of the
        /// executing assembly's first module.
        /// </summary>
        private void PlayTreeCode(int treeCode, bool isSampleTree)
        {
            string sDirectoryPath = System.IO.Path.GetDirectoryName(System.Reflection.
                Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            if (isSampleTree)
            {              
                Sound.Sound s = new Sound.Sound(sDirectoryPath + @"\sampletree.wav");
                s.Play();
            }
            else
            {
                if(!_project.TreeSound )
                {
                    
                    Sound.Sound s = new Sound.Sound(sDirectoryPath + @"\tree.wav");
                    s.Play();
                }
            }
        }
        /// <summary>
        /// Collects readings until _PosTexNumberOfValues have arrived. With the default of 3, the
        /// first two readings show "R (1)" and "R (2)", and the third triggers DMEAverage.Get over
        /// the whole buffer.
        /// </summary>
        private void SaveDmeTree(object sender, EventArgs e)
        {
            if (!_ReceiveDmePackages) return;
            _listOfDmeTree.Add(_dmeTree);

            lblReceive.Text = "R (" + _listOfDmeTree.Count.ToString() + ")";
            lblReceive.Refresh();
            if (_listOfDmeTree.Count >= _PosTexNumberOfValues)
            {
                string diffMess = string.Empty;
                DMEAverage dmeAverage = new DMEAverage(_project);
                DMETree dmeTree = dmeAverage.Get(_listOfDmeTree, out diffMess);
                // A null result with a message means the readings disagree. The buffer is dropped
                // and "DIFF" is shown, but logging stays on, so the next readings start a new set.
                if (dmeTree == null && diffMess.Length > 0)
                {
                    _listOfDmeTree = new List<DMETree>();
                    lblReceive.Text = "DIFF";
                    lblReceive.Refresh();
                }
                else
                {
                    int distA = dmeTree.DistA;
                    int distB = dmeTree.DistB;
                    int distC = dmeTree.DistC;
                    int angle = dmeTree.Angle;
                    double dist = dmeTree.Dist;
                    // Coordinates and distance are rounded to two decimals before they are stored.
                    // The unrounded dist is kept for the radius check and the label below.
                    double xpos = Math.Round(dmeTree.XPos, 2);
                    double ypos = Math.Round(dmeTree.YPos, 2);
                    double distance = Math.Round(dmeTree.Dist, 2);

                    string sDirectoryPath = System.IO.Path.GetDirectoryName(System.Reflection.
                        Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
                    // With no trees in the list, the averaged reading is not stored and logging
                    // stays on.
                    if (_listOfTrees.Count > 0)
                    {
                        // Logging stops once a value is stored, so later readings are ignored
                        // until btnStartLogDME is pressed again.
                        _ReceiveDmePackages = false;
                        btnStartLogDME.Enabled = true;
                        btnStartLogDME.Refresh();

                        // The averaged values overwrite the selected tree's distance, angle and
                        // coordinate columns in memory; they are saved in CloseForm.
                        _listOfTrees[_currentPos].SetValue(posDistA, distA.ToString());
                        _listOfTrees[_currentPos].SetValue(posDistB, distB.ToString());
                        _listOfTrees[_currentPos].SetValue(posDistC, distC.ToString());
                        _listOfTrees[_currentPos].SetValue(posAngle, angle.ToString());
                        _listOfTrees[_currentPos].SetValue(posDistance, distance.ToString());
                        _listOfTrees[_currentPos].SetValue(posXCoordinate, xpos.ToString());
                        _listOfTrees[_currentPos].SetValue(posYCoordinate, ypos.ToString());

                        refereshSelectedPos();

                        // A tree within the plot radius plays tree.wav, and one beyond it plays
                        // error.wav. Each sound plays only if its file exists. For example, with
                        // radius 10 and dist 10.4, error.wav plays and the label shows "10.4 m".
                        if (Convert.ToDouble(_project.PlotRadiusTree) >= dist)
                        {
                            if (System.IO.File.Exists(sDirectoryPath + @"\tree.wav"))
                            {
                                Sound.Sound s = new Sound.Sound(sDirectoryPath + @"\tree.wav");
                                s.Play();
                            }
                        }
                        else
                        {
                            if (System.IO.File.Exists(sDirectoryPath + @"\error.wav"))
                            {
                                Sound.Sound s = new Sound.Sound(sDirectoryPath + @"\error.wav");
                                s.Play();
                            }
                        }
                        lblLastDist.Text = Convert.ToString(Math.Round(dist, 2)) + " m";
                        lblReceive.Text = string.Empty;
                        lblReceive.Refresh();
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the selected row's text after its Tree changed (from a DME reading or the
        /// detail form), then redraws every row. The list must not be empty.
        /// </summary>
        private void refereshSelectedPos()
        {
            int speciesCode =  Convert.ToInt32(_listOfTrees[_currentPos].GetValue(posSpeciesCode));
            // Row text is the tree id, the tree name for its species code, and the diameter
            // followed by " mm".
            _arrayOfLabels[3].Text = _listOfTrees[_currentPos].GetValue(posTreeId) + " " + _listOfTrees[_currentPos].GetTreeName(speciesCode) + " " + _listOfTrees[_currentPos].GetDiameter(posDiameter) + " mm"; 
            
            // " (S)" marks a sample tree and " (D)" a tree that has a DistA value.
            if (_listOfTrees[_currentPos].IsSampleTree(posIsSampleTree)) _arrayOfLabels[3].Text += " (S)";
            if (_listOfTrees[_currentPos].HasDistA()) _arrayOfLabels[3].Text += " (D)";
            showPos(_currentPos);
        }
        /// <summary>
        /// Also copies the selected tree's diameter into project.SelectedTreeDiameter, using 0 when
        /// the value is blank.
        /// </summary>
        private void showPos(int currentPos)
        {
            int j = 0;
            if (_listOfTrees.Count > 0)
            {
                string diameterValue = _listOfTrees[_currentPos].GetValue(posDiameter);
                if (diameterValue != null && diameterValue.Trim().Length > 0)
                    _project.SelectedTreeDiameter = Convert.ToDouble(_listOfTrees[_currentPos].GetValue(posDiameter));
                else
                    _project.SelectedTreeDiameter = 0;

            }
            foreach (CustomControls.ClickableLabel cb in _arrayOfLabels)
            {
                
                // Label j shows the tree at currentPos - 3 + j. For example, with currentPos 1,
                // labels 0 to 1 map to -2 and -1 and are hidden, label 2 shows tree 0, label 3
                // shows tree 1, and so on until the list ends.
                if ((currentPos - (3 - j) >= 0) & (currentPos - (3 - j) < _listOfTrees.Count))
                {
                    Guid treeGUID = new Guid(_listOfTrees[currentPos - (3 - j)].GetValue(posTreeGUID));
                    
                    _arrayOfLabels[j].Position = currentPos - (3 - j);
                    _arrayOfLabels[j].Visible = true;
                    int speciesCode = Convert.ToInt32(_listOfTrees[currentPos - (3 - j)].GetValue(posSpeciesCode));
                    _arrayOfLabels[j].Text = _listOfTrees[currentPos - (3 - j)].GetValue(posTreeId) + " " + _listOfTrees[currentPos - (3 - j)].GetTreeName(speciesCode) + " " + _listOfTrees[currentPos - (3 - j)].GetDiameter(posDiameter) + " mm"; 
                    if (_listOfTrees[currentPos - (3 - j)].IsSampleTree(posIsSampleTree)) _arrayOfLabels[j].Text += " (S)";
                    if (_listOfTrees[currentPos - (3 - j)].HasDistA()) _arrayOfLabels[j].Text += " (D)";
                    // Checked sample trees get a green background with white text, and other trees
                    // white with black text.
                    if (_lisOfCheckedSampleTrees.Contains(treeGUID))
                    {
                        cb.BackColor = Color.Green;
                        cb.ForeColor = Color.White;
                    }
                    else
                    {
                        cb.BackColor = Color.White;
                        cb.ForeColor = Color.Black;
                    }
                }
                else
                {
                    _arrayOfLabels[j].Visible = false;
                }
                // The selected row, label 3, overrides the colours set above: green for a checked
                // sample tree, otherwise cornflower blue, always with wheat text.
                if( j == 3 && (currentPos - (3 - j) >= 0) & (currentPos - (3 - j) < _listOfTrees.Count))
                {
                    Guid treeGUID = new Guid(_listOfTrees[currentPos - (3 - j)].GetValue(posTreeGUID));
                    if (_lisOfCheckedSampleTrees.Contains(treeGUID))
                    {
                        cb.BackColor = Color.Green;
                        cb.ForeColor = Color.Wheat;
                    }
                    else
                    {
                        cb.BackColor = Color.CornflowerBlue;
                        cb.ForeColor = Color.Wheat;
                    }
                }
                j++;
            }
            // Up is disabled on the first tree and Down on the last. Open and Remove are enabled
            // only when there is at least one tree.
            if (currentPos == _listOfTrees.Count - 1)
            {
                this.btnDown.Enabled = false;
                this.btnDown.Invalidate();
            }
            else
            {
                this.btnDown.Enabled = true;
                this.btnDown.Invalidate();
            }
            if (currentPos == 0)
            {
                this.btnUp.Enabled = false;
                this.btnUp.Invalidate();
            }
            else
            {
                this.btnUp.Enabled = true;
                this.btnUp.Invalidate();
            }
            if (_listOfTrees.Count > 0)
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
        /// Only the sign of posToMove is used, so the selection moves by exactly one. At either end
        /// nothing happens and nothing is redrawn.
        /// </summary>
        private void movePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < _listOfTrees.Count - 1)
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
            CloseForm();
        }
        /// <summary>
        /// The new tree is appended and selected first, so _currentPos points at it when the detail
        /// form opens in new-tree mode.
        /// </summary>
        private void btnAdd_MouseUp(object sender, MouseEventArgs e)
        {
            createNewTree();
            openTreeForm(_listOfTrees[_currentPos], true);
        }
        /// <summary>
        /// Tree.CreateNewTree receives the plot, the current list and the sample id maximum. The
        /// tree is then appended and selected.
        /// </summary>
        private void createNewTree()
        {
            Tree newTree = new Tree(_project);
            newTree.CreateNewTree(_ruTreeGUID, _listOfTrees, _sampleTreeIdMax);
            _listOfTrees.Add(newTree);
            _currentPos = _listOfTrees.Count - 1;
            showPos(_currentPos);
        }
        /// <summary>
        /// Same as the overload above, but the tree is filled with caliper species, diameter,
        /// sample flag and type code.
        /// </summary>
        private void createNewTree(int treeCode, int diameter, bool isSampleTree, int typeCode)
        {
            Tree newTree = new Tree(_project);
            newTree.CreateNewTree(_ruTreeGUID, _listOfTrees, treeCode, diameter, isSampleTree, typeCode, _sampleTreeIdMax);
            _listOfTrees.Add(newTree);
            _currentPos = _listOfTrees.Count - 1;
            showPos(_currentPos);
        }
        /// <summary>
        /// Refuses sample trees, whose IsSampleTree value is "TRUE" or "1". Other trees are removed
        /// from the list only after a Yes, and only in memory until CloseForm. The selection moves
        /// to the previous tree. For example, removing index 0 of five trees gives -1, which is
        /// clamped to 0 and shows the new first tree.
        /// </summary>
        private void removeTree()
        {
            if (_listOfTrees.Count == 0) return;
            Dictionary<string, ColumnDesc> columnDescDic = _project.TreeDesc;
            string isSampleTree = _listOfTrees[_currentPos].GetValue(columnDescDic["IsSampleTree"].ColumnOrder - 1);
            if (isSampleTree == "TRUE" || isSampleTree == "1")
            {
                MessageBox.Show("You cant remove a sampletree from here!", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            else
            {
                if (MessageBox.Show("Delete selected tree?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    if (_listOfTrees.Count > 0)
                    {
                        _listOfTrees.RemoveAt(_currentPos);
                        _currentPos--;
                        if (_currentPos < 0) _currentPos = 0;
                        showPos(_currentPos);
                    }
                }
            }
        }
        /// <summary>
        /// The wait cursor covers only the construction of FormTree. After the modal dialog closes,
        /// the selected row is refreshed so changes to the Tree object show. Callers must ensure
        /// the list is not empty.
        /// </summary>
        private void openTreeForm(Tree selTree, bool isNewTree)
        {
            Cursor.Current = Cursors.WaitCursor;
            FormTree formTree = new FormTree(_project, _ruTreeGUID, selTree, isNewTree);
            Cursor.Current = Cursors.Default;
            formTree.ShowDialog();
            refereshSelectedPos();
            formTree.Dispose();
        }
        private void FormTreeList_Closing(object sender, CancelEventArgs e)
        {
        }
        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(1);
        }
        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(-1);
        }
        private void btnRemove_MouseUp(object sender, MouseEventArgs e)
        {
            removeTree();
        }
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (_listOfTrees.Count > 0) openTreeForm(_listOfTrees[_currentPos], false);
        }
        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (_listOfTrees.Count > 0) openTreeForm(_listOfTrees[_currentPos], false);
        }
        /// <summary>
        /// Reached from the Left key and the close button. It writes the whole in-memory list for
        /// the plot, then shows the basal area form modally, and closes this form only after that
        /// form is dismissed.
        /// </summary>
        private void CloseForm()
        {
            // Write trees to database
            DBSqlCeTree dbLayer = new DBSqlCeTree(_project);           
            dbLayer.UpdateDatabase(_listOfTrees, _ruTreeGUID);
           
            // Show basal forms
            FormBasalArea formBasalArea = new FormBasalArea(_project, _selectedReferenceunit);
            Cursor.Current = Cursors.Default;
            formBasalArea.ShowDialog();
            formBasalArea.Dispose();          
            this.Close();
        }
        
        /// <summary>
        /// The DME callback is detached while FormTreeLaser is open, so readings during that form
        /// do not reach this form's SaveDmeTree. It is reattached afterwards. The selected tree's
        /// id is published through project.SelectedTreeId.
        /// </summary>
        private void btnHme_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            FormTreeLaser formTreeLaser;
            if (_project.DMEUnit.IsOpen)
            {
                _project.DMEUnit.UpdateDmeTreeCallback -= new DME.UpdateDmeTree(CollectDME);
            }

            if (_listOfTrees.Count > 0)
            {                               
                _project.SelectedTreeId = _listOfTrees[_currentPos].GetValue(posTreeId);
                formTreeLaser = new FormTreeLaser(_project, _listOfTrees[_currentPos]);
                Cursor.Current = Cursors.Default;
                formTreeLaser.ShowDialog();
                formTreeLaser.Dispose();
            }
            else
            {
                MessageBox.Show("No tree selected!");
            }

            if (_project.DMEUnit.IsOpen)
            {
                _project.DMEUnit.UpdateDmeTreeCallback += new DME.UpdateDmeTree(CollectDME);
            }
        }

        /// <summary>
        /// Starts a new DME run. The button stays disabled until an averaged reading has been
        /// stored in a tree, and the buffer is cleared so earlier readings are not averaged in.
        /// </summary>
        private void btnStartLogDME_MouseUp(object sender, MouseEventArgs e)
        {
            btnStartLogDME.Enabled = false;
            _dmePackageReceived = 0;
            _ReceiveDmePackages = true;
            _listOfDmeTree = new List<DMETree>();
        }        
        #endregion
    }
}
