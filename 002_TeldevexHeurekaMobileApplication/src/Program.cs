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
            Application.Run(new FormMain());
        }

    }
}
