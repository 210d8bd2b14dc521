using System;
using System.Windows.Forms;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
    static class Program
    {

        /// <summary>
        /// The form's message loop runs on this thread.
        /// </summary>
        [MTAThread()]
        static void Main()
        {
            Application.Idle += new EventHandler(Application_Idle);
            Application.Run(new FormMain());
        }

        /// <summary>
        /// Mono hands the focus back to a form through the window manager only. Without one (as
        /// under Xvfb) no form has the focus after a dialog closes, and the keys reach nothing, so
        /// the topmost form takes it again.
        /// </summary>
        static void Application_Idle(object sender, EventArgs e)
        {
            Form top = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible) top = form;
            }
            if (top != null && !top.ContainsFocus) top.Focus();
        }

    }
}
