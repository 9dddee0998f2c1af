using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Win;
using DevExpress.Xpo;
using TaldaNor.Configuration;
using TaldaNor.Win;

namespace Program.Tests.RecordsWin
{
    /// <summary>
    /// The records program started as its Main starts it, with its settings in a folder of their own
    /// and the plug-ins in its Plugins folder. Each window it opens goes to the first handler that
    /// takes that kind of form; message boxes are kept instead of shown.
    /// </summary>
    public sealed class RecordsProgram : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "records-win-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Messages = new List<string>();
        /// <summary>The answers the next message boxes get; OK (or Cancel for Retry/Cancel) when none is queued.</summary>
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        public WindowsFormsApplication Application;
        /// <summary>The first exception a window handler threw; the program's message loop would swallow it.</summary>
        public Exception Failure;
        readonly List<KeyValuePair<Type, Action<Form>>> handlers = new List<KeyValuePair<Type, Action<Form>>>();
        readonly HashSet<Form> handled = new HashSet<Form>();
        readonly Timer timer = new Timer { Interval = 50 };

        readonly System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;

        public RecordsProgram()
        {
            // The program's thread posts to its windows as a WinForms thread does (the runner's own
            // context would run the program's continuations on other threads).
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // What an earlier test left in this thread's queue runs now: a quit (Application.Exit posts
            // one) ended the program's first modal loop at once (the databases dialog closed unseen,
            // the program started with no database).
            System.Windows.Forms.Application.DoEvents();
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            Config.Data = null;
            // Each program's process learns the plug-ins' infos afresh (the first one learnt stays in a process).
            ((System.Collections.IDictionary)typeof(TaldaNor.Module.BusinessObjects.ExaminationSoftType)
                .GetField("plugInDict", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            string plugins = Config.PluginPath;
            Directory.CreateDirectory(plugins);
            foreach (string name in new[] { "Plugin.Synapse.Win.dll", "Plugin.EEGStudio.Win.dll", "Plugin.WinEEG.Win.dll" })
                File.Copy(Path.Combine(Config.ApplicationPath, name), Path.Combine(plugins, name.ToLowerInvariant()), true);
            WinApplication.Messaging = new KeptMessages(Messages, Answers);
            timer.Tick += (s, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Visible && !handled.Contains(f)).ToList())
                {
                    KeyValuePair<Type, Action<Form>> handler = handlers.FirstOrDefault(h => h.Key.IsInstanceOfType(form));
                    if (handler.Value == null) continue;
                    handled.Add(form);
                    handlers.Remove(handler);
                    // Run after the tick, so that the timer ticks again in a window the handler opens.
                    form.BeginInvoke((Action)(() =>
                    {
                        try { handler.Value(form); }
                        catch (Exception x) { Failure = Failure ?? x; form.Close(); }
                    }));
                }
            };
            timer.Start();
        }

        public string DatabaseFile { get { return Path.Combine(Folder, "Databases", "TaldaNor.mdb"); } }

        /// <summary>The next window of this kind that opens goes to the handler.</summary>
        public void OnWindow<T>(Action<T> handler) where T : Form { handlers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f => handler((T)f))); }

        /// <summary>Starts the program as Main does; returns when its main window is closed.</summary>
        public void Start()
        {
            Application = new WindowsFormsApplication { UserModelDifferenceFilePath = Folder };
            Application.Setup();
            Application.StartEx();
            if (Failure != null) throw new Exception("A window handler failed", Failure);
        }

        public void Dispose()
        {
            timer.Dispose();
            if (Application != null) Application.Dispose();
            DataStore.Reset();
            WinApplication.Messaging = new Messaging();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Config.Data = null;
            try { Directory.Delete(Folder, true); } catch (IOException) { }
            System.Threading.SynchronizationContext.SetSynchronizationContext(context);
        }

        class KeptMessages : Messaging
        {
            readonly List<string> messages;
            readonly Queue<DialogResult> answers;
            public KeptMessages(List<string> messages, Queue<DialogResult> answers) { this.messages = messages; this.answers = answers; }
            public override DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            {
                messages.Add(message);
                if (answers.Count > 0) return answers.Dequeue();
                return buttons == MessageBoxButtons.RetryCancel ? DialogResult.Cancel : DialogResult.OK;
            }
        }
    }
}
