/*
 * Edits the Kobra8 server and Pud settings of the shared AppConfig object through a form and
 * starts an import on a worker thread. The constructor fills the two text boxes from config.
 * Button_Import writes the boxes back, hides the form, opens a log window and starts ThreadImport.
 * Button_Cancle closes the form without saving. Each button acts only if the user answers Yes.
 */
using System.Windows.Forms;
using AppNetConfiguration;

namespace DBExchange.ViewModel  {
    /// <summary>
    /// Model view for form: configuration for access KOBRA 8 database.
    /// </summary>
    public class ConfigKobra8Imp : MainModel {

        private FormConfigKobr8Imp        configForm;  //  Windows form
        private AppConfig                 config;      //  application config

        /// <summary>
        /// Both fields are set before InitControls runs, because it reads configForm and config.
        /// </summary>
        public ConfigKobra8Imp(FormConfigKobr8Imp frm) : base(frm) {
            configForm = frm;
            config     = AppConfig.Instance();
            InitControls();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitControls() {
            configForm.txtServer.Text = config.Kobra8Server;
            configForm.txtPud.Text    = config.Kobra8Pud;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetModel() {
            // Text is stored exactly as typed, with no check, and WriteAwait is called only after
            // both values are assigned.
            config.Kobra8Server = configForm.txtServer.Text;
            config.Kobra8Pud    = configForm.txtPud.Text;
            config.WriteAwait();
        }

        /// <summary>
        /// Ask the user and close window model form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void            Button_Cancle() {
            if (msg_BOX_QUESTIONS_YN(Resource._17078, Resource._17100, MessageBoxIcon.Question) != DialogResult.Yes) return;
            form.DialogResult = DialogResult.Cancel;
            form.Close();
        }

        /// <summary>
        /// User imports this kobra 8 database.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void            Button_Import() {
            if (msg_BOX_QUESTIONS_YN(Resource._17186, Resource._18274, MessageBoxIcon.Question) != DialogResult.Yes) return;
            // Settings are written before the worker starts, so the import sees the new values.
            // The worker is a default foreground thread and keeps running after form.Close().
            SetModel();
            form.Hide();
            var frm = new FormLog();
            frm.Show(); // Thread - log window
            var thr = new System.Threading.Thread(ThreadImport);
            thr.Start();
            form.Close();
        }

        /// <summary>
        /// Start process import from Kobra 8.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ThreadImport() {
            // Waits half a second on the worker thread before calling ImportKobra8, while
            // Button_Import goes on to close the form.
            System.Threading.Thread.Sleep(500);
            mainapp.ImportKobra8();
        }
    } // ConfigKobra8Imp

}   // DBExchange.ViewModel
