using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AppNetConfiguration.Providers;
using DBExchange;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EVBEBEX.Tests
{
    /// <summary>
    /// Points the program's settings at a folder of the test run and waits for work that the
    /// program does on other threads.
    /// </summary>
    internal static class TestSupport
    {
        private static readonly object Lock = new object();
        private static AppConfig config;
        private static FormMain mainForm;

        public static string Folder { get; } = Path.Combine(Path.GetTempPath(), "dbexchange-tests-" + Process.GetCurrentProcess().Id);

        static TestSupport()
        {
            // Jobs block on their own async calls, as they do on the program's worker threads; a
            // test thread that made a form must not turn into a UI context that those calls wait for.
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        public static AppConfig Config()
        {
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            lock (Lock)
            {
                if (config == null)
                {
                    Directory.CreateDirectory(Folder);
                    config = AppConfig.Instance();
                    config.Initialize(new JsonConfigProvider<AppConfig>().SetPath(Folder).SetFileName("settings.json"));
                }
                return config;
            }
        }

        /// <summary>
        /// The one main window of the test run, shown, with an empty list and search box.
        /// </summary>
        public static FormMain MainForm()
        {
            Config();
            if (mainForm == null)
            {
                mainForm = new FormMain();
                mainForm.Show();
                WaitFor(() => mainForm.Visible);
            }
            mainForm.txtSearch.Text = string.Empty;
            MainApp.getInstance().List_Clear();
            WaitFor(() => mainForm.listObjects.Items.Count == 0);
            return mainForm;
        }

        public static string SolutionFolder()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "DBExchange.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            return root;
        }

        public static string NewFile(string name)
        {
            Directory.CreateDirectory(Folder);
            return Path.Combine(Folder, Guid.NewGuid().ToString("N") + "-" + name);
        }

        /// <summary>
        /// Pumps the window messages of this thread until the condition holds or time runs out.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 15000)
        {
            var timer = Stopwatch.StartNew();
            while (timer.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                if (condition())
                    return true;
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }
    }
}
