using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
  public class FormMain : System.Windows.Forms.Form
  {
    private PictureButton btnExit;
    private PictureButton pictureButton1;
    private HardwareButton hwb1;
    private PictureButton btnOk;
    private PictureButton btnDown;
    private PictureButton btnUp;
    private Label labelInfo;
    private PictureButton btnRight;
    private PictureButton btnSoundOff;
    private PictureButton btnSoundOn;
    private PictureButton btnHelp;
    private PictureButton btnComMenue;
    private Label labelVersion;
    private Project _project = null;
    private FormOpen _openForm;
    private List<string> _listOfForms;
    private int _currentPos;
    private ClickableLabel[] _arrayOfLabels;
    private CommunicationPanel _comMenue;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      if (disposing && _arrayOfLabels != null)
      {
        foreach (ClickableLabel label in _arrayOfLabels)
        {
          label.Click -= new EventHandler(ClickLableValue_Click);
          label.Dispose();
        }
        _arrayOfLabels = null;
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
      this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
      this.labelInfo = new System.Windows.Forms.Label();
      this.btnComMenue = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.btnHelp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.btnSoundOn = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.btnSoundOff = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.btnRight = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.pictureButton1 = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.btnExit = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
      this.labelVersion = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // hwb1
      // 
      this.hwb1.AssociatedControl = this;
      // 
      // labelInfo
      // 
      this.labelInfo.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
      this.labelInfo.ForeColor = System.Drawing.Color.Black;
      this.labelInfo.Location = new System.Drawing.Point(1, 4);
      this.labelInfo.Name = "labelInfo";
      this.labelInfo.Size = new System.Drawing.Size(68, 25);
      this.labelInfo.Text = "Ivent";
      // 
      // btnComMenue
      // 
      this.btnComMenue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnComMenue.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnComMenue.ImageButtonDisabled")));
      this.btnComMenue.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnComMenue.ImageButtonEnabled")));
      this.btnComMenue.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnComMenue.ImageButtonPress")));
      this.btnComMenue.Location = new System.Drawing.Point(40, 279);
      this.btnComMenue.Name = "btnComMenue";
      this.btnComMenue.Size = new System.Drawing.Size(41, 41);
      this.btnComMenue.TabIndex = 57;
      this.btnComMenue.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnComMenue_MouseUp);
      // 
      // btnHelp
      // 
      this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnHelp.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageButtonDisabled")));
      this.btnHelp.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageButtonEnabled")));
      this.btnHelp.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageButtonPress")));
      this.btnHelp.Location = new System.Drawing.Point(80, 279);
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.Size = new System.Drawing.Size(41, 41);
      this.btnHelp.TabIndex = 55;
      this.btnHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnHelp_MouseUp);
      // 
      // btnSoundOn
      // 
      this.btnSoundOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnSoundOn.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnSoundOn.ImageButtonDisabled")));
      this.btnSoundOn.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnSoundOn.ImageButtonEnabled")));
      this.btnSoundOn.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnSoundOn.ImageButtonPress")));
      this.btnSoundOn.Location = new System.Drawing.Point(120, 279);
      this.btnSoundOn.Name = "btnSoundOn";
      this.btnSoundOn.Size = new System.Drawing.Size(41, 41);
      this.btnSoundOn.TabIndex = 53;
      this.btnSoundOn.Visible = false;
      this.btnSoundOn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnSoundOn_MouseUp);
      // 
      // btnSoundOff
      // 
      this.btnSoundOff.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnSoundOff.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnSoundOff.ImageButtonDisabled")));
      this.btnSoundOff.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnSoundOff.ImageButtonEnabled")));
      this.btnSoundOff.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnSoundOff.ImageButtonPress")));
      this.btnSoundOff.Location = new System.Drawing.Point(120, 279);
      this.btnSoundOff.Name = "btnSoundOff";
      this.btnSoundOff.Size = new System.Drawing.Size(41, 41);
      this.btnSoundOff.TabIndex = 52;
      this.btnSoundOff.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnSoundOff_MouseUp);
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
      this.btnRight.TabIndex = 44;
      this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
      // 
      // btnOk
      // 
      this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
      this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
      this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
      this.btnOk.Location = new System.Drawing.Point(199, 139);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(41, 36);
      this.btnOk.TabIndex = 40;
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
      this.btnDown.TabIndex = 39;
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
      this.btnUp.TabIndex = 38;
      this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
      // 
      // pictureButton1
      // 
      this.pictureButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.pictureButton1.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("pictureButton1.ImageButtonDisabled")));
      this.pictureButton1.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("pictureButton1.ImageButtonEnabled")));
      this.pictureButton1.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("pictureButton1.ImageButtonPress")));
      this.pictureButton1.Location = new System.Drawing.Point(40, 279);
      this.pictureButton1.Name = "pictureButton1";
      this.pictureButton1.Size = new System.Drawing.Size(200, 41);
      this.pictureButton1.TabIndex = 1;
      // 
      // btnExit
      // 
      this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnExit.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnExit.ImageButtonDisabled")));
      this.btnExit.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnExit.ImageButtonEnabled")));
      this.btnExit.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnExit.ImageButtonPress")));
      this.btnExit.Location = new System.Drawing.Point(0, 279);
      this.btnExit.Name = "btnExit";
      this.btnExit.Size = new System.Drawing.Size(41, 41);
      this.btnExit.TabIndex = 0;
      this.btnExit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnExit_MouseUp);
      // 
      // labelVersion
      // 
      this.labelVersion.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
      this.labelVersion.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
      this.labelVersion.Location = new System.Drawing.Point(64, 4);
      this.labelVersion.Name = "labelVersion";
      this.labelVersion.Size = new System.Drawing.Size(97, 25);
      this.labelVersion.Text = "2009.10";
      // 
      // FormMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(240, 320);
      this.Controls.Add(this.labelVersion);
      this.Controls.Add(this.btnComMenue);
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.btnSoundOn);
      this.Controls.Add(this.btnSoundOff);
      this.Controls.Add(this.btnRight);
      this.Controls.Add(this.labelInfo);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnDown);
      this.Controls.Add(this.btnUp);
      this.Controls.Add(this.pictureButton1);
      this.Controls.Add(this.btnExit);
      this.KeyPreview = true;
      this.Location = new System.Drawing.Point(0, 0);
      this.MinimizeBox = false;
      this.Name = "FormMain";
      this.Text = "Heureka - Ivent";
      this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
      this.Load += new System.EventHandler(this.FormMain_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
      this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components = null;

    #region CodeBehind 

    public FormMain()
    {
      InitializeComponent();

    }

    private void FormMain_Load(object sender, EventArgs e)
    {
      init();
      showPos(0);
    }

    /// <summary>
    /// Initialize form
    /// </summary>
    private void init()
    {
      if (_project == null)
        _project = new Project();

      _project.DisplayWidth = this.Bounds.Width;
      _project.DisplayHeight = this.Bounds.Height;

      _project.ComportNameCaliper = "COM9";
      _project.ComportNameDME = "COM8";
      _project.ComportNameGPS = "COM2";

      _listOfForms = new List<string>();
      _listOfForms.Add("Open Inventory");
      _listOfForms.Add("Settings");
      _listOfForms.Add("Backup");

      int mod = _project.DisplayWidth / 240;

      _arrayOfLabels = new ClickableLabel[7];
      for (int i = 0; i < 7; i++)
      {
        _arrayOfLabels[i] = new ClickableLabel();
        _arrayOfLabels[i].Parent = this;
        _arrayOfLabels[i].BorderStyle = BorderStyle.FixedSingle;
        _arrayOfLabels[i].Font = new Font("Tahoma", 12, FontStyle.Regular);
        _arrayOfLabels[i].Left = 0;
        _arrayOfLabels[i].Top = (35 * i) * mod + 34 * mod;
        _arrayOfLabels[i].Height = 36 * mod;
        _arrayOfLabels[i].Width = 200 * mod;
        _arrayOfLabels[i].Visible = true;
        _arrayOfLabels[i].Click += new EventHandler(ClickLableValue_Click);
      }

      _comMenue = new CommunicationPanel(_project);
      _comMenue.Visible = false;
    }

    /// <summary>
    /// Event by clicking on a lable
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">event arguments</param>
    private void ClickLableValue_Click(object sender, EventArgs e)
    {
      ClickableLabel selectedLabel = (ClickableLabel)sender;

      _currentPos = selectedLabel.Position;
      showPos(_currentPos);
    }

    /// <summary>
    /// Move to position pos for posToMove
    /// </summary>
    /// <param name="posToMove">1 or -1</param>
    private void movePos(int posToMove)
    {
      if (posToMove > 0)//moveDown
      {
        if (_currentPos < _listOfForms.Count - 1)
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

    /// <summary>
    /// Shows actual seleted position
    /// </summary>
    /// <param name="currentPos">selectedLabel ID</param>
    private void showPos(int currentPos)
    {
      int n = 0;
      foreach (ClickableLabel label in _arrayOfLabels)
      {
        if (((currentPos - (3 - n)) >= 0) && (currentPos - (3 - n) < _listOfForms.Count))
        {
          _arrayOfLabels[n].Position = currentPos - (3 - n);
          _arrayOfLabels[n].Visible = true;
          _arrayOfLabels[n].Text = _listOfForms[(int)currentPos - (3 - n)];
        }
        else
          _arrayOfLabels[n].Visible = false;

        if ((n == 3) && ((currentPos - (3 - n) >= 0) && (currentPos - (3 - n) < _listOfForms.Count)))
        {
          label.BackColor = Color.CornflowerBlue; ;
          label.ForeColor = Color.Wheat; ;
        }

        n++;
      };

      if (currentPos == _listOfForms.Count - 1)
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

    #endregion
    #region EventsFormMain

    private void btnExit_MouseUp(object sender, MouseEventArgs e)
    {
      CloseApp();
    }

    /// <summary>
    /// KeyDown event by pressing HardwareKeys 
    /// </summary>
    /// <param name="sender">object sender</param>
    /// <param name="e">event arguments</param>
    private void FormMain_KeyDown(object sender, KeyEventArgs e)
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
        CloseApp();
      }
      if (e.KeyCode == Keys.Right)
      {
        if (_currentPos == 0)
          openInventory();
        else
          if (_currentPos == 1)
            openSettings();
          else
            if (_currentPos == 2)
              openBackup();
      }
      if (e.KeyCode == Keys.Return)
      {
        if (_currentPos == 0)
          openInventory();
        else
          if (_currentPos == 1)
            openSettings();
          else
            if (_currentPos == 2)
              openBackup();
      }
    }

    /// <summary>
    /// Close Application
    /// </summary>
    private void CloseApp()
    {
      if (MessageBox.Show("Do you want close the application?", "Information", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
      {
        _project.Dispose();
        Application.Exit();
      }
    }

    /// <summary>
    /// Open inventory 
    /// </summary>
    private void openInventory()
    {
      _openForm = new FormOpen(_project);
      _openForm.ShowDialog();
      _openForm.Dispose();
    }

    /// <summary>
    /// Open Settings
    /// </summary>
    private void openSettings()
    {
      FormSettings settings = new Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory.FormSettings();
      settings.ShowDialog();
      settings.Dispose();
    }

    /// <summary>
    /// Open backup
    /// </summary>
    private void openBackup()
    {
      FormBackup backup = new FormBackup(_project);
      backup.ShowDialog();
      backup.Dispose();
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
        openInventory();
      else
        if (_currentPos == 1)
          openSettings();
        else
          if (_currentPos == 2)
            openBackup();
    }

    private void btnOk_MouseUp(object sender, MouseEventArgs e)
    {
      if (_currentPos == 0)
        openInventory();
      else
        if (_currentPos == 1)
          openSettings();
        else
          if (_currentPos == 2)
            openBackup();
    }

    private void btnSoundOn_MouseUp(object sender, MouseEventArgs e)
    {
      _project.PlaySoundMainForm = false;
      btnSoundOff.Visible = true;
      btnSoundOn.Visible = false;
    }

    private void btnSoundOff_MouseUp(object sender, MouseEventArgs e)
    {
      _project.PlaySoundMainForm = true;
      btnSoundOff.Visible = false;
      btnSoundOn.Visible = true;
    }

    private void btnHelp_MouseUp(object sender, MouseEventArgs e)
    {
      String call = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
      Help.ShowHelp(this, call + "\\help.htm");
    }

    private void btnComMenue_MouseUp(object sender, MouseEventArgs e)
    {
      _comMenue.Left = btnExit.Width + btnExit.Left - 2;
      _comMenue.Top = this.Height - _comMenue.Height - 2;
      _comMenue.BrinPanelToFront(this);
    }

    #endregion
  }
}
