/*
 * Lists the dead trees of one reference unit in a seven-row window whose middle row is the
 * selected tree. On Load the rows and column positions are built, the trees are read from the
 * database, and the first tree is selected. Buttons, arrow keys, F1/F2 and a caliper callback move
 * through the list, open a tree in FormDeadTree, or add and remove trees. Every change stays in
 * _listOfDeadTrees and _currentPos until Closing hands the whole list to
 * DBSqlCeTreeDead.UpdateDatabase.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory {

    public partial class FormDeadTreeList : Form    {

        private ReferenceUnit _ru;
        /// <summary>
        /// GUID of the reference unit, read once in the constructor and passed when creating trees
        /// and when saving on Closing.
        /// </summary>
        private Guid _ruGUID;

        private Project _project;
        private ClickableLabel[] _arrayOfLabels;
        /// <summary>
        /// Index into _listOfDeadTrees of the selected tree, which showPos always draws in label
        /// row 3.
        /// </summary>
        private int _currentPos;

        private List<TreeDead> _listOfDeadTrees;

        /// <summary>
        /// Zero-based column indexes into a TreeDead's values, set in initControls; showPos needs
        /// them, so initControls must run first.
        /// </summary>
        private int posTreeId;
        private int posSpeciesCode;
        private int posDiameter;
        /// <summary>
        /// Holds the tree from the caliper callback until SaveCaliperTree reads it on the form's
        /// thread.
        /// </summary>
        private CaliperTree _caliperTree;
        
        /// <summary>
        /// Folder of the executing module, used to find tree.wav.
        /// </summary>
        private string _appPath;

        #region public stuff
        public FormDeadTreeList(Project project, ReferenceUnit ru) {
            InitializeComponent();

            _ru = ru;
            _project = project;
            //get refence unit guid and proj desc
            labelInfo.Text = "Dead tree list Plot: " + _ru.Description;
            
            Dictionary<string, ColumnDesc> ruDesc = _project.ReferenceUnitDesc;
            // ColumnOrder is one-based, while GetValue takes a zero-based index, hence the minus
            // one.
            _ruGUID = new Guid(_ru.GetValue(ruDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            _appPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        }
       #endregion

        #region private stuff
        /// <summary>
        /// Besides the designer components, unhooks and disposes the runtime labels, and removes
        /// CollectTree from the project's caliper unit so the caliper no longer calls into this
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }

            if (disposing && _arrayOfLabels != null) {
                foreach (ClickableLabel label in _arrayOfLabels) {
                    label.Click -= ClickLableValue_Click;
                    label.Dispose();
                }
                _arrayOfLabels = null;
            }
            if (disposing && _project.CaliperUnit.UpdateCaliperTreeCallback != null) {
                _project.CaliperUnit.UpdateCaliperTreeCallback -= CollectTree;
                
            }

            base.Dispose(disposing);
        }
        private void InitValues() {
            Dictionary<string, ColumnDesc> ruDesc = _project.ReferenceUnitDesc;
            Guid refUnitGUID = new Guid(_ru.GetValue(ruDesc["ReferenceUnitGUID"].ColumnOrder - 1));
            // Reads all dead trees stored for this reference unit; the list is then edited in
            // memory.
            Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory.DBSqlCeRead _dbSqlCe = new Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory.DBSqlCeRead(_project);
            _listOfDeadTrees = _dbSqlCe.GetAllDeadTrees(refUnitGUID);
            
        }
        private void initControls() {
            // Integer division, so a width of 240 gives 1 and 480 gives 2; every label size and
            // offset is multiplied by it.
            int scaleFactor = _project.DisplayWidth / 240;

            _arrayOfLabels = new ClickableLabel[7];
            for (int i = 0; i < 7; i++) {
                _arrayOfLabels[i] = new ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                // At scale 1 the rows start at 34, 69, ..., 244, each 36 high, so neighbours
                // overlap by one pixel and row 3 at 139 lines up with btnOk.
                _arrayOfLabels[i].Top = 35 * i * scaleFactor + 34 * scaleFactor;
                _arrayOfLabels[i].Height = 36 * scaleFactor;
                _arrayOfLabels[i].Width = 200 * scaleFactor;
                
                _arrayOfLabels[i].Visible = true;
                _arrayOfLabels[i].Click += new EventHandler(ClickLableValue_Click);
            }

            //get positions for treeId,diameter, treespecies to be shown on label
            Dictionary<string, ColumnDesc> treeDeadDesc = _project.TreeDeadDesc;
            posTreeId = treeDeadDesc["TreeId"].ColumnOrder - 1;
            posSpeciesCode = treeDeadDesc["SpeciesCode"].ColumnOrder - 1;
            posDiameter = treeDeadDesc["Diameter"].ColumnOrder - 1;
     
            // Trees from the caliper are collected only if its unit is already open when the form
            // loads.
            if (_project.CaliperUnit.IsOpen){
                _project.CaliperUnit.UpdateCaliperTreeCallback += CollectTree;
            }
        }
        private void CollectTree(CaliperTree calTree)
        {
            _caliperTree = calTree;
            // Control.Invoke runs SaveCaliperTree on the thread that owns the form and waits for
            // it, so the controls are only touched from that thread.
            this.Invoke(new EventHandler(SaveCaliperTree));
           
        }
        private void SaveCaliperTree(object sender, EventArgs e)
        {
            int ctSpeciesCode = _caliperTree.SpeciesCode;
            int ctDiameter = _caliperTree.Diameter;
            bool ctIsSample = _caliperTree.IsSampleTree;

            // Adds the caliper's species and diameter as a new tree at the end of the list and
            // selects it.
            createNewDeadTree(ctSpeciesCode, ctDiameter);

            // The confirmation sound plays only when tree.wav exists beside the program.
            if (System.IO.File.Exists(_appPath + "\\tree.wav"))
            {
                Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Sound.Sound snd = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Sound.Sound(_appPath + "\\tree.wav");
                snd.Play();
            }
        }
        private void ClickLableValue_Click(object sender, EventArgs e) {
            ClickableLabel pcLabel = (ClickableLabel)sender;
            // Position was set by showPos to the list index that label shows, so a click selects
            // that tree.
            _currentPos = pcLabel.Position;
            showPos(_currentPos);

        }
        /// <summary>
        /// Redraws only the middle row, used after the tree editor may have changed the selected
        /// tree's values.
        /// </summary>
        private void refereshSelectedPos()
        {
            int sp = Convert.ToInt32(_listOfDeadTrees[_currentPos].GetValue(posSpeciesCode));
            _arrayOfLabels[3].Text=_listOfDeadTrees[_currentPos].GetValue(posTreeId)
                                    + " " + _listOfDeadTrees[_currentPos].GetTreeName(sp)
                                    + " " + _listOfDeadTrees[_currentPos].GetDiameter(posDiameter) + " mm";

        }
        /// <summary>
        /// Label j shows list index currentPos - (3 - j), i.e. currentPos-3 through currentPos+3;
        /// indexes outside the list hide the label. Example: currentPos 1 with 5 trees hides labels
        /// 0 and 1 and shows trees 0 to 4 in labels 2 to 6.
        /// </summary>
        private void showPos(int currentPos) {
            // sequence of positions (0,1,2,selected,4,5,6)
            int j = 0;
            foreach (ClickableLabel label in _arrayOfLabels) {

                if ((currentPos - (3 - j)) >= 0 && (currentPos - (3 - j)) < _listOfDeadTrees.Count ) {
                    _arrayOfLabels[j].Position = currentPos - (3 - j);
                    _arrayOfLabels[j].Visible = true;
                    int sp = Convert.ToInt32(_listOfDeadTrees[currentPos - (3 - j)].GetValue(posSpeciesCode));
                    _arrayOfLabels[j].Text = _listOfDeadTrees[currentPos - (3 - j)].GetValue(posTreeId)
                                            + " " + _listOfDeadTrees[currentPos - (3 - j)].GetTreeName(sp)
                                            + " " + _listOfDeadTrees[currentPos - (3 - j)].GetDiameter(posDiameter) + " mm";
                }
                else {
                    _arrayOfLabels[j].Visible = false;
                }

                // Row 3 is always the selected row, so only it gets the highlight colours, and
                // they stay on it.
                if (j == 3 && (currentPos - (3 - j)) >= 0 && (currentPos - (3 - j)) < _listOfDeadTrees.Count ){
                    label.BackColor = System.Drawing.Color.CornflowerBlue;
                    label.ForeColor = System.Drawing.Color.Wheat;
                }

                j++;

            }


            // Down is disabled on the last tree and Up on the first; Invalidate redraws the
            // picture buttons with their new state.
            if (currentPos == _listOfDeadTrees.Count - 1) { //last pos
                btnDown.Enabled = false;
                btnDown.Invalidate();
            }
            else {
                btnDown.Enabled = true;
                btnDown.Invalidate();
            }

            if (currentPos == 0) {  //first pos
                btnUp.Enabled = false;
                btnUp.Invalidate();
            }
            else {
                btnUp.Enabled = true;
                btnUp.Invalidate();
            }
            // Opening and deleting need a tree, so both are disabled for an empty list.
            if (_listOfDeadTrees.Count > 0) {
                btnRight.Enabled = true;
                btnRemove.Enabled = true;
            }
            else {
                btnRight.Enabled = false;
                btnRemove.Enabled = false;
            }
        }
        /// <summary>
        /// Steps one place and stops at either end of the list without changing the view.
        /// </summary>
        private void movePos(int posToMove) { //positionto move, forward =+1, back=-1
            if (posToMove > 0) {
                if (_currentPos < (_listOfDeadTrees.Count - 1)) {
                    _currentPos++;
                    showPos(_currentPos);
                }
            }
            else {
                if (_currentPos > 0) {
                    _currentPos--;
                    showPos(_currentPos);
                }
            }
        }
        private void createNewDeadTree() {

            TreeDead treeD = new TreeDead(_project);
            // CreateNewTreeDead is given the existing list along with the GUID; the new tree is
            // then appended and selected.
            treeD.CreateNewTreeDead(_ruGUID, _listOfDeadTrees);

            _listOfDeadTrees.Add(treeD);

            _currentPos = _listOfDeadTrees.Count - 1;
            showPos(_currentPos);
        }
        private void createNewDeadTree(int treeCode, int diameter)
        {

            TreeDead treeD = new TreeDead(_project);
            // Same as the overload above, but fills in the species code and diameter measured by
            // the caliper.
            treeD.CreateNewTreeDead(_ruGUID, _listOfDeadTrees,treeCode,diameter );

            _listOfDeadTrees.Add(treeD);

            _currentPos = _listOfDeadTrees.Count - 1;
            showPos(_currentPos);
        }
        private void removeDeadTree() {
            // An empty list leaves nothing to delete, so no prompt is shown.
            if (_listOfDeadTrees.Count == 0) return;
            DialogResult dr = MessageBox.Show("Delete selected tree?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (dr == DialogResult.Yes) {
                // Removal is in memory only; the database sees it when the form closes. Removing
                // index 2 of 3 selects index 1; removing index 0 keeps 0, clamped by the next
                // line.
                _listOfDeadTrees.RemoveAt(_currentPos);
                _currentPos--;
                if (_currentPos < 0) _currentPos = 0;
                showPos(_currentPos);
            }

        }
        private void openDeadTreeForm(TreeDead selTree) {
            // The wait cursor is shown while FormDeadTree is built, then reset before the modal
            // dialog opens.
            Cursor.Current = Cursors.WaitCursor;
            FormDeadTree deadTreeForm = new FormDeadTree(_project, _listOfDeadTrees[_currentPos]);
            Cursor.Current = Cursors.Default;
            deadTreeForm.ShowDialog();
            deadTreeForm.Dispose();
            // After the dialog closes the middle row is redrawn, since the tree may have been
            // edited.
            refereshSelectedPos();
        }
        #endregion

        #region eventfunctions

        /// <summary>
        /// Up and Down move, Left closes, Right and Enter open the selected tree; KeyValue 112 and
        /// 113 are Keys.F1 (add and open) and Keys.F2 (delete).
        /// </summary>
        private void FormDeadTreeList_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Up) {
                movePos(-1);
            }
            if (e.KeyCode == Keys.Down) {
                movePos(+1);
            }

            if (e.KeyCode == Keys.Left) {
                this.Close();
            }
            if (e.KeyCode == Keys.Right) {
                if (_listOfDeadTrees.Count > 0) openDeadTreeForm(_listOfDeadTrees[_currentPos]);
            }
            if (e.KeyCode == Keys.Enter) {
                if (_listOfDeadTrees.Count > 0) openDeadTreeForm(_listOfDeadTrees[_currentPos]);
            }
            if (e.KeyValue == 112) {
                createNewDeadTree();
                openDeadTreeForm(_listOfDeadTrees[_currentPos]);
            }
            if (e.KeyValue == 113) {
                removeDeadTree();
            }
        }

        /// <summary>
        /// initControls must run before showPos so the labels and column positions exist;
        /// InitValues loads the list showPos draws from.
        /// </summary>
        private void FormDeadTreeList_Load(object sender, EventArgs e) {
            initControls();
            InitValues();
            _currentPos = 0;
                showPos(_currentPos);
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e) {
            this.Close();
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e) {
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e) {
            movePos(+1);
        }

        private void btnAdd_MouseUp(object sender, MouseEventArgs e) {
            // The new tree is already selected, so the editor opens on it straight away.
            createNewDeadTree();
            openDeadTreeForm(_listOfDeadTrees[_currentPos]);
        }

        private void btnRemove_MouseUp(object sender, MouseEventArgs e) {
            removeDeadTree();
        }

        private void FormDeadTreeList_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // Passes the whole edited list, including additions and removals, with the reference
            // unit GUID when the form closes by button, key or otherwise.
            DBSqlCeTreeDead _dbSqlCeTreeDead = new DBSqlCeTreeDead(_project);
            _dbSqlCeTreeDead.UpdateDatabase(_listOfDeadTrees, _ruGUID);
        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e) {
            if (_listOfDeadTrees.Count > 0) openDeadTreeForm(_listOfDeadTrees[_currentPos]);
          
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e) {
            
                // Like Right and Enter, OK opens the selected tree only when the list is not
                // empty.
                if (_listOfDeadTrees.Count > 0) openDeadTreeForm(_listOfDeadTrees[_currentPos]);
        }
        #endregion

    }
}
