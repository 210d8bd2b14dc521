/*
 * Shows one tree record as a scrolling list of its visible columns and lets the user edit them,
 * then checks the record before closing. The constructor sets the project's sample-tree mode and
 * fills _validPos with the raw indexes of the visible columns. Load builds seven name/value label
 * pairs, and showPos centres that window on _currentPos, with slot 3 as the highlighted current
 * row. Buttons, keys and label clicks move _currentPos, and Enter opens a numeric or a left/right
 * input panel whose events write straight into _selectedTree. CloseForm may mark a new tree as a
 * sample tree, then runs FormControl and closes only when no errors remain.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Sound;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    public class FormTree : Form
    {
        private Label labelInfo;
        private HardwareButton hwb1;
        private PictureBox pictureBox1;
        private PictureButton btnOk;
        private PictureButton btnDown;
        private PictureButton btnUp;
        private PictureButton btnClose;


        /// <summary>
        /// The record being edited: panel events write each entry into it at once through SetValue,
        /// and this form never copies or restores it.
        /// </summary>
        private Tree _selectedTree;

        private Project _project;
        /// <summary>
        /// An index into _validPos, not a raw column index, ranging from 0 to _validPos.Count - 1;
        /// its row is always drawn in slot 3.
        /// </summary>
        private int _currentPos;

        /// <summary>
        /// Seven value labels, one per slot; showPos stores in each label's Position the raw column
        /// index it shows, which UserClickLabel reads back.
        /// </summary>
        private ClickableLabel[] _arrayValues;
        private ClickableLabel[] _arrayDesc;

        private InputPanelNumeric _InputPanelNumeric;
        private InputpanelLeftRight _InputPanelLeftRight;

        /// <summary>
        /// Raw column indexes, in tree order, whose ColumnDesc is Visible; for columns A (visible),
        /// B (hidden), C (visible) it holds [0, 2].
        /// </summary>
        private List<int> _validPos;
        /// <summary>
        /// Decides whether CloseForm may turn the record into a sample tree; enableDisableFields
        /// also uses it to reset sample-tree mode.
        /// </summary>
        private bool _IsNewTree;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Both panels are created together in the constructor, so a non-null numeric panel
            // implies a left/right panel; handlers are removed before disposal so neither panel
            // keeps delegates into this form.
            if (disposing && _InputPanelNumeric != null)
            {
                _InputPanelNumeric.ClickedNumericEvent -= ClickedNumericValue_Event;
                _InputPanelNumeric.ClickedBackEvent -= ClickedBack_Event;
                _InputPanelNumeric.ClickedDotEvent -= ClickedDot_Event;
                _InputPanelNumeric.Dispose();
                _InputPanelNumeric = null;

                _InputPanelLeftRight.ClickedLeftEvent -= ClickedLeft_Event;
                _InputPanelLeftRight.ClickedRightEvent -= ClickedRight_Event;
                _InputPanelLeftRight.Dispose();
                _InputPanelLeftRight = null;
            }

            // The label arrays exist only after Load has run initControls, so these null checks
            // cover a form disposed without ever being shown.
            if (disposing && _arrayDesc != null)
            {
                foreach (ClickableLabel label in _arrayDesc)
                {
                    label.Click-=ClickLableDesc_Click;
                    label.Dispose();
                }
                _arrayDesc = null;
            }

            if (disposing && _arrayValues != null)
            {
                foreach (ClickableLabel label in _arrayValues)
                {
                    label.Click -= ClickLableValue_Click;
                    label.Dispose();
                }
                _arrayValues = null;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTree));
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
            // hwb1
            // 
            this.hwb1.AssociatedControl = this;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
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
            this.btnOk.TabIndex = 35;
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
            this.btnDown.TabIndex = 34;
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
            this.btnUp.TabIndex = 33;
            this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 279);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 32;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // FormTree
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
            this.MinimizeBox = false;
            this.Name = "FormTree";
            this.Text = "FormTree";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FormTree_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTree_KeyDown);
            this.ResumeLayout(false);

        }

        private IContainer components = null;

        #endregion

        #region Constructors, finalize and dispose method


        /// <summary>
        /// selectedTree must not be null, because its Description is read at once; the panels are
        /// built here but their events are wired only in initControls when the form loads.
        /// </summary>
        public FormTree(Project project, Guid ruTreeGUID, Tree selectedTree, bool IsNewTree )
        {
            InitializeComponent();
            _project = project;
            _selectedTree = selectedTree;
            _IsNewTree = IsNewTree;
            labelInfo.Text = "Edit tree: "+_selectedTree.Description;
            _InputPanelNumeric = new InputPanelNumeric(_project, this);
            _InputPanelLeftRight = new InputpanelLeftRight(_project, this);

            enableDisableFields(IsNewTree);

            validPos();
           
            
        }



        /// <summary>
        /// Sets the project-wide sample-tree mode from the record's IsSampleTree column: "TRUE" or
        /// "1" turn it on, any other text, including empty, turns it off, and a new tree always
        /// starts with it off. GetValue is given ColumnOrder - 1, so ColumnOrder is one-based, and
        /// TreeDesc must contain the key "IsSampleTree" or the dictionary lookup throws.
        /// </summary>
        private void enableDisableFields(bool isNewTree)
        {
            if (!isNewTree)
            {
                Dictionary<string, ColumnDesc> desc = _project.TreeDesc;
                string isSampletree = _selectedTree.GetValue(desc["IsSampleTree"].ColumnOrder - 1);

                if (isSampletree == "TRUE" || isSampletree == "1")
                    _project.IsSampleTree(true);
                else
                    _project.IsSampleTree(false);
            }
            else
            {
                _project.IsSampleTree(false);
            }
               
        }

        /// <summary>
        /// pos counts every column, hidden or not, so each stored entry is a raw column index;
        /// every column name in the tree must be a key of TreeDesc. Later code reads
        /// _validPos[_currentPos], so at least one visible column is expected.
        /// </summary>
        private void validPos()
        {

            List<ColumnValue> listOfTrees = _selectedTree.GetTree;
            Dictionary<string, ColumnDesc> desc = _project.TreeDesc;
            int pos=0;


            _validPos = new List<int>();
            foreach (ColumnValue val in listOfTrees)
            {
                if (desc[val.Name].Visible)
                {
                    _validPos.Add(pos);

                }
                pos++;
            }

        }

        private void initControls()
        {
            _InputPanelNumeric.ClickedNumericEvent+=ClickedNumericValue_Event;
            _InputPanelNumeric.ClickedBackEvent+=ClickedBack_Event;
            _InputPanelNumeric.ClickedDotEvent+=ClickedDot_Event;

            _InputPanelLeftRight.ClickedLeftEvent += ClickedLeft_Event;
            _InputPanelLeftRight.ClickedRightEvent += ClickedRight_Event;

            // Integer division: a 240-pixel-wide display gives 1, 480 gives 2, and 320 also gives
            // 1; fonts are not scaled by it.
            int multiFactor = _project.DisplayWidth / 240;

            _arrayDesc = new ClickableLabel[7];
            _arrayValues = new ClickableLabel[7];

            for (int i = 0; i < 7; i++)
            {
                _arrayDesc[i] = new ClickableLabel();
                _arrayDesc[i].Parent = this;
                _arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayDesc[i].Font = new System.Drawing.Font("Tahoma", 12, FontStyle.Regular);
                _arrayDesc[i].Left = 0*multiFactor;
                // Rows are 35 apart but 36 high, so neighbouring borders overlap by one pixel;
                // with a factor of 1, slot 2 starts at 70 + 34 = 104, and slot 0 lines up with
                // btnUp's top at 34.
                _arrayDesc[i].Top = 35*i * multiFactor + 34 * multiFactor;
                _arrayDesc[i].Height = 36*multiFactor;
                _arrayDesc[i].Width = 70*multiFactor;
                _arrayDesc[i].Visible = true;
                _arrayDesc[i].Click += new System.EventHandler(this.ClickLableDesc_Click);
                
            }

            for (int i = 0; i < 7; i++)
            {
                _arrayValues[i] = new ClickableLabel();
                _arrayValues[i].Parent = this;
                _arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
                _arrayValues[i].Font = new System.Drawing.Font("Tahoma", 12, FontStyle.Regular);
                // Starts at 69 so it overlaps the 70-wide name label by one pixel and ends at 200,
                // next to the buttons at x = 199.
                _arrayValues[i].Left = 69*multiFactor;
                _arrayValues[i].Top = 35*i * multiFactor + 34 * multiFactor;
                _arrayValues[i].Height = 36*multiFactor;
                _arrayValues[i].Width = 131 * multiFactor;
                _arrayValues[i].Visible = true;
                _arrayValues[i].Click += new System.EventHandler(this.ClickLableValue_Click);
            }


            
        }

        #endregion



        #region Events

        private void ClickLableValue_Click(object sender, EventArgs e)
        {
            // While the numeric panel is open with an invalid entry, the click is ignored, so the
            // user cannot leave a field that holds a bad value.
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
                return;

            ColumnDesc colDesc=UserClickLabel(sender,e);
            // With keyEnter false, showPanel only hides the panels, so clicking a row selects it
            // without opening an editor.
            showPanel(false);

        }

        /// <summary>
        /// Turns the clicked label's raw column index back into a _validPos index and recentres the
        /// list on it. For example, with _currentPos 4, a click on slot 5 gives 4 - 3 + 5 = 6, so
        /// that row moves to slot 3.
        /// </summary>
        private ColumnDesc UserClickLabel(object sender, EventArgs e) 
        {
            ClickableLabel cLabel = (ClickableLabel)sender;
            Dictionary<string, ColumnDesc> desc = _project.TreeDesc;
            
           
            ColumnDesc colDesc = desc[_selectedTree.GetName(cLabel.Position)];

            

            if (_currentPos != getPos(cLabel.Position))
            {
                _currentPos = getPos(cLabel.Position);
                showPos(_currentPos);
                
            }

            return colDesc;

        }

        /// <summary>
        /// Linear search over _validPos; a raw index that is not found gives 0, which selects the
        /// first visible row.
        /// </summary>
        private int getPos(int pos)
        {

            for (int i = 0; i < _validPos.Count; i++)
            {
                if (pos == _validPos[i])
                {
                    return i;
                }
            }
            return 0;

           
        }

        /// <summary>
        /// Only the sign of posToMove counts, and each call moves by one row. At either end nothing
        /// moves and nothing is redrawn; there is no wrap-around.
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

        private void refreshSelctedPos()
        {
        
        }


        /// <summary>
        /// Slot i shows the row at currentPos - 3 + i, and slots outside 0.._validPos.Count - 1 are
        /// hidden. With five visible columns and currentPos 1, slots 0 and 1 are hidden, and slots
        /// 2 to 6 show rows 0 to 4. Only slot 3 is ever recoloured, so the other slots keep their
        /// default colours.
        /// </summary>
        private void showPos(int currentPos)
        {
           

            for (int i = 0; i < 7; i++)
            {


                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
                {
                    _arrayValues[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayValues[i].Visible = true;
                    // The value label shows GetValueDesc for the column, while the name label
                    // below uses GetShortName.
                    _arrayValues[i].Text = _selectedTree.GetValueDesc(_validPos[currentPos - (3 - i)]);
                }
                else
                {
                    _arrayValues[i].Visible = false;
                }

                if (i == 3)
                {
                    _arrayValues[i].BackColor = Color.CornflowerBlue;
                    _arrayValues[i].ForeColor = Color.Wheat;
                 }



                


            }



            
            for (int i = 0; i < 7; i++)
            {

                if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
                {
                    _arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
                    _arrayDesc[i].Visible = true;
                    _arrayDesc[i].Text = _selectedTree.GetShortName(_validPos[currentPos - (3 - i)]);
                }
                else
                {
                    _arrayDesc[i].Visible = false;
                }

                if (i == 3)
                {

                    _arrayDesc[i].BackColor = Color.CornflowerBlue;
                    _arrayDesc[i].ForeColor = Color.Wheat;
                }

            }

            

            // Each arrow button is disabled at its own end of the list, and Invalidate forces a
            // repaint after its state changes.
            if (currentPos == _validPos.Count - 1)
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

            // Every column in _validPos is visible, so showPanel(false) only hides both panels;
            // moving therefore closes any open editor before it could write into the new row.
            if (_InputPanelNumeric.Visible || _InputPanelLeftRight.Visible)
            {
                showPanel(false);
            }
           

        }

        /// <summary>
        /// Picks the editor from ValidValues. A '|'-separated list with more than one entry, such
        /// as "1|2|3", uses the left/right panel, which gets the current raw value. Null or a
        /// single entry such as "5" uses the numeric panel. With keyEnter true the chosen panel
        /// toggles: it opens if hidden and hides if shown. Both panels are tied to the highlighted
        /// label _arrayValues[3].
        /// </summary>
        private void showPanel(bool keyEnter) 
        {
            Dictionary<string, ColumnDesc> desc = _project.TreeDesc;
            ColumnDesc colDesc=desc[_selectedTree.GetName(_validPos[_currentPos])];

            if (colDesc.Visible)
            {
                if ((colDesc.ValidValues != null))
                {
                    string[] list= colDesc.ValidValues.Split('|');
                    
                    if (list.Length > 1)
                    {
                        _InputPanelNumeric.Hide();
                        if (!_InputPanelLeftRight.Visible & keyEnter) _InputPanelLeftRight.BringPanelToFront(this, colDesc, _arrayValues[3], _selectedTree.GetValue(_validPos[_currentPos])); else _InputPanelLeftRight.Visible = false;
                    }
                    else
                    {
                        _InputPanelLeftRight.Hide();
                        if (!_InputPanelNumeric.Visible & keyEnter) _InputPanelNumeric.BringPanelToFront(this, colDesc, _arrayValues[3]); else _InputPanelNumeric.Visible = false;
                    }
                }
                else
                {
                    _InputPanelLeftRight.Hide();
                    if ( !_InputPanelNumeric.Visible & keyEnter) _InputPanelNumeric.BringPanelToFront(this, colDesc, _arrayValues[3]); else _InputPanelNumeric.Visible = false;
                }
            }
            else
            {
                _InputPanelLeftRight.Hide();
                _InputPanelNumeric.Hide();
            }
        }

        /// <summary>
        /// Each numeric panel event passes a string that replaces both the highlighted label's text
        /// and the tree's value in the current column.
        /// </summary>
        private void ClickedNumericValue_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedTree.SetValue(_validPos[_currentPos], numericValue);
        }

        private void ClickedBack_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedTree.SetValue(_validPos[_currentPos], numericValue);

        }

        private void ClickedDot_Event(string numericValue)
        {
            _arrayValues[3].Text = numericValue;
            _selectedTree.SetValue(_validPos[_currentPos], numericValue);
        }

        /// <summary>
        /// Only the tree value changes here; this handler never writes _arrayValues[3].
        /// </summary>
        private void ClickedLeft_Event(string value, string valueDescription)
        {
            _selectedTree.SetValue(_validPos[_currentPos], value );
        }

        private void ClickedRight_Event(string value, string valueDescription)
        {
            _selectedTree.SetValue(_validPos[_currentPos], value);
        }

     
        #endregion

   

  

        #region Event_methods

        private void ClickLableDesc_Click(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Same guard as the keyboard: an invalid numeric entry blocks navigation.
        /// </summary>
        private void btnUp_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(-1);
            
        }

        private void btnDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            movePos(1);

        }

        /// <summary>
        /// The labels are created here rather than in the constructor, and both panels are hidden
        /// before the first showPos, so that call does not reach showPanel.
        /// </summary>
        private void FormTree_Load(object sender, EventArgs e)
        {
            initControls();

            _currentPos = 0;
            _InputPanelNumeric.Visible = false;
            _InputPanelLeftRight.Visible = false;
            showPos(_currentPos);
        }

        /// <summary>
        /// KeyPreview is set, so the form sees each key before its controls do. Up and Down move
        /// rows, and because moving hides any open panel, they also close the editor. Left closes
        /// the form only when no panel is open. An invalid numeric entry returns early for arrows
        /// and Return, which also skips the Enter toggle.
        /// </summary>
        private void FormTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {

                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                movePos(-1);
            }

            if (e.KeyCode == Keys.Down)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
                movePos(1);

            }

            if (e.KeyCode == Keys.Left)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;

                if (!_InputPanelLeftRight.Visible && !_InputPanelNumeric.Visible) CloseForm();
            }
            if (e.KeyCode == Keys.Right)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            }

            if (e.KeyCode == Keys.Return)
            {
                if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
            }

            // KeyValue 13 is Enter, which toggles the editor for the current row.
            if (e.KeyValue == 13 )
            {
                showPanel(true);

            }

            if (_InputPanelNumeric.Visible)
            {
                if (e.Modifiers == Keys.None)
                {
                    // Digits 48-57, 190 (the period key) and 8 (backspace), pressed without
                    // modifiers, go to the numeric panel.
                    if ((e.KeyValue >= 48 && e.KeyValue <= 57) || e.KeyValue == 190 || e.KeyValue==8)
                    {
                        _InputPanelNumeric.KeyboardValue(e.KeyValue);

                    }
                }
            }


            if (_InputPanelLeftRight.Visible)
            {
                // 37 and 39 are the Left and Right arrow keys; while the left/right panel is open
                // they cycle its values instead of closing the form.
                if (e.KeyValue == 37)
                    _InputPanelLeftRight.LeftKey();
                else
                    if (e.KeyValue == 39)
                        _InputPanelLeftRight.RightKey();
            }
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {

            CloseForm();
        }

      

        private void btnOk_MouseUp(object sender, MouseEventArgs e)
        {
            showPanel(false);

        }


        #endregion




        /// <summary>
        /// For a new tree with a non-empty Diameter, RandomParam decides whether it is a sample
        /// tree. If so, IsSampleTree and TypeCode are set to "1" and sampletree.wav, read from the
        /// executable's folder, is played. Convert.ToInt32 needs a whole-number string, so a value
        /// such as "12.5" throws FormatException. FormControl then checks the record; when it finds
        /// errors, the dialog is shown and the form closes only if no errors remain afterwards,
        /// otherwise it stays open for correction.
        /// </summary>
        private void CloseForm() 
        {

            if (_IsNewTree)
            {
                Dictionary<string, ColumnDesc> desc = _project.TreeDesc;
                if (!string.IsNullOrEmpty(_selectedTree.GetValue(desc["Diameter"].ColumnOrder - 1)))
                {
                    bool isSamp = RandomParam.IsSampleTree(Convert.ToInt32(_selectedTree.GetValue(desc["Diameter"].ColumnOrder - 1)), _project);

                    if (isSamp)
                    {
                        _selectedTree.SetValue(desc["IsSampleTree"].ColumnOrder - 1, "1");
                        _selectedTree.SetValue(desc["TypeCode"].ColumnOrder - 1, "1");

                        string path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
                        Sound sound = new Sound(path + "\\sampletree.wav");
                        sound.Play();
                    }
                }

            }


            FormControl fcontrol = new FormControl(_project);
            Cursor.Current = Cursors.Default;
            fcontrol.CheckTree(_selectedTree);
            
            if (fcontrol.NumberOferrors > 0)
            {
                fcontrol.ShowDialog();
                fcontrol.Dispose();
              
                if (!fcontrol.ContainsErrors()) Close();
            }
            else
            {
                fcontrol.Dispose();
                Close();
            }
            
        }
    }


}
