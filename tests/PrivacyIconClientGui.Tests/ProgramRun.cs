using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Linq;
using System.Windows.Forms;

namespace PrivacyIconClientGui.Tests
{
    /// <summary>
    /// Runs the program's own Main in an application domain of its own (Main stops the provider's
    /// shared runner when it ends), waits for the main window and reads its controls.
    /// </summary>
    public class ProgramRun : MarshalByRefObject, IDisposable
    {
        static readonly string BinDir = Path.GetDirectoryName(typeof(ProgramRun).Assembly.Location);
        AppDomain domain;
        ProgramRun inside;
        Thread main;
        Form form;

        public static ProgramRun Start(params string[] args)
        {
            EnsureServiceProcess();
            var domain = AppDomain.CreateDomain("program", null, AppDomain.CurrentDomain.SetupInformation);
            var inside = (ProgramRun)domain.CreateInstanceAndUnwrap(typeof(ProgramRun).Assembly.FullName, typeof(ProgramRun).FullName);
            inside.RunMain(args);
            // The provider answers from its cache for 3 s; a user looks at the window first.
            Thread.Sleep(3200);
            return new ProgramRun { domain = domain, inside = inside };
        }

        /// <summary>The stand-in service's processes, which the program looks for.</summary>
        public static void EnsureServiceProcess()
        {
            foreach (var name in new[] { "LMS", "UNS" })
            {
                if (Process.GetProcessesByName(name).Length == 0)
                    Process.Start(new ProcessStartInfo(Path.Combine(BinDir, name))
                    {
                        UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, RedirectStandardInput = true
                    });
            }
        }

        public void RunMain(string[] args)
        {
            Type program = typeof(Forms.MainForm).Assembly.GetType("PrivacyIconClientGui.Program");
            main = new Thread(() => AppDomain.CurrentDomain.ExecuteAssembly(program.Assembly.Location, args));
            main.SetApartmentState(ApartmentState.STA);
            main.IsBackground = true;
            main.Start();
            var deadline = DateTime.Now.AddSeconds(60);
            FieldInfo mainForm = program.GetField("mainForm", BindingFlags.NonPublic | BindingFlags.Static);
            while ((form = (Form)mainForm.GetValue(null)) == null || !form.Visible)
            {
                if (DateTime.Now > deadline) throw new TimeoutException("the main window did not open");
                Thread.Sleep(100);
            }
        }

        /// <summary>The text of one of the main window's controls, read on the window's thread.</summary>
        public string Text(string control) => inside != null ? inside.Text(control) :
            (string)form.Invoke(new Func<string>(() => ((Control)Field(form, control)).Text));

        /// <summary>Calls a handler of the main window, as a click does, without waiting for it.</summary>
        public void Click(string handler)
        {
            if (inside != null) { inside.Click(handler); return; }
            MethodInfo method = form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance);
            object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { null, EventArgs.Empty };
            form.BeginInvoke(new Action(() => method.Invoke(form, args)));
        }

        /// <summary>Sends the window a pressed hot key with the given id.</summary>
        public void PressHotKey(int id)
        {
            if (inside != null) { inside.PressHotKey(id); return; }
            MethodInfo wndProc = typeof(Form).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            form.BeginInvoke(new Action(() =>
            {
                var message = Message.Create(form.Handle, 0x0312, (IntPtr)id, IntPtr.Zero);
                wndProc.Invoke(form, new object[] { message });
            }));
        }

        /// <summary>Clicks an item of the tray icon's menu.</summary>
        public void ClickTrayItem(string text)
        {
            if (inside != null) { inside.ClickTrayItem(text); return; }
            form.BeginInvoke(new Action(() =>
            {
                foreach (ToolStripItem item in ((ContextMenuStrip)Field(form, "contextMenuStrip")).Items)
                    if (item.Text == text) { item.PerformClick(); return; }
                throw new InvalidOperationException("no tray item " + text);
            }));
        }

        public void Select(string comboBox, int index)
        {
            if (inside != null) { inside.Select(comboBox, index); return; }
            form.Invoke(new Action(() => ((ComboBox)Field(form, comboBox)).SelectedIndex = index));
        }

