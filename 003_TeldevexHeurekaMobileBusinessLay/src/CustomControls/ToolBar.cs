/*
 * A fixed 240 by 41 pixel row of six picture buttons, each loading its disabled, enabled and
 * pressed images from the control's resources. The constructor runs only the designer setup, and
 * the buttons are private fields with no handlers attached in this class.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls
{
	public class ToolBar : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The buttons start at x = 0 and step 40 pixels to the right, each 41 wide, so neighbours
		/// overlap by one pixel.
		/// </summary>
		private PictureButton btnClose;
        private PictureButton btnSave;
        private PictureButton btnUndo;
        private PictureButton btnInsert;
        private PictureButton btnDelete;
        private PictureButton btnMenue;

		public ToolBar()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
            base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolBar));
            this.btnClose = new PictureButton();
            this.btnSave = new PictureButton();
            this.btnUndo = new PictureButton();
            this.btnInsert = new PictureButton();
            this.btnDelete = new PictureButton();
            this.btnMenue = new PictureButton();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnSave.ImageButtonDisabled")));
            this.btnSave.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnSave.ImageButtonEnabled")));
            this.btnSave.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnSave.ImageButtonPress")));
            this.btnSave.Location = new System.Drawing.Point(40, 0);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(41, 41);
            this.btnSave.TabIndex = 1;
            // 
            // btnUndo
            // 
            this.btnUndo.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnUndo.ImageButtonDisabled")));
            this.btnUndo.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnUndo.ImageButtonEnabled")));
            this.btnUndo.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnUndo.ImageButtonPress")));
            this.btnUndo.Location = new System.Drawing.Point(80, 0);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(41, 41);
            this.btnUndo.TabIndex = 2;
            // 
            // btnInsert
            // 
            this.btnInsert.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnInsert.ImageButtonDisabled")));
            this.btnInsert.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnInsert.ImageButtonEnabled")));
            this.btnInsert.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnInsert.ImageButtonPress")));
            this.btnInsert.Location = new System.Drawing.Point(120, 0);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(41, 41);
            this.btnInsert.TabIndex = 3;
            // 
            // btnDelete
            // 
            this.btnDelete.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageButtonDisabled")));
            this.btnDelete.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageButtonEnabled")));
            this.btnDelete.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageButtonPress")));
            this.btnDelete.Location = new System.Drawing.Point(160, 0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(41, 41);
            this.btnDelete.TabIndex = 4;
            // 
            // btnMenue
            // 
            this.btnMenue.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnMenue.ImageButtonDisabled")));
            this.btnMenue.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnMenue.ImageButtonEnabled")));
            this.btnMenue.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnMenue.ImageButtonPress")));
            this.btnMenue.Location = new System.Drawing.Point(200, 0);
            this.btnMenue.Name = "btnMenue";
            this.btnMenue.Size = new System.Drawing.Size(41, 41);
            this.btnMenue.TabIndex = 5;
            // 
            // ToolBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnMenue);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.btnUndo);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Name = "ToolBar";
            this.Size = new System.Drawing.Size(240, 41);
            this.ResumeLayout(false);
		}
		#endregion
	}
}
