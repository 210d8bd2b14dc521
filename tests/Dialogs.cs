using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// Drives the program's forms as a user would: calls their private event handlers, and answers
    /// the modal dialogs they open.
    /// </summary>
    static class Dialogs
    {
        /// <summary>
        /// Runs action; each modal form it opens is handed to answer, which returns the result the
        /// form closes with (None leaves it open for a later tick). Returns the forms seen, in order.
        /// </summary>
        public static List<Form> Run(Action action, Func<Form, DialogResult> answer)
        {
            List<Form> seen = new List<Form>();
            List<Form> before = new List<Form>();
            before.AddRange(OpenForms());
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in new List<Form>(OpenForms()))
                {
                    if (before.Contains(f) || !f.Visible || !f.Modal) continue;
                    if (!seen.Contains(f)) seen.Add(f);
                    DialogResult result = answer(f);
                    if (result == DialogResult.None) continue;
                    f.DialogResult = result;
                    return;
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }

        /// <summary>
        /// Runs drive once form shows, on a timer of its own: a timer does not tick while its own
        /// tick runs, so drive may open modal forms that the timer of Run answers.
        /// </summary>
        public static void Drive(Form form, Action drive)
        {
            Timer once = new Timer();
            once.Interval = 100;
            once.Tick += delegate
            {
                if (!form.Visible) return;
                once.Dispose();
                drive();
            };
            once.Start();
        }

        /// <summary>
        /// Shows a shown form again modally, as the program shows it, and drives it; the modal
        /// forms it opens go to answer. A modal form's Close only hides it, so its key handler may
        /// go on after the close. drive must close form.
        /// </summary>
        public static List<Form> Modal(Form form, Action drive, Func<Form, DialogResult> answer)
        {
            form.Hide();
            // Mono's ShowDialog disables every open form, this one too as it was shown before.
            Drive(form, delegate { form.Enabled = true; drive(); });
            return Run(delegate { form.ShowDialog(); }, answer);
        }

        private static List<Form> OpenForms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms) forms.Add(f);
            return forms;
        }

        /// <summary>
        /// Calls a private handler of a form, e.g. its KeyDown or a button's MouseUp.
        /// </summary>
        public static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        public static void CallStatic(Type type, string method, params object[] args)
        {
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        public static void Key(Form form, string handler, params Keys[] keys)
        {
            foreach (Keys key in keys)
                Call(form, handler, form, new KeyEventArgs(key));
        }

        public static object Field(object target, string name)
        {
            Type t = target.GetType();
            while (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null) t = t.BaseType;
            return t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// The text of row slot (0-6) of a form's ClickableLabel rows, e.g. "_arrayValues".
        /// </summary>
        public static string Row(Form form, string labels, int slot)
        {
            return ((ClickableLabel[])Field(form, labels))[slot].Text;
        }

        public static string Text(Form form, string control)
        {
            return ((Control)Field(form, control)).Text;
        }

        public static MouseEventArgs Click()
        {
            return new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        }
    }
}