        /// <summary>The texts of the open windows of a type (dialogs, message boxes), or null.</summary>
        public string[] OpenWindow(string typeName)
        {
            if (inside != null) return inside.OpenWindow(typeName);
            return (string[])form.Invoke(new Func<string[]>(() =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name == typeName && open.Visible)
                        return Texts(open).ToArray();
                }
                return null;
            }));
        }

        /// <summary>Calls a method of an open window of a type, on the window's thread.</summary>
        public object CallOnWindow(string typeName, string method, params object[] args)
        {
            if (inside != null) return inside.CallOnWindow(typeName, method, args);
            return form.Invoke(new Func<object>(() =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name == typeName && open.Visible)
                        return open.GetType().GetMethod(method).Invoke(open, args);
                }
                return null;
            }));
        }

        /// <summary>Clicks a named button of an open window of a type.</summary>
        public void ClickOnWindow(string typeName, string button)
        {
            if (inside != null) { inside.ClickOnWindow(typeName, button); return; }
            form.BeginInvoke(new Action(() =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open.GetType().Name == typeName && open.Visible) { ((Button)open.Controls.Find(button, true)[0]).PerformClick(); return; }
            }));
        }

        public void CloseWindow(string typeName)
        {
            if (inside != null) { inside.CloseWindow(typeName); return; }
            form.Invoke(new Action(() =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open.GetType().Name == typeName && open.Visible) { open.Close(); return; }
            }));
        }

        /// <summary>The rows of the event history, their cells joined by "|".</summary>
        public string[] HistoryRows()
        {
            if (inside != null) return inside.HistoryRows();
            return (string[])form.Invoke(new Func<string[]>(() =>
                ((DataGridView)Field(form, "DGHistoryEvent")).Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))).ToArray()));
        }

        /// <summary>The alert ids of the events the history keeps.</summary>
        public int[] HistoryEventIds()
        {
            if (inside != null) return inside.HistoryEventIds();
            return (int[])form.Invoke(new Func<int[]>(() =>
                ((Common.DataInfo)Field(form, "dataInfo")).AllEvents.Values.Select(e => (int)e.EventType).ToArray()));
        }

        public void Check(string checkBox, bool value)
        {
            if (inside != null) { inside.Check(checkBox, value); return; }
            form.Invoke(new Action(() => ((CheckBox)Field(form, checkBox)).Checked = value));
        }

        public bool Checked(string checkBox) => inside != null ? inside.Checked(checkBox) :
            (bool)form.Invoke(new Func<bool>(() => ((CheckBox)Field(form, checkBox)).Checked));

        /// <summary>Whether the main window shows, and whether the program still runs.</summary>
        public bool Shown => inside != null ? inside.Shown : (bool)form.Invoke(new Func<bool>(() => form.Visible));

        public bool Running => inside != null ? inside.Running : main.IsAlive;

        public bool Enabled(string control) => inside != null ? inside.Enabled(control) :
            (bool)form.Invoke(new Func<bool>(() => ((Control)Field(form, control)).Enabled));

        static object Field(object owner, string name) =>
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(owner);

        static System.Collections.Generic.List<string> Texts(Control control)
        {
            var texts = new System.Collections.Generic.List<string> { control.Text };
            foreach (Control child in control.Controls) texts.AddRange(Texts(child));
            return texts;
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 30)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > deadline) throw new TimeoutException("waited in vain for " + what);
                Thread.Sleep(200);
            }
        }

        public void Exit()
        {
            if (inside != null) { inside.Exit(); return; }
            if (!main.IsAlive) return;
            // A progress window ends its own work first.
            WaitFor(() => OpenWindow("ProgressWindow") == null, "the progress window to close");
            form.Invoke(new Action(Application.Exit));
            main.Join(20000);
            // The registry writes its changes 3 s after the last one; they land before the
            // domain goes.
            Thread.Sleep(3500);
        }

        public void Dispose()
        {
            if (domain == null) return;
            try { Exit(); } finally { AppDomain.Unload(domain); domain = null; }
        }

        public override object InitializeLifetimeService() => null;
    }
}
