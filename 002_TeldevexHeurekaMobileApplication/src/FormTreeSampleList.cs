/*
 * Shows the sample trees of one plot as a scrolling seven-row list on a handheld form, and lets
 * the user move through them, add or remove trees, and open each one in a detail form. On load the
 * form reads the trees, the highest tree id and the caliper diameters from the database. It also
 * turns each column name into a value index and subscribes to caliper readings. Caliper and DME
 * readings are marshalled onto the UI thread before they create a tree or write distances into the
 * selected one. All handlers share the in-memory list, _currentPos and the label array, and the
 * whole list is written back when the form closes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using System.Drawing;
using Microsoft.WindowsCE.Forms;
using System.Windows.Forms;
using CustomControls = Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Sound = Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Sound;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    /// <summary>
    /// Edits stay in _listOfSampleTrees until the Closing event, so adding, removing and editing
    /// here never touch the database directly.
    /// </summary>
    public class FormTreeSampleList : System.Windows.Forms.Form
    {
        /// <summary>
        /// Plot key used for every database read in InitValues, for new trees and for the final
        /// write in the Closing handler.
        /// </summary>
        private Guid _ruTreeGUID;
        private Project _project;
        private CaliperTree _caliperTree;
        private DMETree _dmeTree;
        /// <summary>
        /// Seven rows created in initControls; showPos keeps the selected tree in row 3, with up to
        /// three neighbours above and below.
        /// </summary>
        private CustomControls.ClickableLabel[] _arrayOfLabels;
        /// <summary>
        /// Index of the selected tree in _listOfSampleTrees; it stays 0 while the list is empty.
        /// </summary>
        private int _currentPos;
        private List<BusinessLayer.HeuInventory.Tables.TreeSample> _listOfSampleTrees;
        private List<Guid> _lisOfCheckedSampleTrees;
        private List<int> _listOfCaliperDiameter;

        /// <summary>
        /// Zero-based indexes into a TreeSample's values, set in initControls as each column's
        /// ColumnOrder minus one.
        /// </summary>
        private int posTreeSampleGUID;
        private int posTreeId;
        private int posSpeciesCode;
        private int posDiameter;
        private int posIsSampleTree;
        private int posSCode;
        private int posDistA;
        private int posDistB;
        private int posDistC;
        private int posAngle;
        private int posDistance;
        private int posXCoordinate;
        private int posYCoordinate;
        /// <summary>
        /// Highest existing tree id, read once in InitValues and handed to CreateNewTreeSample for
        /// every tree added here; this form does not update it afterwards.
        /// </summary>
        private int _treeIdMax;
        /// <summary>
        /// Folder of the running module; SaveDmeTree looks for tree.wav and error.wav here.
        /// </summary>
        private string _appPath; 

        private System.Windows.Forms.Label labelInfo;
        private CustomControls.PictureButton btnRemove;
        private CustomControls.PictureButton btnAdd;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        private CustomControls.PictureButton btnOk;
        private CustomControls.PictureButton btnDown;
        private CustomControls.PictureButton btnUp;
        private CustomControls.PictureButton btnClose;
        private CustomControls.PictureButton btnRight;
        private System.Windows.Forms.Label lblLastDist;
        private System.ComponentModel.IContainer components = null;

        #region Constructor

        /// <summary>
        /// The project, plot key and description must be supplied at construction; the lists
        /// themselves are only filled when the form loads.
        /// </summary>
        public FormTreeSampleList(Project project, Guid ruTreeGUID, string ruDescription)
        {
            // Must come first because it creates labelInfo, which the next line writes to.
            InitializeComponent();
            labelInfo.Text = "Sample tree list Plot: " + ruDescription;
            _project = project;
            _ruTreeGUID = ruTreeGUID;
            // Uses the path of the first module of the executing assembly.
            _appPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        }

        #endregion

        #region Events
        //FORM
        private void FormTreeSampleList_Load(object sender, System.EventArgs e)
        {
            // Column positions and rows must exist before showPos runs, and InitValues must fill
            // the list before it.
            initControls();

            //Get all sampletrees
            InitValues();
            _currentPos = 0;
            showPos(_currentPos);                       
        }

        /// <summary>
        /// Each key is tested separately: Up and Down move the selection, Left closes, Right opens
        /// the selected tree.
        /// </summary>
        private void FormTreeSampleList_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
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
                // Guard against an empty list, where index _currentPos would not exist.
                if (_listOfSampleTrees.Count > 0) openTreeForm(_listOfSampleTrees[_currentPos], false);
            }

            if (e.KeyCode == Keys.Return)
            {
            }


            // Key value 112 adds a tree and opens it as new; createNewSampleTree has already moved
            // _currentPos to the new last index, so the detail form gets that tree.
            if (e.KeyValue == 112)
            {
                createNewSampleTree();
                openTreeForm(_listOfSampleTrees[_currentPos], true);
            }

            // Key value 113 deletes the selected tree after a confirmation box.
            if (e.KeyValue == 113)
            {
                removeSampleTree();
            }
        }

        /// <summary>
        /// Checks the list with FormControl before closing; Close then raises Closing, which saves
        /// the list.
        /// </summary>
        private void CloseForm()
        {
            FormControl formControl = new FormControl(_project);
            Cursor.Current = Cursors.Default;
            formControl.CheckSampleTreeList(_listOfSampleTrees);

            // With no errors the form closes at once; otherwise the check dialog is shown first.
            if (formControl.NumberOferrors > 0)
            {
                formControl.ShowDialog();
                formControl.Dispose();

                // After the dialog the list closes only when ContainsErrors reports none;
                // otherwise it stays open for correction.
                if (!formControl.ContainsErrors())
                {
                    Close();
                }
            }
            else
            {
                formControl.Dispose();
                Close();
            }
        }

        private void InitValues()
        {
            // All reads below are keyed by the same plot GUID; the maximum id is taken from the
            // "Tree" table.
            DBSqlCeRead dbSqlCeRead = new DBSqlCeRead(_project);
            _listOfSampleTrees = dbSqlCeRead.GetAllSampleTrees(_ruTreeGUID);
            _treeIdMax = dbSqlCeRead.GetMaxTreeId("Tree", _ruTreeGUID);
            _lisOfCheckedSampleTrees = dbSqlCeRead.GetAllCheckedSampleTrees(_ruTreeGUID);
            _listOfCaliperDiameter = dbSqlCeRead.GetAllTreeDiameter(_ruTreeGUID);
        }

        private void initControls()
        {


            // Integer scale factor from the display width: 240 gives 1 and 480 gives 2. With 2,
            // row 1 has Top 35*1*2+34*2 = 138 and Height 72. The 35-unit step against a 36-unit
            // height makes the borders of adjacent rows overlap by one unit.
            int variable = _project.DisplayWidth / 240;
            
            _arrayOfLabels = new CustomControls.ClickableLabel[7];

            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new CustomControls.ClickableLabel();
                // Setting Parent puts the label on the form, since these rows are not created in
                // InitializeComponent.
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfLabels[i].Left = 0;
                _arrayOfLabels[i].Top = (35 * i * variable) + (34 * variable);
                _arrayOfLabels[i].Height =  36 * variable;
                _arrayOfLabels[i].Width = 200 * variable;
                _arrayOfLabels[i].Visible = true;
                // A click selects whichever list index showPos last stored in the label's
                // Position.
                _arrayOfLabels[i].Click += new System.EventHandler(ClickLableValue_Click);
            }

            // Looks up each column by name in the project's tree sample description; the rest of
            // the form reads values only through these positions.
            var colDesc = _project.TreeSampleDesc;
            posTreeId = colDesc["TreeId"].ColumnOrder - 1;
            posSpeciesCode = colDesc["SpeciesCode"].ColumnOrder - 1;
            posDiameter = colDesc["Diameter"].ColumnOrder - 1;
            posIsSampleTree = colDesc["IsSampleTree"].ColumnOrder - 1;
            posSCode = colDesc["SCode"].ColumnOrder - 1;
            posDistA = colDesc["DistA"].ColumnOrder - 1;
            posDistB = colDesc["DistB"].ColumnOrder - 1;
            posDistC = colDesc["DistC"].ColumnOrder - 1;
            posAngle = colDesc["Angle"].ColumnOrder - 1;
            posTreeSampleGUID = colDesc["TreeSampleGUID"].ColumnOrder - 1;
            posDistance = colDesc["Distance"].ColumnOrder - 1;
            posXCoordinate = colDesc["XCoordinate"].ColumnOrder - 1;
            posYCoordinate = colDesc["YCoordinate"].ColumnOrder - 1;

            // Caliper readings are received only if the unit is already open when the form loads;
            // Dispose removes this handler.
            if (_project.CaliperUnit.IsOpen)
            {
                _project.CaliperUnit.UpdateCaliperTreeCallback += this.CollectTree;
            }
        }


        //BUTTONS
        private void ClickLableValue_Click(object sender, System.EventArgs e)
        {
            // Position holds the list index shown in that row, so the clicked tree becomes the
            // selection and the window is recentred on it.
            CustomControls.ClickableLabel lbl = (CustomControls.ClickableLabel)sender;
            _currentPos = lbl.Position;
            showPos(_currentPos);
        }

        /// <summary>
        /// The caliper reading is parked in _caliperTree, then Invoke runs SaveCaliperTree on the
        /// form's thread and waits for it to finish.
        /// </summary>
        private void CollectTree(CaliperTree calTree)
        {
            _caliperTree = calTree;
            Invoke(new EventHandler(SaveCaliperTree));
        }

        /// <summary>
        /// Same hand-off for a DME reading: it is kept in _dmeTree and processed by SaveDmeTree on
        /// the form's thread.
        /// </summary>
        private void CollectDME(DMETree dmeTree)
        {
            _dmeTree = dmeTree;
            Invoke(new EventHandler(SaveDmeTree));
        }

        /// <summary>
        /// Adds a new tree from the caliper values with type code 1, selects it and redraws the
        /// list, then plays a sound.
        /// </summary>
        private void SaveCaliperTree(object sender, System.EventArgs e)
        {
            int speciesCode = _caliperTree.SpeciesCode;
            int diameter = _caliperTree.Diameter;
            bool isSampleTree = _caliperTree.IsSampleTree;

            createNewSampleTree(speciesCode,diameter, isSampleTree, 1);

            Sound.Sound sound = new Sound.Sound("Windows\\alarm2.wav");
            sound.Play();
        }

        /// <summary>
        /// Writes a DME distance reading into the selected tree, unless another tree already has
        /// the same DistA, DistB and DistC, or all three are 0. Example: a reading of
        /// 1200/1350/1100 that matches the tree at index 2 while index 5 is selected is rejected.
        /// </summary>
        private void SaveDmeTree(object sender, System.EventArgs e)
        {

            int distA = _dmeTree.DistA;
            int distB = _dmeTree.DistB;
            int distC = _dmeTree.DistC;
            int angel = _dmeTree.Angle;
            double dist = _dmeTree.Dist;
            // Coordinates and distance are stored rounded to two decimals; the unrounded dist is
            // used for the radius test and the label.
            double xCoordinate = Math.Round(_dmeTree.XPos, 2);
            double yCoordinate = Math.Round(_dmeTree.YPos, 2);
            double distance = Math.Round(_dmeTree.Dist, 2);
            bool isTreeChecked = false;

            // The selected tree itself is skipped, so measuring the same tree again is accepted.
            for (int i=0; i<_listOfSampleTrees.Count;i++)
            {
                if (_currentPos!=i)
                {
                    int dA = Convert.ToInt32(_listOfSampleTrees[i].GetValue(posDistA));
                    int dB = Convert.ToInt32(_listOfSampleTrees[i].GetValue(posDistB));
                    int dC = Convert.ToInt32(_listOfSampleTrees[i].GetValue(posDistC));

                    if (dA == distA)
                    {
                        if (dB == distB)
                        {
                            if (dC == distC)
                            {
                                isTreeChecked = true;
                            }
                        }
                    }
                }
            }

            // A reading with all three distances 0 counts as a duplicate and is rejected the same
            // way.
            if (distA == 0 & distB == 0 & distC == 0)
            {
                isTreeChecked = true;
            }

            if (!isTreeChecked)
            {
                // With an empty list the reading is dropped without a sound or label change.
                if (_listOfSampleTrees.Count > 0)
                {
                    _listOfSampleTrees[_currentPos].SetValue(posDistA, Convert.ToString(distA));
                    _listOfSampleTrees[_currentPos].SetValue(posDistB, Convert.ToString(distB));
                    _listOfSampleTrees[_currentPos].SetValue(posDistC, Convert.ToString(distC));
                    _listOfSampleTrees[_currentPos].SetValue(posAngle, Convert.ToString(angel));
                    _listOfSampleTrees[_currentPos].SetValue(posAngle, Convert.ToString(angel));
                    _listOfSampleTrees[_currentPos].SetValue(posDistance, Convert.ToString(distance));
                    _listOfSampleTrees[_currentPos].SetValue(posXCoordinate, Convert.ToString(xCoordinate));
                    _listOfSampleTrees[_currentPos].SetValue(posYCoordinate, Convert.ToString(yCoordinate));

                    // The values are stored either way; the sound only signals whether dist is
                    // within PlotRadiusTree. Example: radius 12.62 and dist 12.7 store the tree
                    // but play error.wav. Each sound plays only if its file exists.
                    if (Convert.ToDouble(_project.PlotRadiusTree) >= dist)
                    {
                        if (System.IO.File.Exists(_appPath + "\\tree.wav"))
                        {
                            Sound.Sound sound = new Sound.Sound(_appPath + "\\tree.wav");
                            sound.Play();
                        }
                    }

                    else
                    {
                        if (System.IO.File.Exists(_appPath + "\\error.wav"))
                        {
                            Sound.Sound sound = new Sound.Sound(_appPath + "\\error.wav");
                            sound.Play();
                        }
                    }
                    // Shows the last accepted distance, e.g. 8.456 becomes "8.46 m".
                    lblLastDist.Text = Convert.ToString(Math.Round(dist, 2)) + " m";
                }
            }

            else
            {
                // On a rejected reading the error sound plays, if the file exists, and the
                // last-distance label is cleared.
                if (System.IO.File.Exists(_appPath + "\\error.wav"))
                {
                    Sound.Sound sound = new Sound.Sound(_appPath + "\\error.wav");
                    sound.Play();
                }
                lblLastDist.Text = "";
            }
                        
            
        }

        /// <summary>
        /// Row count shows list index currentPos-3+count. Example: for currentPos 1, rows 0 and 1
        /// (indexes -2 and -1) are hidden, row 2 shows index 0, row 3 index 1, and rows 4 to 6 show
        /// indexes 2 to 4 where they exist.
        /// </summary>
        private void showPos(int currentPos)
        {
            int count = 0;
            // Publishes the selected tree's diameter to the project, with an empty value as 0.
            // This reads _currentPos, and every caller here passes that same field.
            if (_listOfSampleTrees.Count > 0)
            {   
                if (_listOfSampleTrees[_currentPos].GetValue(posDiameter) != "")
                    _project.SelectedTreeDiameter = Convert.ToDouble(_listOfSampleTrees[_currentPos].GetValue(posDiameter));
                else
                    _project.SelectedTreeDiameter = 0;
            }


            foreach (CustomControls.ClickableLabel label in _arrayOfLabels)
            {
                if (currentPos - (3 - count) >= 0 && currentPos - (3 - count) < _listOfSampleTrees.Count)
                {
                    Guid sampleTreeGUID = new Guid(_listOfSampleTrees[currentPos - (3 - count)].GetValue(posTreeSampleGUID));
                    _arrayOfLabels[count].Position = currentPos - (3 - count);                    
                    _arrayOfLabels[count].Visible = true;
                    int speciesCode = Convert.ToInt32(_listOfSampleTrees[currentPos - (3 - count)].GetValue(posSpeciesCode));
                    _arrayOfLabels[count].Text = _listOfSampleTrees[currentPos - (3 - count)].GetValue(posTreeId)
                                        + " "
                                        + _listOfSampleTrees[currentPos - (3 - count)].GetTreeName(speciesCode)
                                        + " "
                                        + _listOfSampleTrees[currentPos - (3 - count)].GetDiameter(posDiameter)
                                        + " mm";

                    string sCode = _listOfSampleTrees[currentPos - (3 - count)].GetValue(posSCode);
                    // SCode values "1", "2" and "3" add their suffix; any other value leaves the
                    // text as is.
                    switch(sCode)
                    {
                        case "1":
                            _arrayOfLabels[count].Text = _arrayOfLabels[count].Text + " (S)";
                            break;
                        case "2":
                            _arrayOfLabels[count].Text = _arrayOfLabels[count].Text + " (S+ÖH)";
                            break;
                        case "3":
                            _arrayOfLabels[count].Text = _arrayOfLabels[count].Text + " (ÖH)";
                            break;
                        default:
                            break;
                    }

                     // Checked trees are green with white text, other rows white with black text.
                     if (_listOfSampleTrees[currentPos - (3 - count)].IsChecked())
                    {
                        label.BackColor = Color.Green;
                        label.ForeColor = Color.White;
                    }
                    else
                    {
                        label.BackColor = Color.White;
                        label.ForeColor = Color.Black;
                    }
                }
                else
                {
                    _arrayOfLabels[count].Visible = false;
                }

                // The centre row is the selection: cornflower blue, unless the tree is checked, in
                // which case it stays green.
                if (count == 3 && (currentPos - (3 - count) >= 0 && currentPos - (3 - count) < _listOfSampleTrees.Count))
                {
                    if (_listOfSampleTrees[currentPos - (3 - count)].IsChecked())
                    {
                        label.BackColor = Color.Green;
                        label.ForeColor = Color.White;
                    }
                    else
                    {
                        label.BackColor = Color.CornflowerBlue;
                        label.ForeColor = Color.White;
                    }
                }

                count++;                
            }


            // Down is disabled on the last index and Up on index 0; Invalidate repaints the
            // picture buttons with their new state image.
            if (currentPos == _listOfSampleTrees.Count - 1)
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
        /// Rebuilds only row 3 after the detail form returns, because only the selected tree can
        /// have changed there; colours are left as they were.
        /// </summary>
        private void refereshSelectedPos()
        {
            int speciesCode = Convert.ToInt32(_listOfSampleTrees[_currentPos].GetValue(posSpeciesCode));
            _arrayOfLabels[3].Text = _listOfSampleTrees[_currentPos].GetValue(posTreeId)
                                    + " "
                                    + _listOfSampleTrees[_currentPos].GetTreeName(speciesCode)
                                    + " "
                                    + _listOfSampleTrees[_currentPos].GetDiameter(posDiameter)
                                    + " mm";
                        

            // Here a tree not flagged as a sample tree always gets the code "3" suffix whatever
            // its SCode; showPos instead goes by SCode alone.
            if (_listOfSampleTrees[_currentPos].IsSampleTree(posIsSampleTree) )
            {
                string sCode = _listOfSampleTrees[_currentPos].GetValue(posSCode);
                switch (sCode)
                {
                    case "1":
                        _arrayOfLabels[3].Text = _arrayOfLabels[3].Text + " (S)";
                        break;
                    case "2":
                        _arrayOfLabels[3].Text = _arrayOfLabels[3].Text + " (S+ÖH)";
                        break;
                    case "3":
                        _arrayOfLabels[3].Text = _arrayOfLabels[3].Text + " (ÖH)";
                        break;
                    default:
                        break;
                }
            }
            else
                _arrayOfLabels[3].Text = _arrayOfLabels[3].Text + " (ÖH)";

        }

        /// <summary>
        /// A positive argument moves to the next tree, anything else to the previous one; at either
        /// end nothing changes and no redraw happens.
        /// </summary>
        private void movePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < (_listOfSampleTrees.Count - 1))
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

        private void selectTree()
        {
        }

        /// <summary>
        /// CreateNewTreeSample gets the plot, the current list and _treeIdMax. The new tree is
        /// appended, selected and shown, but saved only when the form closes.
        /// </summary>
        private void createNewSampleTree()
        {
            BusinessLayer.HeuInventory.Tables.TreeSample treeSample = new BusinessLayer.HeuInventory.Tables.TreeSample(_project);
            treeSample.CreateNewTreeSample(_ruTreeGUID,_listOfSampleTrees,_treeIdMax);
            _listOfSampleTrees.Add(treeSample);
            _currentPos = _listOfSampleTrees.Count - 1;
            showPos(_currentPos);
            
        }

        /// <summary>
        /// Caliper variant: species code, diameter and sample flag come from the reading, plus the
        /// true flag and the type code given.
        /// </summary>
        private void createNewSampleTree(int treeCode, int diameter, bool isSampleTree, int typeCode)
        {
            BusinessLayer.HeuInventory.Tables.TreeSample treeSample = new BusinessLayer.HeuInventory.Tables.TreeSample(_project);
            treeSample.CreateNewTreeSample(_ruTreeGUID, _listOfSampleTrees, treeCode, diameter, isSampleTree, true, typeCode, _treeIdMax);
            _listOfSampleTrees.Add(treeSample);
            _currentPos = _listOfSampleTrees.Count - 1;
            showPos(_currentPos);
        }

        /// <summary>
        /// Removes the tree only from memory; the database write happens in the Closing handler
        /// with the shortened list.
        /// </summary>
        private void removeSampleTree()
        {
            if (MessageBox.Show("Delete selected tree?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
            {
                if (_listOfSampleTrees.Count > 0)
                {
                    // The selection moves to the previous entry, never below 0. Example: deleting
                    // index 0 of three trees leaves _currentPos at 0, now showing the tree that
                    // was at index 1.
                    _listOfSampleTrees.RemoveAt(_currentPos);
                    _currentPos--;
                    if (_currentPos < 0)
                        _currentPos = 0;
                    showPos(_currentPos);
                }
            }            
        }

        /// <summary>
        /// The wait cursor covers only building the detail form; the dialog is modal, and row 3 is
        /// refreshed before the form is disposed.
        /// </summary>
        private void openTreeForm(BusinessLayer.HeuInventory.Tables.TreeSample selTreeSample, bool isNewTree )
        {
                Cursor.Current = Cursors.WaitCursor;
                FormTreeSample formTreeSample = new FormTreeSample(_project, selTreeSample, isNewTree, _listOfCaliperDiameter);
                Cursor.Current = Cursors.Default;
                formTreeSample.ShowDialog();
                refereshSelectedPos();
                formTreeSample.Dispose();
        }
        #endregion


        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            CloseForm();
        }


        /// <summary>
        /// Same as key value 112: create a tree, then open it as new.
        /// </summary>
        private void btnAdd_MouseUp(object sender, MouseEventArgs e)
        {
            createNewSampleTree();
            openTreeForm(_listOfSampleTrees[_currentPos], true);
        }

        private void btnRemove_MouseUp(object sender, MouseEventArgs e)
        {
            removeSampleTree();
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            movePos(1);
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (_listOfSampleTrees.Count > 0) openTreeForm(_listOfSampleTrees[_currentPos], false);
        }

        /// <summary>
        /// Runs on every way of closing, including CloseForm, and writes the whole list for this
        /// plot.
        /// </summary>
        private void FormTreeSampleList_Closing(object sender, CancelEventArgs e)
        {
            DBSqlCeTreeSample dbSqlCeTreeSample = new DBSqlCeTreeSample(_project);
            dbSqlCeTreeSample.UpdateDatabase(_listOfSampleTrees, _ruTreeGUID);
        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
         {
             if (_listOfSampleTrees.Count > 0) openTreeForm(_listOfSampleTrees[_currentPos], false);
         }

        /// <summary>
        /// Removes CollectTree from the caliper unit so readings stop reaching this form once it is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
         {
             if (disposing && (components != null))
             {
                 components.Dispose();
             }
             if (disposing && (_arrayOfLabels != null))
             {
                 _arrayOfLabels = null;
             }
             if (disposing && _project.CaliperUnit.UpdateCaliperTreeCallback != null)
             {
                _project.CaliperUnit.UpdateCaliperTreeCallback -= this.CollectTree;
             }
             base.Dispose(disposing);
         }

        #region Windows Form Designer generated code

        /// <summary>
        /// Lays out a 240x320 client with picture buttons at fixed places; the seven list rows come
        /// from initControls instead. KeyPreview lets the form's KeyDown handler see keys before
        /// the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreeSampleList));
            this.labelInfo = new System.Windows.Forms.Label();
            this.btnRemove = new CustomControls.PictureButton();
            this.btnAdd = new CustomControls.PictureButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnOk = new CustomControls.PictureButton();
            this.btnDown = new CustomControls.PictureButton();
            this.btnUp = new CustomControls.PictureButton();
            this.btnClose = new CustomControls.PictureButton();
            this.btnRight = new CustomControls.PictureButton();
            this.lblLastDist = new System.Windows.Forms.Label();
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
            this.btnRight.TabIndex = 45;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // lblLastDist
            // 
            this.lblLastDist.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLastDist.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblLastDist.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.lblLastDist.Location = new System.Drawing.Point(121, 280);
            this.lblLastDist.Name = "lblLastDist";
            this.lblLastDist.Size = new System.Drawing.Size(77, 20);
            // 
            // FormTreeSampleList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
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
            this.Name = "FormTreeSampleList";
            this.Text = "FormTreeSampleList";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormTreeSampleList_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormTreeSampleList_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTreeSampleList_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
