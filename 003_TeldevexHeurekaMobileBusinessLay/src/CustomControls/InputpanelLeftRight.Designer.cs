namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls
{
    partial class InputpanelLeftRight
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputpanelLeftRight));
            this.labelInfo = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.labelDesc = new System.Windows.Forms.Label();
            this.btnLeft = new PictureButton();
            this.btnRight = new PictureButton();
            this.btnClose = new PictureButton();
            this.lblCurrentPos = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelInfo
            // 
            this.labelInfo.BackColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.labelInfo.ForeColor = System.Drawing.Color.White;
            this.labelInfo.Location = new System.Drawing.Point(0, 110);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(192, 35);
            this.labelInfo.Text = "label1";
            // 
            // labelValue
            // 
            this.labelValue.BackColor = System.Drawing.Color.Blue;
            this.labelValue.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.labelValue.ForeColor = System.Drawing.Color.White;
            this.labelValue.Location = new System.Drawing.Point(0, 71);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(145, 39);
            this.labelValue.Text = "label1";
            // 
            // labelDesc
            // 
            this.labelDesc.BackColor = System.Drawing.Color.White;
            this.labelDesc.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular);
            this.labelDesc.ForeColor = System.Drawing.Color.Black;
            this.labelDesc.Location = new System.Drawing.Point(0, 0);
            this.labelDesc.Name = "labelDesc";
            this.labelDesc.Size = new System.Drawing.Size(240, 70);
            this.labelDesc.Text = "label1";
            // 
            // btnLeft
            // 
            this.btnLeft.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnLeft.ImageButtonEnabled")));
            this.btnLeft.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnLeft.ImageButtonPress")));
            this.btnLeft.Location = new System.Drawing.Point(145, 71);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(48, 39);
            this.btnLeft.TabIndex = 18;
            this.btnLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseUp);
            // 
            // btnRight
            // 
            this.btnRight.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonEnabled")));
            this.btnRight.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonPress")));
            this.btnRight.Location = new System.Drawing.Point(192, 71);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(48, 39);
            this.btnRight.TabIndex = 17;
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(192, 109);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(48, 39);
            this.btnClose.TabIndex = 14;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // lblCurrentPos
            // 
            this.lblCurrentPos.BackColor = System.Drawing.Color.Blue;
            this.lblCurrentPos.ForeColor = System.Drawing.Color.White;
            this.lblCurrentPos.Location = new System.Drawing.Point(89, 71);
            this.lblCurrentPos.Name = "lblCurrentPos";
            this.lblCurrentPos.Size = new System.Drawing.Size(56, 20);
            this.lblCurrentPos.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // InputpanelLeftRight
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblCurrentPos);
            this.Controls.Add(this.labelDesc);
            this.Controls.Add(this.btnLeft);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.btnClose);
            this.Name = "InputpanelLeftRight";
            this.Size = new System.Drawing.Size(240, 145);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label labelInfo;
        private PictureButton btnClose;
        private System.Windows.Forms.Label labelValue;
        private PictureButton btnRight;
        private PictureButton btnLeft;
        private System.Windows.Forms.Label labelDesc;
        private System.Windows.Forms.Label lblCurrentPos;
    }
}
