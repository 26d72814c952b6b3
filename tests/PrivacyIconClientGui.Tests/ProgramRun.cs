using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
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
            return new ProgramRun { domain = domain, inside = inside };
        }

        /// <summary>The stand-in's event process, which the program waits for at its start.</summary>
        public static void EnsureServiceProcess()
        {
            if (Process.GetProcessesByName("UNS").Length == 0)
                Process.Start(new ProcessStartInfo(Path.Combine(BinDir, "UNS")) { UseShellExecute = false });
        }

        public void RunMain(string[] args)
        {
            Type program = typeof(Forms.MainForm).Assembly.GetType("PrivacyIconClientGui.Program");
            main = new Thread(() => program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args }));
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
            (string)form.Invoke(new Func<string>(() => ((Control)form.GetType().GetField(control, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(form)).Text));

        public void Exit()
        {
            if (inside != null) { inside.Exit(); return; }
            form.Invoke(new Action(Application.Exit));
            main.Join(20000);
        }

        public void Dispose()
        {
            if (domain == null) return;
            try { Exit(); } finally { AppDomain.Unload(domain); domain = null; }
        }

        public override object InitializeLifetimeService() => null;
    }
}
