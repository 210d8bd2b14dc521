/*
 * Lets the user pick one of three entries for a reference unit and its tree record (caliper trees,
 * sample trees or dead trees) and opens the matching list form as a dialog. On Load, initControls
 * builds seven clickable labels, InitValues fills the entry list and sets the sound buttons, and
 * then showPos draws the list. That order matters because showPos reads both the label array and
 * the entry list. Arrow keys, the Up, Down, OK and Right picture buttons, and label clicks all
 * read or change the shared _currentPos. Leaving the form goes through CloseForm, which checks
 * database counts and can refuse to close or ask for confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using CustomControls = Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Tables = Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormTreeOrSampleTree : Form
    {
        private Label labelInfo;
        private PictureBox pictureBox1;
        private CustomControls.PictureButton btnOk;
        private CustomControls.PictureButton btnDown;
        /// <summary>
        /// Hardware button bound to this form with HardwareKeys.None.
        /// </summary>
        private HardwareButton hwb1;
        private CustomControls.PictureButton btnUp;
        private CustomControls.PictureButton btnClose;
        private CustomControls.PictureButton btnRight;
        private CustomControls.PictureButton brnPlotMap;
        /// <summary>
        /// btnSoundOn and btnSoundOff share the same location, so only one of them is visible at a
        /// time and it shows the current TreeSound state.
        /// </summary>
        private CustomControls.PictureButton btnSoundOn;
        private CustomControls.PictureButton btnSoundOff;
        private CustomControls.PictureButton btnComMenue;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // _arrayOfLabels is only created in the Load handler, so it may still be null here.
            // Each label's Click handler is removed before the label is disposed.
            if (disposing && _arrayOfLabels != null)
            {
                foreach (CustomControls.ClickableLabel label in _arrayOfLabels)
                {
                    label.Click -= ClickLableValue_Click;
                    label.Dispose();
                }
                _arrayOfLabels = null;
            }


            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreeOrSampleTree));
            this.labelInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnRight = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.brnPlotMap = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnSoundOn = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnSoundOff = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
            this.btnComMenue = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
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
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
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
            this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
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
            this.btnRight.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnRight.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonDisabled")));
            this.btnRight.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonEnabled")));
            this.btnRight.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonPress")));
            this.btnRight.Location = new System.Drawing.Point(199, 279);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(41, 41);
            this.btnRight.TabIndex = 53;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // brnPlotMap
            // 
            this.brnPlotMap.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.brnPlotMap.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("brnPlotMap.ImageButtonDisabled")));
            this.brnPlotMap.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("brnPlotMap.ImageButtonEnabled")));
            this.brnPlotMap.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("brnPlotMap.ImageButtonPress")));
            this.brnPlotMap.Location = new System.Drawing.Point(120, 279);
            this.brnPlotMap.Name = "brnPlotMap";
            this.brnPlotMap.Size = new System.Drawing.Size(41, 41);
            this.brnPlotMap.TabIndex = 62;
            this.brnPlotMap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.brnPlotMap_MouseUp);
            // 
            // btnSoundOn
            // 
            this.btnSoundOn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnSoundOn.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnSoundOn.ImageButtonDisabled")));
            this.btnSoundOn.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnSoundOn.ImageButtonEnabled")));
            this.btnSoundOn.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnSoundOn.ImageButtonPress")));
            this.btnSoundOn.Location = new System.Drawing.Point(80, 279);
            this.btnSoundOn.Name = "btnSoundOn";
            this.btnSoundOn.Size = new System.Drawing.Size(41, 41);
            this.btnSoundOn.TabIndex = 66;
            this.btnSoundOn.Visible = false;
            this.btnSoundOn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnSoundOn_MouseUp);
            // 
            // btnSoundOff
            // 
            this.btnSoundOff.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnSoundOff.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnSoundOff.ImageButtonDisabled")));
            this.btnSoundOff.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnSoundOff.ImageButtonEnabled")));
            this.btnSoundOff.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnSoundOff.ImageButtonPress")));
            this.btnSoundOff.Location = new System.Drawing.Point(80, 279);
            this.btnSoundOff.Name = "btnSoundOff";
            this.btnSoundOff.Size = new System.Drawing.Size(41, 41);
            this.btnSoundOff.TabIndex = 65;
            this.btnSoundOff.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnSoundOff_MouseUp);
            // 
            // btnComMenue
            // 
            this.btnComMenue.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnComMenue.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnComMenue.ImageButtonDisabled")));
            this.btnComMenue.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnComMenue.ImageButtonEnabled")));
            this.btnComMenue.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnComMenue.ImageButtonPress")));
            this.btnComMenue.Location = new System.Drawing.Point(40, 279);
            this.btnComMenue.Name = "btnComMenue";
            this.btnComMenue.Size = new System.Drawing.Size(41, 41);
            this.btnComMenue.TabIndex = 69;
            this.btnComMenue.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnComMenue_MouseUp);
            // 
            // FormTreeOrSampleTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.Controls.Add(this.btnComMenue);
            this.Controls.Add(this.btnSoundOn);
            this.Controls.Add(this.btnSoundOff);
            this.Controls.Add(this.brnPlotMap);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnClose);
            this.KeyPreview = true;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "FormTreeOrSampleTree";
            this.Text = "FormTreeOrSampleTree";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormTreeOrSampleTree_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTreeOrSampleTree_KeyDown);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// State shared by every handler: the project settings and the two table rows that the
        /// child dialogs and CloseForm read their GUIDs and plot number from.
        /// </summary>
        Project _project;
        Tables.ReferenceUnit _referenceUnit;
        Tables.ReferenceUnitTree _referenceUnitTree;
        /// <summary>
        /// Index into _listOfForms of the selected entry. It always stays between 0 and
        /// _listOfForms.Count - 1, because only movePos, label clicks and Load change it.
        /// </summary>
        private int _currentPos = 0;
        private CustomControls.ClickableLabel[] _arrayOfLabels;

        /// <summary>
        /// The entry order is meaningful: index 0 opens the tree list, 1 the sample tree list and 2
        /// the dead tree list in every dispatch below.
        /// </summary>
        private List<string> _listOfForms;
        CustomControls.CommunicationPanel _comMenue;

        public FormTreeOrSampleTree(Project project,
             Tables.ReferenceUnit referenceUnit, Tables.ReferenceUnitTree referenceUnitTree)
        {
            InitializeComponent();
            labelInfo.Text = "Select: " + referenceUnit.Description;
            _project = project;
            _referenceUnit = referenceUnit;
            _referenceUnitTree = referenceUnitTree;
            // The communication panel is created hidden and only shown by btnComMenue_MouseUp.
            _comMenue = new CustomControls.CommunicationPanel(_project);
            _comMenue.Visible = false;
        }

        private void InitValues()
        {
            _listOfForms = new List<string>();
            _listOfForms.Add("Caliper Plot ");
            _listOfForms.Add("Caliper Plot  - Sample");
            _listOfForms.Add("Caliper Plot  - Dead");

            // The visible button reflects the current state. While sound is on, the "on" button
            // shows, and pressing it turns sound off.
            if (_project.TreeSound)
            {
                btnSoundOn.Visible = true;
                btnSoundOff.Visible = false;
            }
            else
            {
                btnSoundOn.Visible = false;
                btnSoundOff.Visible = true;
            }


        }

        private void initControls()
        {
            // Integer scale factor: a display width of 240 gives 1 and 480 gives 2. Every label
            // coordinate below is multiplied by it.
            int fontSize = _project.DisplayWidth / 240;
            _arrayOfLabels = new CustomControls.ClickableLabel[7];

            // The plot map button is hidden when ComPort_DME is an empty string.
            if (_project.ComPort_DME == "")
                brnPlotMap.Visible = false;

            for (int i = 0; i < 7; i++)
            {
                _arrayOfLabels[i] = new CustomControls.ClickableLabel();
                _arrayOfLabels[i].Parent = this;
                _arrayOfLabels[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                _arrayOfLabels[i].Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);

                _arrayOfLabels[i].Left = 0;
                // Rows are 35 units apart, starting at 34. With a factor of 1, row 0 is at 34 and
                // row 3 is at 139, which lines up with btnOk.
                _arrayOfLabels[i].Top = 35 * i * fontSize + 34 * fontSize;
                _arrayOfLabels[i].Height = 36 * fontSize;
                _arrayOfLabels[i].Width = 200 * fontSize;
                _arrayOfLabels[i].Visible = true;
                _arrayOfLabels[i].Click += new EventHandler(ClickLableValue_Click);
                // Position holds the row number for now. showPos later replaces it with the list
                // index that the row displays.
                _arrayOfLabels[i].Position = i;

            }

        }



        /// <summary>
        /// A label's Position is a list index, so clicking a row makes that entry current and
        /// scrolls it into the centre row.
        /// </summary>
        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            CustomControls.ClickableLabel clickble = (CustomControls.ClickableLabel)sender;
            _currentPos = clickble.Position;
            showPos(_currentPos);
        }

        /// <summary>
        /// Only the sign of posToMove counts, and each call moves by one step. At either end
        /// nothing happens: for example, at index 2 with three entries, a move of +1 is ignored.
        /// </summary>
        private void movePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < _listOfForms.Count-1)
                {
                    _currentPos = _currentPos + 1;
                    showPos(_currentPos);
                }

            }
            else if (posToMove < 0)
            {
                if (_currentPos > 0)
                {
                    _currentPos = _currentPos - 1;
                    showPos(_currentPos);
                }
            }
        }
        /// <summary>
        /// Each of the seven rows shows list index currentPos - 3 + row, so the current entry
        /// always sits in row 3. Rows whose index falls outside the list are hidden. For example,
        /// with currentPos 0, rows 3, 4 and 5 show indexes 0, 1 and 2, and rows 0 to 2 and row 6
        /// are hidden.
        /// </summary>
        private void showPos(int currentPos)
        {
            int row = 0;
            foreach (CustomControls.ClickableLabel form in _arrayOfLabels)
            {
                if ((currentPos - (3 - row) >= 0) & ((currentPos - (3 - row) < _listOfForms.Count)))
                {
                    _arrayOfLabels[row].Position = currentPos - (3 - row);
                    _arrayOfLabels[row].Visible = true;
                    _arrayOfLabels[row].Text = _listOfForms[currentPos - (3 - row)];

                }
                else
                {
                    _arrayOfLabels[row].Visible = false;
                }
                // Only row 3 is coloured. Row 3 always holds the current entry, so its highlight
                // is simply reapplied on every redraw.
                if (row == 3)
                    if ((currentPos - (3 - row) >= 0) & ((currentPos - (3 - row) < _listOfForms.Count)))
                    {
                        form.BackColor = System.Drawing.Color.CornflowerBlue;
                        form.ForeColor = System.Drawing.Color.Wheat;
                    }

                row++;
            }

             // Init btnDown
            if (currentPos == (_listOfForms.Count - 1))
            {
                btnDown.Enabled = false;
                // Invalidate forces the picture button to repaint so it shows its enabled or
                // disabled image.
                btnDown.Invalidate();
            }
            else
            {
                btnDown.Enabled = true;
                btnDown.Invalidate();
            }



            /// Init btnUp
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


        private void selectDeadTree()
        {
            // The wait cursor covers only the dialog's construction. It is reset before ShowDialog
            // blocks, and the dialog is disposed once it returns.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            FormDeadTreeList f = new FormDeadTreeList(_project, _referenceUnit);
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            f.ShowDialog();
            f.Dispose();
        }

        private void selectTreeList()
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            Dictionary<string, ColumnDesc> refUnitProp = _project.ReferenceUnitDesc;
            // One is subtracted from ColumnOrder before it is used as the GetValue index. The same
            // conversion is used for every column lookup in this form.
            string plotNr = _referenceUnit.GetValue(refUnitProp["PlotNr"].ColumnOrder - 1);

            Dictionary<string, ColumnDesc> refUnitTreeProp = _project.ReferenceUnitTreeDesc;
            // The stored column text is parsed with new Guid, so a value that is not a GUID throws
            // here before any dialog opens.
            Guid refUnitTreeGUID = new Guid(_referenceUnitTree.GetValue(refUnitTreeProp["ReferenceUnitTreeGUID"].ColumnOrder - 1));

            FormTreeList f = new FormTreeList(_project, _referenceUnit, refUnitTreeGUID, plotNr);
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            f.ShowDialog();
            f.Dispose();
        }

        private void selectTreeSampleList()
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            Dictionary<string, ColumnDesc> refUnitProp = _project.ReferenceUnitDesc;
            string plotNr = _referenceUnit.GetValue(refUnitProp["PlotNr"].ColumnOrder - 1);

            Dictionary<string, ColumnDesc> refUnitTreeProp = _project.ReferenceUnitTreeDesc;
            Guid refUnitTreeGUID = new Guid(_referenceUnitTree.GetValue(refUnitTreeProp["ReferenceUnitTreeGUID"].ColumnOrder - 1));

            // Unlike FormTreeList, this dialog gets only the tree GUID and the plot number, not
            // the reference unit row.
            FormTreeSampleList f = new FormTreeSampleList(_project, refUnitTreeGUID,
                plotNr);

            System.Windows.Forms.Cursor.Current = Cursors.Default;
            f.ShowDialog();
            f.Dispose();
        }

        /// <summary>
        /// KeyPreview is set, so these keys reach the form even when a child control has focus.
        /// Left leaves the form, and Right and Enter open the current entry exactly as btnOk and
        /// btnRight do.
        /// </summary>
        private void FormTreeOrSampleTree_KeyDown(object sender, KeyEventArgs e)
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
                if (_currentPos == 0)
                {
                    selectTreeList();
                }
                else if (_currentPos == 1)
                {
                    selectTreeSampleList();
                }
                else if (_currentPos == 2)
                {
                    selectDeadTree();
                }
            }

            if (e.KeyCode == Keys.Enter)
            {
                if (_currentPos == 0)
                {
                    selectTreeList();
                }
                else if (_currentPos == 1)
                {
                    selectTreeSampleList();
                }
                else if (_currentPos == 2)
                {
                    selectDeadTree();
                }
            }

        }


        /// <summary>
        /// Closing is refused while any sample tree is still unchecked. After that, each missing
        /// category (caliper trees, dead wood) asks for confirmation, and answering No to either
        /// prompt keeps the form open.
        /// </summary>
        private void CloseForm()
        {
            Dictionary<string, ColumnDesc> refUnitProp = _project.ReferenceUnitDesc;
            Guid refUnitGUID = new Guid(_referenceUnit.GetValue(refUnitProp["ReferenceUnitGUID"].ColumnOrder - 1));

            Dictionary<string, ColumnDesc> refUnitTreeProp = _project.ReferenceUnitTreeDesc;
            Guid referenceUnitTreeGUID = new Guid(_referenceUnitTree.GetValue(refUnitTreeProp["ReferenceUnitTreeGUID"].ColumnOrder - 1));

            DBSqlCeRead readProject = new DBSqlCeRead(_project);

            // Trees are counted by the tree record's GUID, while dead trees are counted by the
            // reference unit's GUID.
            int numberOfTrees = readProject.GetNumberOfTrees(referenceUnitTreeGUID);
            int numberOfDeadTrees = readProject.GetNumberOfDeadTrees(refUnitGUID);
            List<int> listOfMissingSampleTrees = readProject.GetAllUnCheckedSampleTrees(referenceUnitTreeGUID);

            if (listOfMissingSampleTrees.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // Joins the unchecked tree numbers with commas. For example, a list of 3 and 7
                // gives "Sample tree(s) 3, 7 not registred".
                for (int i = 0; i < listOfMissingSampleTrees.Count; i++)
                {
                    if (i == 0)
                        sb.Append(listOfMissingSampleTrees[i].ToString());
                    else
                        sb.Append(", " + listOfMissingSampleTrees[i].ToString());
                }

                MessageBox.Show("Sample tree(s) " + sb.ToString() + " not registred",
                                "Information",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk,
                                MessageBoxDefaultButton.Button1);

            }
            else
            {
                if (numberOfTrees == 0)
                { // no tree registred
                    if (MessageBox.Show("No caliper trees registred, OK?",
                                        "Information",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Asterisk,
                                        MessageBoxDefaultButton.Button1) == DialogResult.No)
                        return;
                }
                if (numberOfDeadTrees == 0)
                { // no dead wood registred
                    if (MessageBox.Show("No dead wood registred, OK?",
                                        "Information",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Asterisk,
                                        MessageBoxDefaultButton.Button1) == DialogResult.No)
                        return;
                }

                Close();
            }
        }

        private void FormTreeOrSampleTree_Load(object sender, EventArgs e)
        {
            initControls();
            InitValues();

            // Both arrays exist at this point, so the first showPos draws the list with the first
            // entry selected and the Up button disabled.
            _currentPos = 0;
            showPos(_currentPos);
        }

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

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            if (_currentPos == 0)
            {
                selectTreeList();
            }
            else if (_currentPos == 1)
            {
                selectTreeSampleList();
            }
            else if (_currentPos == 2)
            {
                selectDeadTree();
            }
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            if (_currentPos == 0)
            {
                selectTreeList();
            }
            else if (_currentPos == 1)
            {
                selectTreeSampleList();
            }
            else if (_currentPos == 2)
            {
                selectDeadTree();
            }
        }

        private void brnPlotMap_MouseUp(object sender, MouseEventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // The reference unit's description is also passed as the third argument.
            FormPlotMap fplotMap = new FormPlotMap(_project, _referenceUnit, _referenceUnit.Description);

            System.Windows.Forms.Cursor.Current = Cursors.Default;
            fplotMap.ShowDialog();
            fplotMap.Dispose();
        }

        /// <summary>
        /// Pressing the "on" button turns tree sound off and swaps which of the two overlapping
        /// buttons is shown.
        /// </summary>
        private void btnSoundOn_MouseUp(object sender, MouseEventArgs e)
        {
            _project.TreeSound = false;
            btnSoundOff.Visible = true;
            btnSoundOn.Visible = false;
        }

        private void btnSoundOff_MouseUp(object sender, MouseEventArgs e)
        {
            _project.TreeSound = true;
            btnSoundOff.Visible = false;
            btnSoundOn.Visible = true;
        }

        private void btnComMenue_MouseUp(object sender, MouseEventArgs e)
        {
            // Places the panel 2 pixels left of the right edge of btnClose and 2 pixels above the
            // bottom of the form, so it sits just over the bottom button row.
            _comMenue.Left = btnClose.Width + btnClose.Left - 2;
            _comMenue.Top = this.Height - _comMenue.Height - 2;
            _comMenue.BrinPanelToFront(this);
        }
    }
}
