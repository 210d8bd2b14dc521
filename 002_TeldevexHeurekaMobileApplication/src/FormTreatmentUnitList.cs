/*
 * A Windows CE form that lists a project's treatment units in a seven-row scrolling window, with a
 * description column and a split-id column. On load it builds the label grid, reads every
 * treatment unit from the database, and draws the window so that the current unit sits in the
 * fourth row. The up and down buttons, the arrow keys and row clicks change _currentPos and
 * redraw. The Ok button, the right-arrow button, Return and Right open the selected unit modally.
 * Add splits the selected unit, reloads the list and moves to the new unit. InitControls must run
 * before any redraw, because it sets the column indices that the redraw reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Files;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;
using CustomControls = Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormTreatmentUnitList : Form
    {
        private PictureBox pictureBox1;
        private CustomControls.PictureButton btnOk;
        private CustomControls.PictureButton btnDown;
        private CustomControls.PictureButton btnUp;
        private CustomControls.PictureButton btnClose;
        private HardwareButton hwb1;
        private CustomControls.PictureButton btnRemove;
        private CustomControls.PictureButton btnAdd;
        private Label labelInfo;
        private CustomControls.PictureButton btnRight;

        private IContainer components = null;

        private Project _project;
        /// <summary>
        /// Description column, seven rows. Each label's Position holds the list index it is
        /// showing, so a click can jump straight to that unit.
        /// </summary>
        private CustomControls.ClickableLabel[] _arrayOfTreatmentUnitIds;
        /// <summary>
        /// Split-id column, in the same rows and with the same Position values as the description
        /// labels.
        /// </summary>
        private CustomControls.ClickableLabel[] _arrayOfTreatmentUnitSubIds;
        /// <summary>
        /// Index into _listOfTreatmentUnits of the current unit, which is always drawn in row 3
        /// (the fourth row).
        /// </summary>
        private int _currentPos;
        private List<TreatmentUnit> _listOfTreatmentUnits;

        private Guid _selectedGUID;
        /// <summary>
        /// Set on every redraw when the list is not empty; until then it stays null, which makes
        /// adding and opening do nothing.
        /// </summary>
        private TreatmentUnit _selectedTu;

        /// <summary>
        /// Zero-based column indices: the column's ColumnOrder from the project's treatment-unit
        /// description, minus one.
        /// </summary>
        private int _posChecked;
        private int _posSplitId;

        /// <summary>
        /// The row labels are built at run time rather than in components, so their click handlers
        /// are detached and the labels disposed here before the base dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (_arrayOfTreatmentUnitIds != null))
            {
                foreach (CustomControls.ClickableLabel cl in _arrayOfTreatmentUnitIds)
                {
                    cl.Click -= ClickLableValue_Click;
                    cl.Dispose();
                }
                _arrayOfTreatmentUnitIds = null;
            }
            if (disposing && (_arrayOfTreatmentUnitSubIds != null))
            {
                foreach (CustomControls.ClickableLabel cl in _arrayOfTreatmentUnitSubIds)
                {
                    cl.Click -= ClickLableValue_Click;
                    cl.Dispose();
                }
                _arrayOfTreatmentUnitSubIds = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for a 240x320 screen. KeyPreview lets the form's KeyDown handler see
        /// arrow keys before child controls do.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormTreatmentUnitList));
            pictureBox1 = new PictureBox();
            btnOk = new CustomControls.PictureButton();
            btnDown = new CustomControls.PictureButton();
            btnUp = new CustomControls.PictureButton();
            btnClose = new CustomControls.PictureButton();
            hwb1 = new HardwareButton();
            btnAdd = new CustomControls.PictureButton();
            btnRemove = new CustomControls.PictureButton();
            labelInfo = new Label();
            btnRight = new CustomControls.PictureButton();
            SuspendLayout();
            //
            // pictureBox1
            //
            pictureBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(121, 279);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(119, 41);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            //
            // btnOk
            //
            btnOk.ImageButtonDisabled = (Image)resources.GetObject("btnOk.ImageButtonDisabled");
            btnOk.ImageButtonEnabled = (Image)resources.GetObject("btnOk.ImageButtonEnabled");
            btnOk.ImageButtonPress = (Image)resources.GetObject("btnOk.ImageButtonPress");
            btnOk.Location = new Point(199, 139);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(41, 36);
            btnOk.TabIndex = 16;
            btnOk.MouseUp += btnOk_MouseUp;
            //
            // btnDown
            //
            btnDown.ImageButtonDisabled = (Image)resources.GetObject("btnDown.ImageButtonDisabled");
            btnDown.ImageButtonEnabled = (Image)resources.GetObject("btnDown.ImageButtonEnabled");
            btnDown.ImageButtonPress = (Image)resources.GetObject("btnDown.ImageButtonPress");
            btnDown.Location = new Point(199, 174);
            btnDown.Name = "btnDown";
            btnDown.Size = new Size(41, 106);
            btnDown.TabIndex = 15;
            btnDown.MouseUp += btnDown_MouseUp;
            //
            // btnUp
            //
            btnUp.ImageButtonDisabled = (Image)resources.GetObject("btnUp.ImageButtonDisabled");
            btnUp.ImageButtonEnabled = (Image)resources.GetObject("btnUp.ImageButtonEnabled");
            btnUp.ImageButtonPress = (Image)resources.GetObject("btnUp.ImageButtonPress");
            btnUp.Location = new Point(199, 34);
            btnUp.Name = "btnUp";
            btnUp.Size = new Size(41, 106);
            btnUp.TabIndex = 14;
            btnUp.MouseUp += btnUp_MouseUp;
            //
            // btnClose
            //
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnClose.ImageButtonDisabled = (Image)resources.GetObject("btnClose.ImageButtonDisabled");
            btnClose.ImageButtonEnabled = (Image)resources.GetObject("btnClose.ImageButtonEnabled");
            btnClose.ImageButtonPress = (Image)resources.GetObject("btnClose.ImageButtonPress");
            btnClose.Location = new Point(0, 279);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(41, 41);
            btnClose.TabIndex = 13;
            btnClose.Click += btnClose_Click;
            btnClose.MouseUp += btnClose_MouseUp;
            //
            // hwb1
            //
            hwb1.AssociatedControl = this;
            //
            // btnAdd
            //
            btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnAdd.ImageButtonDisabled = (Image)resources.GetObject("btnAdd.ImageButtonDisabled");
            btnAdd.ImageButtonEnabled = (Image)resources.GetObject("btnAdd.ImageButtonEnabled");
            btnAdd.ImageButtonPress = (Image)resources.GetObject("btnAdd.ImageButtonPress");
            btnAdd.Location = new Point(40, 279);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(41, 41);
            btnAdd.TabIndex = 17;
            btnAdd.Click += btnAdd_Click;
            //
            // btnRemove
            //
            btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnRemove.Enabled = false;
            btnRemove.ImageButtonDisabled = (Image)resources.GetObject("btnRemove.ImageButtonDisabled");
            btnRemove.ImageButtonEnabled = (Image)resources.GetObject("btnRemove.ImageButtonEnabled");
            btnRemove.ImageButtonPress = (Image)resources.GetObject("btnRemove.ImageButtonPress");
            btnRemove.Location = new Point(80, 279);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new Size(41, 41);
            btnRemove.TabIndex = 18;
            //
            // labelInfo
            //
            labelInfo.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            labelInfo.Location = new Point(1, 4);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(238, 25);
            //
            // btnRight
            //
            btnRight.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnRight.ImageButtonDisabled = (Image)resources.GetObject("btnRight.ImageButtonDisabled");
            btnRight.ImageButtonEnabled = (Image)resources.GetObject("btnRight.ImageButtonEnabled");
            btnRight.ImageButtonPress = (Image)resources.GetObject("btnRight.ImageButtonPress");
            btnRight.Location = new Point(199, 279);
            btnRight.Name = "btnRight";
            btnRight.Size = new Size(41, 41);
            btnRight.TabIndex = 46;
            btnRight.MouseUp += btnRight_MouseUp;
            //
            // FormTreatmentUnitList
            //
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new Size(240, 320);
            Controls.Add(btnRight);
            Controls.Add(labelInfo);
            Controls.Add(btnRemove);
            Controls.Add(btnAdd);
            Controls.Add(pictureBox1);
            Controls.Add(btnOk);
            Controls.Add(btnDown);
            Controls.Add(btnUp);
            Controls.Add(btnClose);
            KeyPreview = true;
            Location = new Point(0, 0);
            MinimizeBox = false;
            Name = "FormTreatmentUnitList";
            Text = "Heureka - TU List";
            WindowState = FormWindowState.Maximized;
            Load += FormTreatmentUnit_Load;
            KeyDown += FormTreatmentUnit_KeyDown;
            ResumeLayout(false);
        }

        /// <summary>
        /// Only stores the project and sets the caption. Controls and data are built later in the
        /// Load handler. No reference to the DatabaseFiles object is kept.
        /// </summary>
        public FormTreatmentUnitList(Project project)
        {
            InitializeComponent();
            _project = project;
            new DatabaseFiles(_project, "");
            labelInfo.Text = "Treatment units";
        }

        /// <summary>
        /// Replaces the whole list with a fresh read. It is called on load and again after a split,
        /// so any earlier indices into the list go stale.
        /// </summary>
        private void InitValues()
        {
            DBSqlCeRead dBSqlCeRead = new DBSqlCeRead(_project);
            _listOfTreatmentUnits = dBSqlCeRead.GetAllTreatmentUnits();
        }


        /// <summary>
        /// InitControls must come first, because it creates the label arrays and column indices
        /// that ShowPos uses. Starting at 0 puts the first unit in row 3 and hides rows 0 to 2.
        /// </summary>
        private void FormTreatmentUnit_Load(object sender, EventArgs e)
        {
            InitControls();
            InitValues();
            _currentPos = 0;
            ShowPos(_currentPos);
        }

        /// <summary>
        /// Both column painters apply the same window logic, and each one also updates the
        /// selection and the up/down buttons.
        /// </summary>
        private void ShowPos(int currentPos)
        {
            ShowPosDesc(currentPos);
            ShowPosSubDesc(currentPos);
        }

        /// <summary>
        /// Row counter c shows list index currentPos - (3 - c), so the window spans currentPos-3 to
        /// currentPos+3. Example with currentPos 1 and five units: rows 0 and 1 map to -2 and -1
        /// and are hidden, and rows 2 to 6 show indices 0 to 4.
        /// </summary>
        private void ShowPosDesc(int currentPos)
        {
            //  Set buttons and labels
            int counter = 0;
            string value = string.Empty;
            foreach (CustomControls.ClickableLabel cl in _arrayOfTreatmentUnitIds)
            {
                if ((((currentPos - (3 - counter)) >= 0)) & ((currentPos - (3 - counter)) < _listOfTreatmentUnits.Count))
                {
                    _arrayOfTreatmentUnitIds[counter].Position = currentPos - (3 - counter);
                    _arrayOfTreatmentUnitIds[counter].Visible = true;
                    _arrayOfTreatmentUnitIds[counter].Text = _listOfTreatmentUnits[currentPos - (3 - counter)].Description;
                    value = _listOfTreatmentUnits[currentPos - (3 - counter)].GetValue(_posChecked);

                    // A Checked value of "1" paints the row green. Any other value, including an
                    // empty one, paints it white.
                    if (value == "1")
                    {
                        cl.BackColor = Color.Green;
                        cl.ForeColor = Color.Wheat;
                    }
                    else
                    {
                        cl.BackColor = Color.White;
                        cl.ForeColor = Color.Black;
                    }
                }
                else
                {
                    _arrayOfTreatmentUnitIds[counter].Visible = false;
                }

                // Row 3 always maps to currentPos itself. Its colour overrides the one set above:
                // green if checked, otherwise CornflowerBlue as the current-row highlight.
                if (_listOfTreatmentUnits.Count > 0)
                {
                    //  Highlight the current row
                    if (counter == 3)
                    {
                        value = _listOfTreatmentUnits[(currentPos + counter) - 3].GetValue(_posChecked);
                        if (value == "1")
                        {
                            cl.BackColor = Color.Green;
                            cl.ForeColor = Color.Wheat;
                        }
                        else
                        {
                            cl.BackColor = Color.CornflowerBlue;
                            cl.ForeColor = Color.Wheat;
                        }
                    }
                }
                counter += 1;
            }

            if (_listOfTreatmentUnits.Count > 0)
            {
                _selectedTu = _listOfTreatmentUnits[currentPos];
                // The Guid constructor throws FormatException if the TreatmentUnitGUID column does
                // not hold a valid GUID string.
                _selectedGUID = new Guid(_listOfTreatmentUnits[currentPos].GetValueByName("TreatmentUnitGUID"));
            }

            // With an empty list, Count - 1 is -1, so at position 0 Down stays enabled and Up is
            // disabled. MovePos still refuses to move, because 0 < -1 is false.
            if (currentPos == _listOfTreatmentUnits.Count - 1)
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
        /// Same windowing as ShowPosDesc, applied to the split-id column. The selection and button
        /// code is repeated here, so it runs twice per redraw with the same result.
        /// </summary>
        private void ShowPosSubDesc(int currentPos)
        {
            //  Set buttons and labels
            int counter = 0;
            string value = string.Empty;
            foreach (CustomControls.ClickableLabel cl in _arrayOfTreatmentUnitSubIds)
            {
                if ((((currentPos - (3 - counter)) >= 0)) & ((currentPos - (3 - counter)) < _listOfTreatmentUnits.Count))
                {
                    _arrayOfTreatmentUnitSubIds[counter].Position = currentPos - (3 - counter);
                    _arrayOfTreatmentUnitSubIds[counter].Visible = true;
                    string splitId = _listOfTreatmentUnits[currentPos - (3 - counter)].GetValue(_posSplitId);
                    // A split id is shown only when it parses to a number above zero, so 0 or an
                    // empty value leaves the cell blank. A non-numeric value makes Convert.ToInt32
                    // throw.
                    if (!string.IsNullOrEmpty(splitId) && Convert.ToInt32(splitId) > 0)
                        _arrayOfTreatmentUnitSubIds[counter].Text = _listOfTreatmentUnits[currentPos - (3 - counter)].GetValue(_posSplitId);
                    else _arrayOfTreatmentUnitSubIds[counter].Text = string.Empty;
                    value = _listOfTreatmentUnits[currentPos - (3 - counter)].GetValue(_posChecked);

                    if (value == "1")
                    {
                        cl.BackColor = Color.Green;
                        cl.ForeColor = Color.Wheat;
                    }
                    else
                    {
                        cl.BackColor = Color.White;
                        cl.ForeColor = Color.Black;
                    }
                }
                else
                {
                    _arrayOfTreatmentUnitSubIds[counter].Visible = false;
                }

                if (_listOfTreatmentUnits.Count > 0)
                {
                    //  Highlight the current row
                    if (counter == 3)
                    {
                        value = _listOfTreatmentUnits[(currentPos + counter) - 3].GetValue(_posChecked);
                        if (value == "1")
                        {
                            cl.BackColor = Color.Green;
                            cl.ForeColor = Color.Wheat;
                        }
                        else
                        {
                            cl.BackColor = Color.CornflowerBlue;
                            cl.ForeColor = Color.Wheat;
                        }
                    }
                }
                counter += 1;
            }

            if (_listOfTreatmentUnits.Count > 0)
            {
                _selectedTu = _listOfTreatmentUnits[currentPos];
                _selectedGUID = new Guid(_listOfTreatmentUnits[currentPos].GetValueByName("TreatmentUnitGUID"));
            }

            if (currentPos == _listOfTreatmentUnits.Count - 1)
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
        /// Builds seven description and split-id label pairs, scaled by the integer ratio of
        /// display width to 240. For example, a width of 480 gives sc 2, and any width from 240 to
        /// 479 gives 1.
        /// </summary>
        private void InitControls()
        {
            //  Down or up scale
            int sc = _project.DisplayWidth / 240;

            _arrayOfTreatmentUnitIds = new CustomControls.ClickableLabel[7];
            _arrayOfTreatmentUnitSubIds = new CustomControls.ClickableLabel[7];

            for (int c = 0; c < 7; c++)
            {
                _arrayOfTreatmentUnitIds[c] = new CustomControls.ClickableLabel();
                _arrayOfTreatmentUnitIds[c].Parent = this;
                _arrayOfTreatmentUnitIds[c].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfTreatmentUnitIds[c].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfTreatmentUnitIds[c].Left = 0;
                // With sc 1, row c starts at 34 + 35c and is 36 high, so neighbouring rows overlap
                // by one pixel and share a border. Row 6 spans 244 to 280, meeting the bottom
                // button bar at 279.
                _arrayOfTreatmentUnitIds[c].Top = ((35 * c * sc) + (34 * sc));
                _arrayOfTreatmentUnitIds[c].Height = (36 * sc);
                _arrayOfTreatmentUnitIds[c].Width = (150 * sc);
                _arrayOfTreatmentUnitIds[c].Visible = true;
                _arrayOfTreatmentUnitIds[c].Click += ClickLableValue_Click;

                _arrayOfTreatmentUnitSubIds[c] = new CustomControls.ClickableLabel();
                _arrayOfTreatmentUnitSubIds[c].Parent = this;
                _arrayOfTreatmentUnitSubIds[c].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfTreatmentUnitSubIds[c].Font = new Font("Tahoma", 12, FontStyle.Regular);
                // The split column starts at 149 and the description column is 150 wide, so they
                // share a one-pixel border. The split column ends at 200, just right of the
                // up/down buttons at 199.
                _arrayOfTreatmentUnitSubIds[c].Left = (149 * sc);
                _arrayOfTreatmentUnitSubIds[c].Top = ((35 * c * sc) + (34 * sc));
                _arrayOfTreatmentUnitSubIds[c].Height = (36 * sc);
                _arrayOfTreatmentUnitSubIds[c].Width = (51 * sc);
                _arrayOfTreatmentUnitSubIds[c].Visible = true;
                _arrayOfTreatmentUnitSubIds[c].Click += ClickLableValue_Click;
            }

            //  Get database description
            Dictionary<string, ColumnDesc> treatmentUnitDesc = _project.TreatmentUnitDesc;
            // Reading the dictionary throws KeyNotFoundException if the project's column
            // description has no "Checked" or "SplitId" entry.
            _posChecked = treatmentUnitDesc["Checked"].ColumnOrder - 1;
            _posSplitId = treatmentUnitDesc["SplitId"].ColumnOrder - 1;
        }

        /// <summary>
        /// Both columns use this handler. Clicking a row makes its list index current, which
        /// scrolls the window so that unit lands in row 3.
        /// </summary>
        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            CustomControls.ClickableLabel cl = (CustomControls.ClickableLabel)sender;
            _currentPos = cl.Position;
            ShowPos(_currentPos);
        }

        /// <summary>
        /// Only the sign of posToMove counts, and the move is always a single step. Moves past
        /// either end of the list are ignored, with no redraw.
        /// </summary>
        private void MovePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < (_listOfTreatmentUnits.Count - 1))
                {
                    _currentPos += 1;
                    ShowPos(_currentPos);
                }
            }
            else
            {
                if (_currentPos > 0)
                {
                    _currentPos -= 1;
                    ShowPos(_currentPos);
                }
            }
        }

        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            MovePos(-1);
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            MovePos(1);
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The checks are independent ifs. Left closes the form, and Return or Right opens the
        /// selected unit, the same as the Ok button.
        /// </summary>
        private void FormTreatmentUnit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                MovePos(-1);
            }
            if (e.KeyCode == Keys.Down)
            {
                MovePos(1);
            }
            if (e.KeyCode == Keys.Left)
            {
                Close();
            }
            if ((e.KeyCode == Keys.Return) | (e.KeyCode == Keys.Right))
            {
                SelectTreatmentUnit();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            NewTreatmentUnit();
        }

        /// <summary>
        /// Does nothing when no unit is selected. A unit that IsSlit reports as already split is
        /// refused with a message. The confirmation defaults to No (Button2).
        /// </summary>
        private void NewTreatmentUnit()
        {
            if (_selectedTu == null)
            {
                return;
            }
            //  Check if TreatmentUnit is already splitted
            DBSqlCeTreatmentUnit dBSqlCeTreatmentUnit = new DBSqlCeTreatmentUnit(_project);
            if (dBSqlCeTreatmentUnit.IsSlit(_selectedTu))
            {
                MessageBox.Show("Treatmentunit is already split", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                return;
            }

            if (MessageBox.Show("Do you want to split selected treatmentunit?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                //  Get columns description
                Dictionary<string, ColumnDesc> cTreatmentUnitDesc = _project.TreatmentUnitDesc;
                // The description is read before the list is reloaded, because the reload makes
                // the old indices stale and FindPos needs this text to locate the new unit.
                int posDescription = cTreatmentUnitDesc["Description"].ColumnOrder - 1;
                string description = _selectedTu.GetValue(posDescription);

                //  Create new treatmentunit and split the template one
                TreatmentUnit treatmentUnit = new TreatmentUnit(_project);
                // CreateNewTreatmentUnitInherit receives the selected unit as template, the new
                // unit by ref and the current list, and returns the split id the new unit was
                // given.
                int splitId = treatmentUnit.CreateNewTreatmentUnitInherit(_selectedTu, ref treatmentUnit, _listOfTreatmentUnits);

                //  Update database
                dBSqlCeTreatmentUnit.UpdateDatabase(treatmentUnit);

                //  Reload value
                InitValues();

                //  find Position in data
                _currentPos = FindPos(description, splitId);

                ShowPos(_currentPos);

                MessageBox.Show("TreatmentUnit: " + description + " " + splitId.ToString() + " created!");
            }
        }

        /// <summary>
        /// Returns the index of the unit whose Description and SplitId both match, or 0 if none
        /// match. Empty split ids are skipped, and when several units match, the last one wins.
        /// Example: "A" with split 2 at index 5 gives 5.
        /// </summary>
        private int FindPos(string description, int splitId)
        {
            Dictionary<string, ColumnDesc> treatmentUnitDesc = _project.TreatmentUnitDesc;
            int posMicroStructureId = treatmentUnitDesc["SplitId"].ColumnOrder - 1;
            int posDescription = treatmentUnitDesc["Description"].ColumnOrder - 1;
            int retValue = 0;

            for (int c = 0; c < _listOfTreatmentUnits.Count; c++)
            {
                if (_listOfTreatmentUnits[c].GetValue(posDescription) == description)
                {
                    if (_listOfTreatmentUnits[c].GetValue(posMicroStructureId).Length > 0)
                    {
                        // A non-empty SplitId that is not numeric makes Convert.ToInt32 throw.
                        if (Convert.ToInt32(_listOfTreatmentUnits[c].GetValue(posMicroStructureId)) == splitId)
                        {
                            retValue = c;
                        }
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Stores the unit's description on the project, then opens the detail form modally. The
        /// wait cursor covers only the form's construction and is reset before ShowDialog blocks. A
        /// form shown with ShowDialog is not disposed when it closes, so it is disposed explicitly
        /// after the dialog returns.
        /// </summary>
        private void SelectTreatmentUnit()
        {
            if (_selectedTu == null)
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            _project.SelectedTreatmentUnit = _selectedTu.Description;

            FormTreatmentUnit fTreatmentUnit = new FormTreatmentUnit(_project, _selectedTu);
            Cursor.Current = Cursors.Default;
            fTreatmentUnit.ShowDialog();
            fTreatmentUnit.Dispose();
        }

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            SelectTreatmentUnit();
        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            SelectTreatmentUnit();
        }
    }
}
