/*
 * Runs one of many validation checks on inventory records through RelationControl, stores the
 * returned CheckColumn entries in _listColumns, and shows them as a scrolling list of seven
 * labels. A caller builds the form with a Project, calls a Check method (several first read
 * related rows through DBSqlCeRead), may read NumberOferrors or ContainsErrors, and then shows the
 * form. On Load the labels are built, every entry's index is copied into _validPos, and the list
 * is drawn around _currentPos. Up and Down keys or buttons move one entry at a time; the Left key
 * or the close button closes the form. _listColumns must be filled before the form loads, because
 * validPos and showPos iterate it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Controll;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using Microsoft.WindowsCE.Forms;
using System.ComponentModel;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormControl : Form
    {
        #region private fields
        /// <summary>
        /// Project shared with every RelationControl and DBSqlCeRead created here; it also supplies
        /// the column-order dictionaries and DisplayWidth.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Index into _validPos of the entry shown in the middle label; movePos keeps it between 0
        /// and _validPos.Count - 1.
        /// </summary>
        private int _currentPos = 0;
        /// <summary>
        /// Result of the latest Check call; each call replaces it, and the display, NumberOferrors
        /// and ContainsErrors all read it.
        /// </summary>
        List<CheckColumn> _listColumns;
        /// <summary>
        /// Indices into _listColumns that the display can show; validPos fills it with 0 to Count -
        /// 1, so every entry.
        /// </summary>
        private List<int> _validPos;
        /// <summary>
        /// Seven display slots built in code rather than by the designer; slot 3 is the highlighted
        /// current entry.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        private Label labelInfo;
        private PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private HardwareButton hwb1;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private IContainer components = null;
        #endregion

        #region constructor
        /// <summary>
        /// labelInfo starts empty; only CheckNumerOfMainPlants gives it a heading.
        /// </summary>
        public FormControl(Project project)
        {
            InitializeComponent();
            _project = project;
            labelInfo.Text = "";
        }

        #endregion

        #region form events

        /// <summary>
        /// Order matters: showPos needs both the labels from initControls and the index list from
        /// validPos.
        /// </summary>
        private void FormControl_Load(object sender, EventArgs e)
        {
            initControls();
            validPos();
            showPos(_currentPos);
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees these keys before its child
        /// controls; Right and Return are ignored.
        /// </summary>
        private void FormControl_KeyDown(object sender, KeyEventArgs e)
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
                this.Close();
            }

            if (e.KeyCode == Keys.Right)
            {
                //do nothing
            }

            if (e.KeyCode == Keys.Return)
            {
                //do nothing
            }
        }

        #endregion
        #region public methods
        /// <summary>
        /// Loads every reference unit of the project's current treatment unit and checks them
        /// against tu; nothing is returned, so callers read NumberOferrors or ContainsErrors
        /// afterwards.
        /// </summary>
        public void CheckTreamentUnitComplete(TreatmentUnit tu)
        {
            RelationControl relationControl = new RelationControl(_project);
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            List<List<CheckColumn>> list = dbSqlCeRead.GetControlReferenceUnits(_project.TreamentUnitGuid);
            _listColumns = relationControl.CheckTreatmentUnitComplete(list, tu);
        }
        /// <summary>
        /// Returns true only when RelationControl reports no entries at all, warnings included.
        /// </summary>
        public bool CheckTreamentUnitRight(TreatmentUnit selTreatmentUnit)
        {
            RelationControl relationControl = new RelationControl(_project);
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            _listColumns = relationControl.CheckTreatmentUnit(selTreatmentUnit);
            if (_listColumns.Count == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Same data as CheckTreamentUnitComplete, but passed to the Left variant of the treatment
        /// unit check.
        /// </summary>
        public void CheckTreamentUnitLeft(TreatmentUnit tu)
        {
            RelationControl relationControl = new RelationControl(_project);
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            List<List<CheckColumn>> list = dbSqlCeRead.GetControlReferenceUnits(_project.TreamentUnitGuid);
            _listColumns = relationControl.CheckTreatmentUnitLeft(list, tu);
        }

        /// <summary>
        /// Gathers every stored row that belongs to one reference unit and runs the full check on
        /// it, returning true only when no entry comes back.
        /// </summary>
        public bool CheckReferenceUnitComplete(ReferenceUnit ru, TreatmentUnit tu)
        {
            Dictionary<string, ColumnDesc> ReferenceUnitDesc = _project.ReferenceUnitDesc;
            // ColumnOrder is one-based while GetValue takes a zero-based index, hence the minus
            // one; e.g. ColumnOrder 1 reads index 0.
            Guid referenceUnitGuid = new Guid(ru.GetValue(ReferenceUnitDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            RelationControl relationControl = new RelationControl(_project);
            List<List<CheckColumn>> listTree = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listTreeSample = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listPlantMain = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listPlantBi = new List<List<CheckColumn>>();
            
            Dictionary<string, ColumnDesc> ReferenceUnitTreeDesc = _project.ReferenceUnitTreeDesc;
            List<CheckColumn> refUnitList = dbSqlCeRead.GetControlReferenceUnit(referenceUnitGuid);
            List<CheckColumn> refUnitSiteDataList = dbSqlCeRead.GetControlReferenceUnitSitedata(referenceUnitGuid);
            List<CheckColumn> refUnitTreeList = dbSqlCeRead.GetControlReferenceUnitTree(referenceUnitGuid);
            List<CheckColumn> refUnitPlantList = dbSqlCeRead.GetControlReferenceUnitPlant(referenceUnitGuid);
            List<List<CheckColumn>> deadTreeList = dbSqlCeRead.GetControlTreeDead(referenceUnitGuid);
            // refUnitTreeList holds the columns of a single tree row, so it is indexed by column
            // position; without a tree row the tree and sample lists stay empty.
            if (refUnitTreeList.Count > 0)
            {
                Guid refUnitTreeGuid = new Guid(refUnitTreeList[ReferenceUnitTreeDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1].Value);
                listTree = dbSqlCeRead.GetControlTree(refUnitTreeGuid);
                listTreeSample = dbSqlCeRead.GetControlTreeSample(refUnitTreeGuid);
            }
            // Plant main and by-plant lists are read only when a plant row exists; otherwise the
            // empty lists created above are passed.
            if (refUnitPlantList.Count > 0)
            {
                Dictionary<string, ColumnDesc> ReferenceUnitPlantDesc = _project.ReferenceUnitPlantDesc;
                Guid refUnitPlantGuid = new Guid(refUnitPlantList[ReferenceUnitPlantDesc["ReferenceUnitPlantGUID"].ColumnOrder - 1].Value);
                listPlantMain = dbSqlCeRead.GetControlPlantMain(refUnitPlantGuid);
                listPlantBi = dbSqlCeRead.GetControlPlantBi(refUnitPlantGuid);
            }
            _listColumns = relationControl.CheckReferenceUnitComplete(tu, refUnitList, refUnitSiteDataList, refUnitTreeList, refUnitPlantList,
                                                                      deadTreeList, listTree, listTreeSample, listPlantMain, listPlantBi, ru);
            if (_listColumns.Count == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Checks the unit against its stored site data, tree and plant rows; an empty result means
        /// true.
        /// </summary>
        public bool CheckReferenceUnit(ReferenceUnit ru)
        {
            RelationControl relationControl = new RelationControl(_project);
            Dictionary<string, ColumnDesc> ReferenceUnitDesc = _project.ReferenceUnitDesc;
            Guid referenceUnitGuid = new Guid(ru.GetValue(ReferenceUnitDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            List<CheckColumn> refUnitSiteDataList = dbSqlCeRead.GetControlReferenceUnitSitedata(referenceUnitGuid);
            List<CheckColumn> refUnitTreeList = dbSqlCeRead.GetControlReferenceUnitTree(referenceUnitGuid);
            List<CheckColumn> refUnitPlantList = dbSqlCeRead.GetControlReferenceUnitPlant(referenceUnitGuid);
            _listColumns = relationControl.CheckReferenceUnit(ru, refUnitSiteDataList, refUnitTreeList, refUnitPlantList);
            if (_listColumns.Count > 0)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Needs no database read; the site data object alone is checked.
        /// </summary>
        public bool CheckReferenceUnitSiteData(ReferenceUnitSiteData ru)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckReferenceUnitSiteData(ru);
            if (_listColumns.Count > 0)
                return false;
            else
                return true;
        }
        /// <summary>
        /// Unlike CheckReferenceUnitComplete, the tree GUID comes from the passed ruTree, so tree
        /// and sample lists are always read.
        /// </summary>
        public bool CheckReferenceUnitTree(ReferenceUnit ru, ReferenceUnitTree ruTree)
        {
            Dictionary<string, ColumnDesc> ReferenceUnitDesc = _project.ReferenceUnitDesc;
            Guid referenceUnitGuid = new Guid(ru.GetValue(ReferenceUnitDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            RelationControl relationControl = new RelationControl(_project);
            List<List<CheckColumn>> listTree = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listTreeSample = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listPlantMain = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listPlantBi = new List<List<CheckColumn>>();

            Dictionary<string, ColumnDesc> ReferenceUnitTreeDesc = _project.ReferenceUnitTreeDesc;
            List<CheckColumn> refUnitList = dbSqlCeRead.GetControlReferenceUnit(referenceUnitGuid);
            List<List<CheckColumn>> deadTreeList = dbSqlCeRead.GetControlTreeDead(referenceUnitGuid);
            Guid refUnitTreeGuid = new Guid(ruTree.GetValue(_project.ReferenceUnitTreeDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1));
            listTree = dbSqlCeRead.GetControlTree(refUnitTreeGuid);
            listTreeSample = dbSqlCeRead.GetControlTreeSample(refUnitTreeGuid);
            _listColumns = relationControl.CheckReferenceUnitTree(refUnitList, ruTree, deadTreeList, listTree, listTreeSample);
            if (_listColumns.Count == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the RelationControl answer directly and leaves _listColumns unchanged; the tree
        /// GUID comes from the stored tree row, as in CheckReferenceUnitComplete.
        /// </summary>
        public bool CaliperTreeOrDeadTreeRegistered(ReferenceUnit ru, ReferenceUnitTree ruTree)
        {
            Dictionary<string, ColumnDesc> ReferenceUnitDesc = _project.ReferenceUnitDesc;
            Guid referenceUnitGuid = new Guid(ru.GetValue(ReferenceUnitDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            RelationControl relationControl = new RelationControl(_project);
            List<List<CheckColumn>> listTree = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listTreeSample = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listPlantMain = new List<List<CheckColumn>>();
            List<List<CheckColumn>> listPlantBi = new List<List<CheckColumn>>();

            Dictionary<string, ColumnDesc> ReferenceUnitTreeDesc = _project.ReferenceUnitTreeDesc;
            List<CheckColumn> refUnitList = dbSqlCeRead.GetControlReferenceUnit(referenceUnitGuid);
            List<CheckColumn> refUnitTreeList = dbSqlCeRead.GetControlReferenceUnitTree(referenceUnitGuid);
            List<List<CheckColumn>> deadTreeList = dbSqlCeRead.GetControlTreeDead(referenceUnitGuid);
            if(refUnitTreeList.Count > 0)
            {
                Guid refUnitTreeGuid = new Guid(refUnitTreeList[ReferenceUnitTreeDesc["ReferenceUnitTreeGUID"].ColumnOrder - 1].Value);
                listTree = dbSqlCeRead.GetControlTree(refUnitTreeGuid);
                listTreeSample = dbSqlCeRead.GetControlTreeSample(refUnitTreeGuid);
            }
            return relationControl.CaliperTreeOrDeadTreeIsRegistered(refUnitList, refUnitTreeList, deadTreeList, listTree, listTreeSample);
        }

        /// <summary>
        /// refTreeExist is true when the stored tree row has any columns; the row is passed to
        /// RelationControl even when empty, and _listColumns is left unchanged.
        /// </summary>
        public bool CaliperTree100proc(ReferenceUnit ru, ReferenceUnitTree ruTree,out bool refTreeExist)
        {
            Dictionary<string, ColumnDesc> ReferenceUnitDesc = _project.ReferenceUnitDesc;
            Guid referenceUnitGuid = new Guid(ru.GetValue(ReferenceUnitDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            RelationControl relationControl = new RelationControl(_project);
            
            List<CheckColumn> refUnitTreeList = dbSqlCeRead.GetControlReferenceUnitTree(referenceUnitGuid);

            if (refUnitTreeList.Count == 0)
                refTreeExist = false;
            else
                refTreeExist = true;

            return relationControl.CaliperTree100proc(refUnitTreeList);
        }
        /// <summary>
        /// Each single-record check below just replaces _listColumns; callers inspect it through
        /// NumberOferrors or ContainsErrors.
        /// </summary>
        public void CheckTree(Tree selectedTree)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckTree(selectedTree);
        }
        public void CheckSampleTreeList(List<TreeSample> listOfSampleTrees)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckTreeSampleList(listOfSampleTrees);
        }
        public void CheckDeadTree(TreeDead selectedDeadTree)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckTreeDead(selectedDeadTree);
        }
        /// <summary>
        /// The caliper diameters and current code are forwarded unchanged to RelationControl.
        /// </summary>
        public void CheckSampleTree(TreeSample selectedSampleTree, List<int> listOfCaliperDiameters, int currentSCode)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckTreeSample(selectedSampleTree, listOfCaliperDiameters, currentSCode);
        }
        /// <summary>
        /// Passes the plant row and the plant count to RelationControl.
        /// </summary>
        public void CheckReferenceUnitPlant(ReferenceUnitPlant selectedRuPlant, Guid refUnitGuid, int numberOfPlants)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckReferenceUnitPlant(selectedRuPlant, numberOfPlants);
        }
        /// <summary>
        /// True only when the check produces no entries.
        /// </summary>
        public bool CheckReferenceUnitPlantRight(ReferenceUnitPlant selectedRuPlant)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckReferenceUnitPlantRight(selectedRuPlant);
            if (_listColumns.Count == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Overload that checks the tree row object on its own, without database reads.
        /// </summary>
        public bool CheckReferenceUnitTree(ReferenceUnitTree selectedRuTree)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckReferenceUnitTree(selectedRuTree);
            if (_listColumns.Count == 0)
                return true;
            else
                return false;
        }

        public double GetReferenceUnitPlantImpProc(ReferenceUnitPlant selectedRuPlant)
        {
            int position = _project.ReferenceUnitPlantDesc["ImpedimentPercentage"].ColumnOrder - 1;
            return Convert.ToDouble(selectedRuPlant.GetValue(position));
        }
        public void CheckPlantMain(PlantMain selectedMainPlant)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckMainPlant(selectedMainPlant);
        }
        public void CheckPlantBi(PlantBi selectedBiPlant)
        {
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckBiPlant(selectedBiPlant);
        }
        /// <summary>
        /// Sets the heading before checking; the heading stays for the form's lifetime because
        /// nothing else writes labelInfo after construction.
        /// </summary>
        public void CheckNumerOfMainPlants(List<PlantMain> listofMainplants, ReferenceUnitPlant refunitPlant)
        {
            labelInfo.Text = "Main Stems/ha";
            RelationControl relationControl = new RelationControl(_project);
            _listColumns = relationControl.CheckNumerOfMainPlants(listofMainplants, refunitPlant);
        }
        #endregion
        #region public properties
        /// <summary>
        /// Counts every entry, whatever its ErrorType.
        /// </summary>
        public int NumberOferrors
        {
            get
            {
                return _listColumns.Count;
            }
        }
        #endregion
        #region private methods

        /// <summary>
        /// Returns true at the first entry of type Error; entries of other types count in
        /// NumberOferrors but not here, and an empty list gives false.
        /// </summary>
        public bool ContainsErrors()
        {
            for (int i = 0; i < _listColumns.Count; i++)
            {
                if (_listColumns[i].ErrorType == TypeOfError.Error)
                    return true;
            }
            return false;
        }
      
        /// <summary>
        /// Adds one index per entry, so _validPos ends as 0, 1, ..., Count - 1.
        /// </summary>
        void validPos()
        {
            int i = 0;
            _validPos = new List<int>();

            foreach (CheckColumn column in _listColumns)
            {
                _validPos.Add(i);
                i++;
            }
        }
        /// <summary>
        /// multiplyScreen uses integer division, e.g. DisplayWidth 480 gives 2 and any width from
        /// 240 to 479 gives 1.
        /// </summary>
        private void initControls()
        {
            int multiplyScreen = _project.DisplayWidth / 240;
            _arrayValues = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                // Setting Parent places the label on the form, so it is not added through
                // Controls.
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new Font("Tahoma", 10, FontStyle.Regular);
                _arrayValues[i].Left = 0;
                // At scale 1 the slots start at 34, 69, ... 244; with height 36 each overlaps the
                // next by one pixel, and rows end at 280, level with the bottom of btnDown.
                _arrayValues[i].Top = 35 * i * multiplyScreen + 34 * multiplyScreen;
                _arrayValues[i].Height = 36 * multiplyScreen;
                // Width 200 stops where the Up, Ok and Down buttons begin at x = 199 in the
                // 240-wide layout.
                _arrayValues[i].Width = 200 * multiplyScreen;
                _arrayValues[i].Visible = true;
            }
        }


        /// <summary>
        /// Slot i shows entry currentPos - (3 - i), i.e. currentPos - 3 through currentPos + 3,
        /// with the current entry in slot 3. E.g. currentPos 0 with 5 entries hides slots 0 to 2,
        /// and slots 3 to 6 show entries 0 to 3.
        /// </summary>
        private void showPos(int currentPos)
        {
            for (int i = 0; i < 7; i++)
            {
                // Slots that fall before the first entry or past the last are hidden instead of
                // being filled.
                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
                {
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    // With a non-empty short name the text reads "ShortName: ErrorDescription";
                    // otherwise only the description is shown.
                    if (_listColumns[_validPos[currentPos - (3 - i)]].ShortName.Trim().Length > 0)
                        _arrayValues[i].Text = _listColumns[_validPos[currentPos - (3 - i)]].ShortName.Trim() + ": " + _listColumns[_validPos[currentPos - (3 - i)]].ErrorDescription.Trim();
                    else
                        _arrayValues[i].Text = _listColumns[_validPos[currentPos - (3 - i)]].ErrorDescription.Trim();
                }
                else
                {
                    _arrayValues[i].Visible = false;
                }
                // Slot 3 is recoloured on every call, so it stays highlighted even when hidden or
                // reused.
                if (i == 3)
                {
                    _arrayValues[i].BackColor = Color.CornflowerBlue;
                    _arrayValues[i].ForeColor = Color.Wheat;
                }
            }
           
            // Down is disabled on the last entry. With an empty list Count - 1 is -1, so Down
            // stays enabled while Up is disabled.
            if ( currentPos == _validPos.Count - 1)
            {
                btnDown.Enabled = false;
                // Invalidate forces a repaint after the Enabled change.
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
        
        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            this.Close();
        }



        /// <summary>
        /// Only the sign of posToMove matters: positive steps down one entry, zero or negative
        /// steps up one. At either end nothing changes and nothing is redrawn.
        /// </summary>
        private void movePos(int posToMove) 
        {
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

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(1);
        }

        /// <summary>
        /// The seven labels are created in code rather than registered in components, so they are
        /// disposed here; clearing the array makes a second Dispose skip them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && _arrayValues != null)
            {
                foreach (ClickableLabel s in _arrayValues)
                {
                    s.Dispose();
                }
                _arrayValues = null;
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays the form out in 240 by 320 base coordinates with DPI scaling, binds the button
        /// MouseUp handlers, and wires the Load and KeyDown handlers that drive the list.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory.FormControl));
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.SuspendLayout();
            this.labelInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.labelInfo.Location = new System.Drawing.Point(1, 4);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(238, 25);
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(41, 279);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(199, 41);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
            this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
            this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
            this.btnOk.Location = new System.Drawing.Point(199, 139);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(41, 36);
            this.btnOk.TabIndex = 70;
            this.btnDown.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonDisabled")));
            this.btnDown.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonEnabled")));
            this.btnDown.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonPress")));
            this.btnDown.Location = new System.Drawing.Point(199, 174);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(41, 106);
            this.btnDown.TabIndex = 69;
            this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseUp);
            this.hwb1.AssociatedControl = this;
            this.btnUp.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonDisabled")));
            this.btnUp.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonEnabled")));
            this.btnUp.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonPress")));
            this.btnUp.Location = new System.Drawing.Point(199, 34);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(41, 106);
            this.btnUp.TabIndex = 68;
            this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 279);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 67;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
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
            this.Name = "FormControl";
            this.Text = "FormControll";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormControl_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormControl_KeyDown);
            this.ResumeLayout(false);
 
        }
        #endregion
    }
}
