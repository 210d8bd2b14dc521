/*
 * A vertical popup of picture buttons that opens the serial link of each measuring unit held by a
 * Project (caliper, DME, GPS, HME), plus a close button. The constructor stacks only the buttons
 * whose port name in the project is not empty and sizes the panel to fit them. BrinPanelToFront
 * then attaches the panel to a form and shows the same subset of buttons. Each open button's
 * MouseUp calls that unit's OpenComPort with its configured port, reports a failure, and hides the
 * panel.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls
{
	public class CommunicationPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Read at construction for the layout and again on every show and click, so it must be
		/// non-null when the panel is built.
		/// </summary>
		private Project _project;


		/// <summary>
		/// The designer places these 41-pixel squares 40 pixels apart, so they overlap by one
		/// pixel: caliper at 0, GPS at 40, DME at 80, HME at 120 and close at 160. InitControls
		/// moves only the four port buttons.
		/// </summary>
		private PictureButton btnOpenComPortGps;
		private PictureButton btnOpenComPortDME;
		private PictureButton btnOpenComPortCaliper;
		private PictureButton btnClose;
		private PictureButton btnOpenComPortHME;

		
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommunicationPanel));
            this.btnOpenComPortHME = new PictureButton();
            this.btnClose = new PictureButton();
            this.btnOpenComPortGps = new PictureButton();
            this.btnOpenComPortDME = new PictureButton();
            this.btnOpenComPortCaliper = new PictureButton();
            this.SuspendLayout();
            // 
            // btnOpenComPortHME
            // 
            this.btnOpenComPortHME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOpenComPortHME.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortHME.ImageButtonDisabled")));
            this.btnOpenComPortHME.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortHME.ImageButtonEnabled")));
            this.btnOpenComPortHME.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortHME.ImageButtonPress")));
            this.btnOpenComPortHME.Location = new System.Drawing.Point(0, 120);
            this.btnOpenComPortHME.Name = "btnOpenComPortHME";
            this.btnOpenComPortHME.Size = new System.Drawing.Size(41, 41);
            this.btnOpenComPortHME.TabIndex = 55;
            this.btnOpenComPortHME.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnOpenComPortHME_MouseUp);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
            this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
            this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
            this.btnClose.Location = new System.Drawing.Point(0, 160);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(41, 41);
            this.btnClose.TabIndex = 54;
            this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
            // 
            // btnOpenComPortGps
            // 
            this.btnOpenComPortGps.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOpenComPortGps.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortGps.ImageButtonDisabled")));
            this.btnOpenComPortGps.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortGps.ImageButtonEnabled")));
            this.btnOpenComPortGps.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortGps.ImageButtonPress")));
            this.btnOpenComPortGps.Location = new System.Drawing.Point(0, 40);
            this.btnOpenComPortGps.Name = "btnOpenComPortGps";
            this.btnOpenComPortGps.Size = new System.Drawing.Size(41, 41);
            this.btnOpenComPortGps.TabIndex = 53;
            this.btnOpenComPortGps.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnOpenComPortGps_MouseUp);
            // 
            // btnOpenComPortDME
            // 
            this.btnOpenComPortDME.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOpenComPortDME.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortDME.ImageButtonDisabled")));
            this.btnOpenComPortDME.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortDME.ImageButtonEnabled")));
            this.btnOpenComPortDME.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortDME.ImageButtonPress")));
            this.btnOpenComPortDME.Location = new System.Drawing.Point(0, 80);
            this.btnOpenComPortDME.Name = "btnOpenComPortDME";
            this.btnOpenComPortDME.Size = new System.Drawing.Size(41, 41);
            this.btnOpenComPortDME.TabIndex = 52;
            this.btnOpenComPortDME.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnOpenComPortDME_MouseUp);
            // 
            // btnOpenComPortCaliper
            // 
            this.btnOpenComPortCaliper.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOpenComPortCaliper.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortCaliper.ImageButtonDisabled")));
            this.btnOpenComPortCaliper.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortCaliper.ImageButtonEnabled")));
            this.btnOpenComPortCaliper.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOpenComPortCaliper.ImageButtonPress")));
            this.btnOpenComPortCaliper.Location = new System.Drawing.Point(0, 0);
            this.btnOpenComPortCaliper.Name = "btnOpenComPortCaliper";
            this.btnOpenComPortCaliper.Size = new System.Drawing.Size(41, 41);
            this.btnOpenComPortCaliper.TabIndex = 51;
            this.btnOpenComPortCaliper.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnOpenComPortCaliper_MouseUp);
            // 
            // CommunicationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnOpenComPortHME);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnOpenComPortGps);
            this.Controls.Add(this.btnOpenComPortDME);
            this.Controls.Add(this.btnOpenComPortCaliper);
            this.Name = "CommunicationPanel";
            this.Size = new System.Drawing.Size(41, 200);
            this.ResumeLayout(false);

		}
        #endregion

        public CommunicationPanel(Project project)
        {
            InitializeComponent();
            // Not selectable, so the form's KeyDown gets the arrow keys (Mono uses them to move focus).
            SetStyle(ControlStyles.Selectable, false); TabStop = false;
            _project = project;
            // InitControls has to run after InitializeComponent, because it moves the buttons
            // created there, and after _project is set, because it reads the port names.
            InitControls();
        }

        private void InitControls()
        {
            int numberOfItems = 4;
            if (_project.ComPort_Caliper == "") numberOfItems = numberOfItems - 1;
            if (_project.ComPort_DME == "") numberOfItems = numberOfItems - 1;
            if (_project.ComPort_GPS == "") numberOfItems = numberOfItems - 1;
            if (_project.ComPort_HME == "") numberOfItems = numberOfItems - 1;
            // One 40-pixel slot is added on top of one slot per configured port, then scaled by
            // DisplayHeight / 320. With all four ports set and DisplayHeight 640, the factor is 2
            // and the height is (40 + 4*40)*2 = 400. With only the caliper and GPS ports set, it
            // is (40 + 2*40)*2 = 240.
            this.Height = (40 + numberOfItems * 40) * (_project.DisplayHeight / 320);
            // pos counts the buttons already placed, so the configured ones close up with no gaps
            // in the fixed order caliper, DME, GPS, HME. For example, with only DME and HME set,
            // DME gets Top 0 and HME gets Top 40 times the factor. Unconfigured buttons keep their
            // designer position.
            int pos = 0;
            if (_project.ComPort_Caliper != "")
            {
                btnOpenComPortCaliper.Top = pos * 40 * (_project.DisplayHeight / 320);
                pos = pos + 1;
            }
            if (_project.ComPort_DME != "")
            {
                btnOpenComPortDME.Top = pos * 40 * (_project.DisplayHeight / 320);
                pos = pos + 1;
            }
            if (_project.ComPort_GPS != "")
            {
                btnOpenComPortGps.Top = pos * 40 * (_project.DisplayHeight / 320);
                pos = pos + 1;
            }
            if (_project.ComPort_HME != "")
            {
                btnOpenComPortHME.Top = pos * 40 * (_project.DisplayHeight / 320);
                pos = pos + 1;
            }
        }

        /// <summary>
        /// Makes parentForm the parent and raises the panel above its siblings. A port button is
        /// shown only when its port name is not empty, the same test InitControls used to give it a
        /// slot. Positions are not recomputed here.
        /// </summary>
        public void BrinPanelToFront(Form parentForm)
        {
            this.Visible = true;
            this.Parent = parentForm;
            this.BringToFront();

            if (_project.ComPort_Caliper != "")
            {
                btnOpenComPortCaliper.Visible = true;
            }
            else
            {
                btnOpenComPortCaliper.Visible = false;
            }

            if (_project.ComPort_DME != "")
            {
                btnOpenComPortDME.Visible = true;
            }
            else
            {
                btnOpenComPortDME.Visible = false;
            }

            if (_project.ComPort_GPS  != "")
            {
                btnOpenComPortGps.Visible = true;
            }
            else
            {
                btnOpenComPortGps.Visible = false;
            }

            if (_project.ComPort_HME != "")
            {
                btnOpenComPortHME.Visible = true;
            }
            else
            {
                btnOpenComPortHME.Visible = false;
            }
        }


		#region eventHandlers

        /// <summary>
        /// The wait cursor covers the OpenComPort call and is restored before any message box
        /// appears. A non-empty returned string counts as failure, and the message shows the port
        /// name rather than that string. The panel hides after every attempt, whether it worked or
        /// not.
        /// </summary>
        private void btnOpenComPortCaliper_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            string openCmd = _project.CaliperUnit.OpenComPort(_project.ComPort_Caliper);

            Cursor.Current = Cursors.Default;
            if (openCmd.Length > 0)
            {
                MessageBox.Show("Connection to Caliper (" + _project.ComPort_Caliper + ") failed!",
                    "Error");
            }
            this.Visible = false;
        }

        /// <summary>
        /// Same steps as the caliper handler, using the DME unit and ComPort_DME.
        /// </summary>
        private void btnOpenComPortDME_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            string openCmd = _project.DMEUnit.OpenComPort(_project.ComPort_DME);

            Cursor.Current = Cursors.Default;
            if (openCmd.Length > 0)
            {
                MessageBox.Show("Connection to DME (" + _project.ComPort_DME + ") failed!",
                    "Error");
            }
            this.Visible = false;
        }

        /// <summary>
        /// Same steps as the caliper handler, using the GPS unit and ComPort_GPS.
        /// </summary>
        private void btnOpenComPortGps_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            string openCmd = _project.GpsUnit.OpenComPort(_project.ComPort_GPS);

            Cursor.Current = Cursors.Default;
            if (openCmd.Length > 0)
            {
                MessageBox.Show("Connection to GPS (" + _project.ComPort_GPS + ") failed!",
                    "Error");
            }
            this.Visible = false;
        }

        /// <summary>
        /// Same steps as the caliper handler, using the HME unit and ComPort_HME.
        /// </summary>
        private void btnOpenComPortHME_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            string openCmd = _project.HMEUnit.OpenComPort(_project.ComPort_HME);

            Cursor.Current = Cursors.Default;
            if (openCmd.Length > 0)
            {
                MessageBox.Show("Connection to HME (" + _project.ComPort_HME + ") failed!",
                    "Error");
            }
            this.Visible = false;
        }

        /// <summary>
        /// Hides the panel without opening any port; it stays parented and can be shown again with
        /// BrinPanelToFront.
        /// </summary>
        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            this.Visible = false;
        }

        #endregion
    }
}
