/*
 * A bottom-docked picker that steps through a column's pipe-separated valid values with left and
 * right buttons or keys, wrapping at both ends. BringPanelToFront places it on the given form,
 * splits the values and optional descriptions, accepts a custom display order only when its count
 * matches the values, and locates the current value. Each step goes through showPos, which maps
 * the step index through the custom order, updates the labels and the clickable label, and raises
 * SelectionChangedEvent. setCurrentpos then refreshes the one-based position counter. _currentPos
 * is an index into the display order, not into the value array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls
{
    public class InputPanelLeftRight : UserControl
    {
        public delegate void SelectionChanged(string value,string valuesDesc);

        private IContainer components;
        private Label labelInfo;
        private PictureButton btnClose;
        private Label labelValue;
        private PictureButton btnRight;
        private PictureButton btnLeft;
        private Label labelDesc;
        private Label lblCurrentPos;

        private Project _project;
        private Form _parentForm;
        private ClickableLabel _cLabel;
        private ColumnDesc _colDesc;
        /// <summary>
        /// Zero-based index in display order; the counter label shows it plus one.
        /// </summary>
        private int _currentPos;
        private int _maxPos;
        private string[] _validValues;
        private string[] _validValuesDesc;
        /// <summary>
        /// Maps a display index to a value index. It is null when absent or when its count differs
        /// from the value count, and entries out of range fall back to the display index itself.
        /// </summary>
        private List<int> _customOrder;

        public event SelectionChanged SelectionChangedEvent;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InputPanelLeftRight));
            labelInfo = new Label();
            labelValue = new Label();
            labelDesc = new Label();
            btnLeft = new PictureButton();
            btnRight = new PictureButton();
            btnClose = new PictureButton();
            lblCurrentPos = new Label();
            SuspendLayout();
            // 
            // labelInfo
            // 
            labelInfo.BackColor = Color.FromArgb(0, 192, 0);
            labelInfo.ForeColor = Color.White;
            labelInfo.Location = new Point(0, 110);
            labelInfo.Name = "labelInfo";
            labelInfo.Size = new Size(192, 35);
            labelInfo.Text = "label1";
            // 
            // labelValue
            // 
            labelValue.BackColor = Color.Blue;
            labelValue.Font = new Font("Tahoma", 18F, FontStyle.Regular);
            labelValue.ForeColor = Color.White;
            labelValue.Location = new Point(0, 71);
            labelValue.Name = "labelValue";
            labelValue.Size = new Size(145, 39);
            labelValue.Text = "label1";
            // 
            // labelDesc
            // 
            labelDesc.BackColor = Color.White;
            labelDesc.Font = new Font("Tahoma", 18F, FontStyle.Regular);
            labelDesc.ForeColor = Color.Black;
            labelDesc.Location = new Point(0, 0);
            labelDesc.Name = "labelDesc";
            labelDesc.Size = new Size(240, 70);
            labelDesc.Text = "label1";
            // 
            // btnLeft
            // 
            btnLeft.ImageButtonEnabled = (Image)resources.GetObject("btnLeft.ImageButtonEnabled");
            btnLeft.ImageButtonPress = (Image)resources.GetObject("btnLeft.ImageButtonPress");
            btnLeft.Location = new Point(145, 71);
            btnLeft.Name = "btnLeft";
            btnLeft.Size = new Size(48, 39);
            btnLeft.TabIndex = 18;
            btnLeft.MouseUp += new MouseEventHandler(btnLeft_MouseUp);
            // 
            // btnRight
            // 
            btnRight.ImageButtonEnabled = (Image)resources.GetObject("btnRight.ImageButtonEnabled");
            btnRight.ImageButtonPress = (Image)resources.GetObject("btnRight.ImageButtonPress");
            btnRight.Location = new Point(192, 71);
            btnRight.Name = "btnRight";
            btnRight.Size = new Size(48, 39);
            btnRight.TabIndex = 17;
            btnRight.MouseUp += new MouseEventHandler(btnRight_MouseUp);
            // 
            // btnClose
            // 
            btnClose.ImageButtonEnabled = (Image)resources.GetObject("btnClose.ImageButtonEnabled");
            btnClose.ImageButtonPress = (Image)resources.GetObject("btnClose.ImageButtonPress");
            btnClose.Location = new Point(192, 109);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(48, 39);
            btnClose.TabIndex = 14;
            btnClose.MouseUp += new MouseEventHandler(btnClose_MouseUp);
            // 
            // lblCurrentPos
            // 
            lblCurrentPos.BackColor = Color.Blue;
            lblCurrentPos.ForeColor = Color.White;
            lblCurrentPos.Location = new Point(89, 71);
            lblCurrentPos.Name = "lblCurrentPos";
            lblCurrentPos.Size = new Size(56, 20);
            lblCurrentPos.TextAlign = ContentAlignment.TopRight;
            // 
            // InputPanelLeftRight
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(lblCurrentPos);
            Controls.Add(labelDesc);
            Controls.Add(btnLeft);
            Controls.Add(btnRight);
            Controls.Add(labelValue);
            Controls.Add(labelInfo);
            Controls.Add(btnClose);
            Name = "InputpanelLeftRight";
            Size = new Size(240, 145);
            ResumeLayout(false);
        }

        public InputPanelLeftRight(Project project, Form parentForm)
        {
            InitializeComponent();
            // Not selectable, so the form's KeyDown gets the arrow keys (Mono uses them to move focus).
            SetStyle(ControlStyles.Selectable, false); TabStop = false;
            _project=project;
            _parentForm = parentForm;
        }


        public void BringPanelToFront(Form parentForm, ColumnDesc colDesc, ClickableLabel cLabel, string currentValue)
        {
            BringPanelToFront(parentForm, colDesc, cLabel, currentValue, null);
        }
        public void BringPanelToFront(Form parentForm, ColumnDesc colDesc, ClickableLabel cLabel, string currentValue, List<int> customOrder)
        {
            _cLabel = cLabel;
            _colDesc = colDesc;

            labelInfo.Text = _colDesc.Description;
            labelValue.Text = _cLabel.Text;


            Left = 0;
            // Anchors the panel to the bottom edge of the form, using the form's height before the
            // panel is parented to it.
            Top = parentForm.Height - Height;
            Parent = parentForm;
            this.Show();
            BringToFront();

            if (colDesc.ValidValuesDesc == null)
                _validValuesDesc = null;

            // An empty ValidValues still splits into one empty entry, so there is always at least
            // one position.
            _validValues = colDesc.ValidValues.Split('|');
            if (colDesc.ValidValuesDesc != null)
                _validValuesDesc = colDesc.ValidValuesDesc.Split('|');

            if (customOrder != null && _validValues != null && customOrder.Count == _validValues.Length)
                _customOrder = customOrder;
            else
                _customOrder = null;

            // Order matters: _customOrder must already be set here, because descCurrentPos
            // searches through it.
            descCurrentPos(colDesc, currentValue );
            showPos(_currentPos);

            setCurrentpos();

        }

        private void setCurrentpos()
        {
            lblCurrentPos.Text = "(" + (Convert.ToInt32(_currentPos)+1).ToString() + "/" + _maxPos.ToString() + ")";
        }

        private void descCurrentPos(ColumnDesc colDesc, string currentValue)
        {
            _currentPos = 0;

            // Example: values A|B|C with order [2,0,1] and current value A. i=0 maps to C and i=1
            // maps to A, so _currentPos becomes 1 and the counter shows (2/3). If no value
            // matches, position 0 is kept.
            for (int i = 0; i < _validValues.Length; i++)
            {
                int adj = i;
                if (_customOrder != null)
                    adj = _customOrder[i];
                if (adj < 0 || adj >= _validValues.Length)
                    adj = i;
                if (_validValues[adj] == currentValue)
                {
                    _currentPos = i;
                    break;
                }
            }
            _maxPos = _validValues.Length;
        }


        private void pictureButtonClose_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            this.Hide();
        }

        private void btnLeft_MouseUp(object sender, MouseEventArgs e)
        {
            LeftKey();
        }

        private void btnRight_MouseUp(object sender, MouseEventArgs e)
        {
            RightKey();
        }

        private void showPos(int origPos)
        {
            int pos = origPos;
            if (_customOrder != null)
            { 
                pos = _customOrder[origPos];
                if (pos < 0 || pos >= _validValues.Length)
                    pos = origPos;
            }
            labelValue.Text = _validValues[pos];
            if (_validValuesDesc != null)
            {
                // There may be fewer descriptions than values; a missing one shows as empty.
                if (pos < _validValuesDesc.Length)
                    labelDesc.Text = _validValuesDesc[pos];
                else
                    labelDesc.Text = "";
            }
            else
                labelDesc.Text = "";
            // The clickable label receives the description, not the value.
            _cLabel.Text = labelDesc.Text;

            SelectionChangedEvent(_validValues[pos], labelDesc.Text);
        }
        public void LeftKey()
        {
            // Stepping left from the first position wraps to the last.
            if (_currentPos > 0)
            {
                _currentPos--;
                showPos(_currentPos);
                setCurrentpos();
            }
            else
            {
                _currentPos = _maxPos - 1;
                showPos(_currentPos);
                setCurrentpos();
            }
        }
        public void RightKey()
        {
            // Stepping right from the last position wraps to the first.
            if (_currentPos < _maxPos - 1)
            {
                _currentPos++;
                showPos(_currentPos);
                setCurrentpos();
            }
            else
            {
                _currentPos = 0;
                showPos(_currentPos);
                setCurrentpos();

            }


        }
    }
}
