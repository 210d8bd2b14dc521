/*
 * Shows a Windows CE form where the user picks a target treatment unit from a scrolling list and
 * moves a reference unit (plot) into it. On load it builds two columns of seven clickable labels.
 * It then reads every treatment unit with the given description from the local SQL CE database and
 * draws a window of rows centred on the current position. Up/down buttons, arrow keys and label
 * clicks change _currentPos and redraw through showPos, which also keeps _selectedTu in step.
 * Return or the OK button runs the move, which requires a different target and a passing plot
 * radius check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormMovePlot : Form
    {
        /// <summary>
        /// Only stores the inputs here; labels, column indexes and the treatment unit list are
        /// built later in FormMovePlot_Load.
        /// </summary>
        public FormMovePlot(Project project, ReferenceUnit selectedRu,
            Guid tuGUID, string tuDescription, TreatmentUnit currentTreatmentUnit)
        {
            InitializeComponent();
            _tuDescription = tuDescription;
            _project = project;
            _selectedRu = selectedRu;
            _tuGUID = tuGUID;
            _currentTreatmentUnit = currentTreatmentUnit;
            var files = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Files.DatabaseFiles(_project, @"");
            labelInfo.Text = "Treatment units";
        }

        /// <summary>
        /// Both helpers set _selectedTu, _selectedGUID and the up/down button states from the same
        /// position, so the second call repeats the first with the same result.
        /// </summary>
        private void showPos(int currentPos)
        {
            showPosDesc(currentPos);
            showPosSubDesc(currentPos);
        }

        /// <summary>
        /// The list order fixed here is what _currentPos and every label Position index into.
        /// </summary>
        private void InitValues()
        {
            var read = new DBSqlCeRead(_project);
            _listOfTreatmentUnits = read.GetAllTreatmentUnits(_tuDescription);
        }

        /// <summary>
        /// Slot i of the seven shows list index currentPos - 3 + i, so slot 3 always holds the
        /// current entry. For example, with currentPos 1 and 10 units, slots 0 and 1 (indices -2
        /// and -1) are hidden, slot 2 shows index 0, slot 3 index 1, and slots 4 to 6 indices 2 to
        /// 4.
        /// </summary>
        private void showPosDesc(int currentPos) {
            int i = 0;
            string checkedStr = string.Empty;
            foreach (ClickableLabel label in _arrayOfTreatmentUnitIds) {
                if ((currentPos - (3 - i) >= 0) & (currentPos - (3 - i) < _listOfTreatmentUnits.Count)) {
                    _arrayOfTreatmentUnitIds[i].Position = currentPos - (3 - i);
                    _arrayOfTreatmentUnitIds[i].Visible = true;
                    _arrayOfTreatmentUnitIds[i].Text = _listOfTreatmentUnits[currentPos - (3 - i)].Description;
                    // A Checked column value of exactly "1" paints the row green; any other value
                    // leaves it white.
                    checkedStr = _listOfTreatmentUnits[currentPos - (3 - i)].GetValue(posChecked);
                    if (checkedStr == "1") {
                        label.BackColor = Color.Green;
                        label.ForeColor = Color.Wheat;
                    } else {
                        label.BackColor = Color.White;
                        label.ForeColor = Color.Black;
                    }
                } else {
                    _arrayOfTreatmentUnitIds[i].Visible = false;
                }
                if (_listOfTreatmentUnits.Count > 0) {
                    // The middle slot gets CornflowerBlue to mark the current entry unless it is
                    // checked, overriding the colours set above.
                    if (i == 3) {
                        // When i is 3 this index is simply currentPos.
                        checkedStr = _listOfTreatmentUnits[currentPos + i - 3].GetValue(posChecked);
                        if (checkedStr == "1") {
                            label.BackColor = Color.Green;
                            label.ForeColor = Color.Wheat;
                        } else {
                            label.BackColor = Color.CornflowerBlue;
                            label.ForeColor = Color.Wheat;
                        }
                    }
                }
                i++;
            }

            // With an empty list nothing is selected, so _selectedTu keeps its previous value
            // (null on first load).
            if (_listOfTreatmentUnits.Count > 0) {
                _selectedTu = _listOfTreatmentUnits[currentPos];
                // The Guid constructor throws if the stored TreatmentUnitGUID text is not a valid
                // GUID string.
                _selectedGUID = new Guid(_listOfTreatmentUnits[currentPos].GetValueByName("TreatmentUnitGUID"));
            }
            // With an empty list Count - 1 is -1, so Down stays enabled at position 0, but movePos
            // refuses to move because 0 is not below -1.
            if (currentPos == (_listOfTreatmentUnits.Count - 1)) {
                btnDown.Enabled = false;
                btnDown.Invalidate();
            } else {
                btnDown.Enabled = true;
                btnDown.Invalidate();
            }
            if (currentPos == 0) {
                btnUp.Enabled = false;
                btnUp.Invalidate();
            } else {
                btnUp.Enabled = true;
                btnUp.Invalidate();
            }
        }

        /// <summary>
        /// Same windowing and colouring as showPosDesc, but this narrower column shows each unit's
        /// SplitId value instead of its description.
        /// </summary>
        private void showPosSubDesc(int currentPos) {
            int i = 0;
            string checkedStr = string.Empty;
			foreach (ClickableLabel label in _arrayOfTreatmentUnitSubIds) {
                if ((currentPos - (3 - i) >= 0) & (currentPos - (3 - i) < _listOfTreatmentUnits.Count)) {
                    _arrayOfTreatmentUnitSubIds[i].Position = currentPos - (3 - i);
                    _arrayOfTreatmentUnitSubIds[i].Visible = true;
                    _arrayOfTreatmentUnitSubIds[i].Text =
                        _listOfTreatmentUnits[currentPos - (3 - i)].GetValue(posSplitId);
                    checkedStr = _listOfTreatmentUnits[currentPos - (3 - i)].GetValue(posChecked);
                    if (checkedStr == "1") {
                        label.BackColor = Color.Green;
                        label.ForeColor = Color.Wheat;
                    } else {
                        label.BackColor = Color.White;
                        label.ForeColor = Color.Black;
                    }
                } else {
                    _arrayOfTreatmentUnitSubIds[i].Visible = false;
                }
                if (_listOfTreatmentUnits.Count > 0) {
                    if (i == 3) {
                        checkedStr = _listOfTreatmentUnits[currentPos + i - 3].GetValue(posChecked);
                        if (checkedStr == "1") {
                            label.BackColor = Color.Green;
                            label.ForeColor = Color.Wheat;
                        } else {
                            label.BackColor = Color.CornflowerBlue;
                            label.ForeColor = Color.Wheat;
                        }
                    }
                }
                i++;
            }
            if (_listOfTreatmentUnits.Count > 0) {
                _selectedTu = _listOfTreatmentUnits[currentPos];
                _selectedGUID = new Guid(_listOfTreatmentUnits[currentPos].GetValueByName("TreatmentUnitGUID"));
            }
            if (currentPos == (_listOfTreatmentUnits.Count - 1)) {
                btnDown.Enabled = false;
                btnDown.Invalidate();
            } else {
                btnDown.Enabled = true;
                btnDown.Invalidate();
            }
            if (currentPos == 0) {
                btnUp.Enabled = false;
                btnUp.Invalidate();
            } else {
                btnUp.Enabled = true;
                btnUp.Invalidate();
            }
        }

        /// <summary>
        /// Must run before the first showPos, because it creates the label arrays and the
        /// posChecked/posSplitId indexes that showPos reads.
        /// </summary>
        private void initControls()
        {
            // Integer scale factor from the display width: 240 gives 1 and 480 gives 2, while any
            // width under 240 gives 0 and collapses every label to zero size.
            int resf = _project.DisplayWidth / 240;
            _arrayOfTreatmentUnitIds = new ClickableLabel[7];
            _arrayOfTreatmentUnitSubIds = new ClickableLabel[7];
            for (int i = 0; i < 7; i++)
            {
                _arrayOfTreatmentUnitIds[i] = new ClickableLabel();
                _arrayOfTreatmentUnitIds[i].Parent = this;
                _arrayOfTreatmentUnitIds[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfTreatmentUnitIds[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfTreatmentUnitIds[i].Left = 0;
                // Rows step 35 units but are 36 tall, so neighbouring borders overlap by one unit.
                // At resf 1, row 0 starts at 34 just under labelInfo, and row 6 starts at 244.
                _arrayOfTreatmentUnitIds[i].Top = ((35 * i) * resf) + (34 * resf);
                _arrayOfTreatmentUnitIds[i].Height = 36 * resf;
                _arrayOfTreatmentUnitIds[i].Width = 150 * resf;
                _arrayOfTreatmentUnitIds[i].Visible = true;
                // Both columns share this handler, so clicking either cell of a row selects the
                // same list entry.
                _arrayOfTreatmentUnitIds[i].Click += ClickLableValue_Click;

                _arrayOfTreatmentUnitSubIds[i] = new ClickableLabel();
                _arrayOfTreatmentUnitSubIds[i].Parent = this;
                _arrayOfTreatmentUnitSubIds[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayOfTreatmentUnitSubIds[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
                _arrayOfTreatmentUnitSubIds[i].Left = 150 * resf;
                _arrayOfTreatmentUnitSubIds[i].Top = ((35 * i) * resf) + (34 * resf);
                _arrayOfTreatmentUnitSubIds[i].Height = 36 * resf;
                _arrayOfTreatmentUnitSubIds[i].Width = 50 * resf;
                _arrayOfTreatmentUnitSubIds[i].Visible = true;
                _arrayOfTreatmentUnitSubIds[i].Click += ClickLableValue_Click;

            }

            var tuDesc = _project.TreatmentUnitDesc;
            // ColumnOrder is one-based while GetValue takes a zero-based index, hence the minus
            // one.
            posChecked = tuDesc["Checked"].ColumnOrder - 1;
            posSplitId = tuDesc["SplitId"].ColumnOrder - 1;
        }

        /// <summary>
        /// Position was set by showPos to the list index the label currently shows, so a click
        /// re-centres the window on that row.
        /// </summary>
        void ClickLableValue_Click(object sender, EventArgs e)
        {
            var label = (ClickableLabel) sender;
            _currentPos = label.Position;
            showPos(_currentPos);
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees these keys before any child
        /// control.
        /// </summary>
        private void FormMovePlot_KeyDown(object sender, KeyEventArgs e)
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
                // Left closes the form without moving anything.
                Close();
            }
            if (e.KeyCode == Keys.Return)
            {
                // assignPlotToNewTreatmentUnit already calls Close itself before this Close runs.
                assignPlotToNewTreatmentUnit();
                Close();
            }
        }

        /// <summary>
        /// Only the sign of posToMove matters: positive moves one row down, and zero or negative
        /// moves one row up. The position is kept within 0 to Count - 1, and no redraw happens when
        /// already at an end.
        /// </summary>
        private void movePos(int posToMove)
        {
            if (posToMove > 0)
            {
                if (_currentPos < _listOfTreatmentUnits.Count - 1) 
                {
                    _currentPos = _currentPos + 1;
                    showPos(_currentPos);
                }
            }
            else {
                if (_currentPos > 0) {
                    _currentPos = _currentPos - 1;
                    showPos(_currentPos);
                }
            }
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Requires _selectedTu to be set, which showPos does only when the list is non-empty. The
        /// target GUID is read by column order from the table description, and the form is closed
        /// whatever the outcome.
        /// </summary>
        private void assignPlotToNewTreatmentUnit()
        {
            Dictionary<string, ColumnDesc> tuDesc = _project.TreatmentUnitDesc;
            int posDesc = tuDesc["Description"].ColumnOrder - 1;
            int posSplitKey = tuDesc["SplitId"].ColumnOrder - 1;
            int posTuGUID = tuDesc["TreatmentUnitGUID"].ColumnOrder - 1;
            var selectedGUID = new Guid(_selectedTu.GetValue(posTuGUID));
            // Moving into the unit the plot already belongs to is refused with a message and
            // nothing is written.
            if (selectedGUID == _tuGUID)
            {
                MessageBox.Show("Target treatmentunit and source treatmentunit are the same");
            }
            else
            {
                var tuRadieControll = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Controll.ReferenceUnitCheck(_project);

                // The database write happens only if ReferenceUnitCheck.CheckRadie accepts the
                // source and target pair; otherwise only a message is shown.
                if (tuRadieControll.CheckRadie(_currentTreatmentUnit, _selectedTu))
                {
                    var write = new DBSqlCeReferenceUnit(_project);
                    write.MoveReferenceUnit(_selectedRu, _selectedTu, _tuGUID);
                    string descSplitKey = _selectedTu.GetValue(posDesc);
                    string splitKey = _selectedTu.GetValue(posSplitKey);
                    // The split id is appended only when non-empty, so description "Stand 12" with
                    // split "2" is shown as "Stand 12-2", and with no split just "Stand 12".
                    if (splitKey.Length > 0)
                        descSplitKey = descSplitKey + "-" + splitKey;
                    MessageBox.Show("Plot assigned to: " + descSplitKey);
                } else
                {
                    MessageBox.Show("Target treatmentunit and source treatmentunit has different plot radius (tree or plant)");
                }
            }
            Close();
        }

        /// <summary>
        /// Order matters: controls and column indexes first, then the data, then the first redraw
        /// at position 0.
        /// </summary>
        private void FormMovePlot_Load(object sender, EventArgs e)
        {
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

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            assignPlotToNewTreatmentUnit();
        }
        /// <summary>
        /// Seven description labels, one per visible row; slot 3 is always the current entry.
        /// </summary>
        private ClickableLabel[] _arrayOfTreatmentUnitIds;
        private ClickableLabel[] _arrayOfTreatmentUnitSubIds;
        /// <summary>
        /// Index into _listOfTreatmentUnits of the entry shown in the middle row.
        /// </summary>
        private int _currentPos;
        private List<TreatmentUnit> _listOfTreatmentUnits;
        private Guid _selectedGUID;
        /// <summary>
        /// Target for the move, refreshed by every showPos call.
        /// </summary>
        private TreatmentUnit _selectedTu;
        /// <summary>
        /// Zero-based column index of the Checked value, set in initControls.
        /// </summary>
        private int posChecked;
        private int posSplitId;
        private readonly Project _project;
        private Label labelInfo;
        private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
        /// <summary>
        /// The plot being moved into the selected treatment unit.
        /// </summary>
        private ReferenceUnit _selectedRu;
        private PictureBox pictureBox1;
        /// <summary>
        /// GUID of the treatment unit the plot currently belongs to, compared against the chosen
        /// target.
        /// </summary>
        private Guid _tuGUID;
        private readonly string _tuDescription;
        /// <summary>
        /// Source treatment unit passed to the radius check together with the target.
        /// </summary>
        private TreatmentUnit _currentTreatmentUnit;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        private PictureButton btnClose;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The row labels are created in code and not added to components, so they are unhooked and
        /// disposed here. The arrays are then nulled so a second Dispose call skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && (_arrayOfTreatmentUnitIds != null)) {
                foreach(ClickableLabel label in _arrayOfTreatmentUnitIds) {
                    label.Click -= ClickLableValue_Click;
                    label.Dispose();
                }
                _arrayOfTreatmentUnitIds = null;
            }

            if (disposing && (_arrayOfTreatmentUnitSubIds != null)) {
                foreach (ClickableLabel label in _arrayOfTreatmentUnitSubIds) {
                    label.Click -= ClickLableValue_Click;
                    label.Dispose();
                }
                _arrayOfTreatmentUnitSubIds = null;
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMovePlot));
            this.labelInfo = new System.Windows.Forms.Label();
            this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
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
            this.btnOk.TabIndex = 52;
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
            this.btnDown.TabIndex = 51;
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
            this.btnUp.TabIndex = 50;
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
            this.btnClose.TabIndex = 49;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // FormMovePlot
            // 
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
            this.Name = "FormMovePlot";
            this.Text = "FormMovePlot";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormMovePlot_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMovePlot_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
