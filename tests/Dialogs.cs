using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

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

        public static void Key(Form form, string handler, Keys key)
        {
            Call(form, handler, form, new KeyEventArgs(key));
        }

        public static object Field(object target, string name)
        {
            Type t = target.GetType();
            while (t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null) t = t.BaseType;
            return t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static MouseEventArgs Click()
        {
            return new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
        }
    }
}
