/*
 * Edits the Pcn6 database connection settings (host, port, name, user and password) held in the
 * shared AppConfig object, and starts an import from that database on a worker thread. The
 * constructor copies the stored values into the form's five text boxes. Button_Import copies them
 * back, calls WriteAwait, hides the form, shows a log window and starts ThreadImport, which waits
 * briefly and then calls ImportPcn6. Button_Cancle closes the form with a Cancel result and saves
 * nothing. Neither button does anything unless the user answers Yes.
 */
using System.Windows.Forms;
using AppNetConfiguration;

namespace DBExchange.ViewModel {
    /// <summary>
    /// Configuration model for Pecan 6 database.
    /// </summary>
    public class ConfigPcn6 : MainModel {

        private FormConfigPcn6            configForm;  //  Windows form
        private AppConfig                 config;      //  application config

        public ConfigPcn6(FormConfigPcn6 frm) : base(frm) {
            configForm = frm;
            config     = AppConfig.Instance();
            InitControls();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitControls() {
            configForm.txtDbServer.Text   = config.Pcn6DbHost;
            // The port is held as an integer and shown as text, so 5432 appears as "5432".
            configForm.txtDbPort.Text     = config.Pcn6DbPort.ToString();
            configForm.txtDbName.Text     = config.Pcn6DbName;
            configForm.txtDbUser.Text     = config.Pcn6DbUser;
            configForm.txtDbPass.Text     = config.Pcn6DbPassword;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetModel() {
            config.Pcn6DbHost       = configForm.txtDbServer.Text;
            // A port that is empty or not a whole number keeps the stored port.
            config.Pcn6DbPort       = int.TryParse(configForm.txtDbPort.Text, out var port) ? port : config.Pcn6DbPort;
            config.Pcn6DbName       = configForm.txtDbName.Text;
            config.Pcn6DbUser       = configForm.txtDbUser.Text;
            config.Pcn6DbPassword   = configForm.txtDbPass.Text;
            // WriteAwait is called once, after all five values are assigned. For example, a port
            // box reading "abc" leaves the earlier port in place before the write.
            config.WriteAwait();
        }

        /// <summary>
        /// Ask the user and close window model form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Button_Cancle() {
            if (msg_BOX_QUESTIONS_YN(Resource._17078, Resource._17100, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // DialogResult is set before Close so that code reading it after the form closes sees
            // Cancel.
            form.DialogResult = DialogResult.Cancel;
            form.Close();
        }

        /// <summary>
        /// User imports this pecan 6 database.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void            Button_Import() {
            if (msg_BOX_QUESTIONS_YN(Resource._17186, Resource._18354, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // The settings are saved first, so the worker thread started below imports with the
            // values just entered. That thread is a foreground thread and outlives form.Close().
            SetModel();
            form.Hide();
            var frm = new FormLog();
            frm.Show(); // Thread - log window
            var thr = new System.Threading.Thread(ThreadImport);
            thr.Start();
            form.Close();
        }

        /// <summary>
        /// Start process import from Pecan 6.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ThreadImport() {
            // Half a second passes on the worker thread before ImportPcn6 runs, while the UI
            // thread closes the form.
            System.Threading.Thread.Sleep(500);
            mainapp.ImportPcn6();
        }
    } // ConfigPcn6
}       // DBExchange.ViewModel
