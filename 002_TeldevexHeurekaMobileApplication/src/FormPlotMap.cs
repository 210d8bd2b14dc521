/*
 * Shows a map of the trees recorded for one reference unit and describes any tree the user taps.
 * The constructor builds the controls. Init then reads the unit's GUID from its row using the
 * project's column descriptions, loads that unit's trees from the local database and hands them to
 * a MapControl that works on picMap. Taps on the map go to the MapControl to select a tree, and
 * the two bottom labels then describe it. The left key or the close button closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Map;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    /// <summary>
    /// Shows trees for selected plot/circle plot in a reference unit
    /// </summary>
    public class FormPlotMap : Form
    {
        #region member variables

        private readonly ReferenceUnit _ru;
        private readonly Project _project;
        private List<TreePos> listOfTrees;
        private MapControl _mControl;

        private Label labelInfo;
        private PictureBox pictureBox1;
        private HardwareButton hwb1;
        private PictureButton btnClose;
        private PictureBox picMap;
        private Label lblTreeId;
        private Label labelPosition;
        private IContainer components = null;

        #endregion

        #region constructors

        public FormPlotMap(Project project, ReferenceUnit ru, string selectedPlotDesc)
        {
            // This must run first: the next line writes to labelInfo, and Init passes picMap to
            // the MapControl, and both are created here.
            InitializeComponent();

            labelInfo.Text = "Plot: " + selectedPlotDesc;
            _project = project;
            _ru = ru;

            Init();
        }

        private void Init()
        {
            Dictionary<string, ColumnDesc> dict = _project.ReferenceUnitDesc;
            // ColumnOrder is one-based, while GetValue takes a zero-based index. For example,
            // ColumnOrder 3 reads index 2.
            var refGuid = new Guid(_ru.GetValue(dict["ReferenceUnitGUID"].ColumnOrder - 1));

            var db = new DBSqlCeRead(_project);
            listOfTrees = db.GetMapTrees(refGuid);

            _mControl = new MapControl(picMap, listOfTrees, _project.PlotRadiusTree, _project);
        }

        #endregion

        #region events

        /// <summary>
        /// KeyPreview is set in the designer, so the form gets this key before the focused child
        /// control does.
        /// </summary>
        private void FormPlotMap_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left)
                Close();
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            Close();
        }

        private void picMap_MouseDown(object sender, MouseEventArgs e)
        {
            _mControl.SelectTree(e.X, e.Y);

            // When the tap selects no tree, both labels keep their earlier text.
            if (_mControl.SelectedTree != null)
            {
                lblTreeId.Text = "Id: " + _mControl.SelectedTree.TreeId.ToString() + ", " + _mControl.SelectedTree.Tree() +
                    "/" + _mControl.SelectedTree.Diameter + " mm";

                // Distance is rounded to two decimals and angle to a whole number. For example,
                // 4.567 and 123.6 show as "4.57 m, 124 º".
                labelPosition.Text = "Pos: " + Convert.ToString(Math.Round(_mControl.SelectedTree.Distance, 2)) + " m, " +
                                     Convert.ToString(Math.Round(_mControl.SelectedTree.Angle, 0)) + " \u00BA";
            }
        }

        #endregion

        #region overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            if (disposing && _mControl != null)
            {
                _mControl = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region designer

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormPlotMap));
            labelInfo = new Label();
            pictureBox1 = new PictureBox();
            hwb1 = new HardwareButton();
            btnClose = new PictureButton();
            picMap = new PictureBox();
            lblTreeId = new Label();
            labelPosition = new Label();
            SuspendLayout();
            // 
            // labelInfo
            // 
            labelInfo.Font = new Font("Tahoma", 14F, FontStyle.Regular);
            labelInfo.Location = new Point(1, 4);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(238, 25);
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(41, 279);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(199, 41);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            // 
            // hwb1
            // 
            hwb1.AssociatedControl = this;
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
            btnClose.TabIndex = 38;
            btnClose.MouseUp += btnClose_MouseUp;
            // 
            // picMap
            // 
            picMap.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picMap.Location = new Point(0, 35);
            picMap.Name = "picMap";
            picMap.Size = new Size(240, 240);
            picMap.MouseDown += picMap_MouseDown;
            // 
            // lblTreeId
            // 
            lblTreeId.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblTreeId.BackColor = Color.FromArgb(224, 224, 224);
            lblTreeId.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            lblTreeId.Location = new Point(45, 280);
            lblTreeId.Name = "lblTreeId";
            lblTreeId.Size = new Size(192, 20);
            // 
            // labelPosition
            // 
            labelPosition.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            labelPosition.BackColor = Color.FromArgb(224, 224, 224);
            labelPosition.Font = new Font("Tahoma", 12F, FontStyle.Regular);
            labelPosition.Location = new Point(45, 299);
            labelPosition.Name = "labelPosition";
            labelPosition.Size = new Size(192, 20);
            // 
            // FormPlotMap
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new Size(240, 320);
            Controls.Add(labelPosition);
            Controls.Add(lblTreeId);
            Controls.Add(picMap);
            Controls.Add(labelInfo);
            Controls.Add(pictureBox1);
            Controls.Add(btnClose);
            KeyPreview = true;
            Location = new Point(0, 0);
            MinimizeBox = false;
            Name = "FormPlotMap";
            Text = "FormPlotMap";
            WindowState = FormWindowState.Maximized;
            KeyDown += FormPlotMap_KeyDown;
            ResumeLayout(false);
        }

        #endregion
    }
}
