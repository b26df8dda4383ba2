/*
 * Loads the SolnoNex host, login and password from the shared AppConfig into the dialog's text
 * boxes when it is built, and writes them back and saves the configuration when the user confirms
 * an import. Both Cancel and Apply-and-import ask a yes/no question first, and a No leaves the
 * dialog open and unchanged. On Yes to import, the settings are saved, the dialog is hidden, a log
 * window is shown, and the import runs on a separate thread; the dialog is then closed. The small
 * static helpers each wrap one property access or call and cast their object arguments, so passing
 * the wrong type throws InvalidCastException.
 */
using DBExchange.ViewModel;
using System.Windows.Forms;


namespace SolnoNexSetup
{
    /// <summary>
    /// Model behind the SolnoNex settings dialog.
    /// </summary>
    class SolnoNexConfigModel : MainModel
    {
        /// <summary>
        /// Dialog whose txtServer, txtAdminLogin and txtAdminPassword boxes are read and written,
        /// kept with its concrete type so those controls can be reached.
        /// </summary>
        DBExchange.FormConfigSolnonex configForm;
        /// <summary>
        /// Shared object returned by AppConfig.Instance(); SaveSettings edits this same object and
        /// then SaveConfig writes it.
        /// </summary>
        DBExchange.AppConfig appConfig;

        public SolnoNexConfigModel(DBExchange.FormConfigSolnonex frm) : base(frm)
        {
            configForm = frm;
            appConfig = DBExchange.AppConfig.Instance();
            // Both fields must be assigned before this call, since LoadSettings reads both.
            LoadSettings();
        }
        /// <summary>
        /// Copies the three stored values into their text boxes; a null value shows as an empty
        /// box, because WinForms turns a null Text into an empty string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadSettings()
        {
            SetControlText(configForm.txtServer, GetSolnoNexHost(appConfig));
            SetControlText(configForm.txtAdminLogin, GetSolnoNexLogin(appConfig));
            SetControlText(configForm.txtAdminPassword, GetSolnoNexPassword(appConfig));
        }

        /// <summary>
        /// Copies the box texts back into the config in the same order as LoadSettings, then saves;
        /// it is reached only from ApplyAndImport, so Cancel writes nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveSettings()
        {
            SetSolnoNexHost(appConfig, GetControlText(configForm.txtServer));
            SetSolnoNexLogin(appConfig, GetControlText(configForm.txtAdminLogin));
            SetSolnoNexPassword(appConfig, GetControlText(configForm.txtAdminPassword));
            // Saving comes after all three assignments, so the three values are written together.
            SaveConfig(appConfig);
        }
        /// <summary>
        /// Only a Yes answer sets DialogResult to Cancel and closes the form; on No the dialog
        /// stays open with its edits intact.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CancelSettings()
        {
            if (MainModel.msg_BOX_QUESTIONS_YN((string)GetMessageText(17078),(string)GetMessageText(17100), System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                SetDialogResult(form, System.Windows.Forms.DialogResult.Cancel);
                CloseForm(form);
            }
        }
        /// <summary>
        /// On Yes, saves the settings, swaps the dialog for a log window, starts the import on a
        /// new thread and closes the dialog; on No nothing is saved.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ApplyAndImport()
        {
            if (DBExchange.ViewModel.MainModel.msg_BOX_QUESTIONS_YN((string)GetMessageText(17186), (string)GetMessageText(17416), System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                SaveSettings();
                // The form is hidden here and closed only after the thread starts, so the log
                // window and the thread are set up before it goes away.
                HideForm(form);
                ShowForm(new DBExchange.FormLog());
                // The import runs off the UI thread and is not joined, so this method returns
                // while the import is still running.
                StartThread(new System.Threading.Thread(new System.Threading.ThreadStart(ImportSolnoNexThread)));
                CloseForm(form);
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportSolnoNexThread()
        {
            // Waits 500 ms on the worker thread, then runs the import on the mainapp object from
            // the base class.
            SleepThread(500);
            CallImportSolnoNex(mainapp);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSolnoNexHost(object e)
        {
            return ((DBExchange.AppConfig)e).SolnoNexHost;
        }
        /// <summary>
        /// The cast to string throws for a non-string value; null passes and gives an empty box.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetControlText(object e,object o)
        {
            ((System.Windows.Forms.Control)e).Text = (string)o;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSolnoNexLogin(object e)
        {
            return ((DBExchange.AppConfig)e).SolnoNexLogin;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSolnoNexPassword(object e)
        {
            return ((DBExchange.AppConfig)e).SolnoNexPassword;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControlText(object e)
        {
            return ((System.Windows.Forms.Control)e).Text;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSolnoNexHost(object e,object o)
        {
            ((DBExchange.AppConfig)e).SolnoNexHost = (string)o;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSolnoNexLogin(object e,object o)
        {
            ((DBExchange.AppConfig)e).SolnoNexLogin = (string)o;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSolnoNexPassword(object e,object o)
        {
            ((DBExchange.AppConfig)e).SolnoNexPassword = (string)o;
        }
        /// <summary>
        /// The object passed in must be an AppNetConfiguration.AppNetConfig; WriteAwait is then
        /// called on it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SaveConfig(object e)
        {
            ((AppNetConfiguration.AppNetConfig)e).WriteAwait();
        }
        /// <summary>
        /// Looks up display text by numeric id in Resources2.StringTable; callers cast the result
        /// to string.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMessageText(int e)
        {
            return Resources2.StringTable.svqvxhp2kJ(e);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDialogResult(object e,System.Windows.Forms.DialogResult o)
        {
            ((System.Windows.Forms.Form)e).DialogResult = o;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseForm(object e)
        {
            ((System.Windows.Forms.Form)e).Close();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void HideForm(object e)
        {
            ((System.Windows.Forms.Control)e).Hide();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ShowForm(object e)
        {
            ((System.Windows.Forms.Control)e).Show();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartThread(object e)
        {
            ((System.Threading.Thread)e).Start();
        }
        /// <summary>
        /// Blocks whichever thread calls it; here only the worker thread calls it, so the UI does
        /// not pause.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SleepThread(int e)
        {
            System.Threading.Thread.Sleep(e);
        }
        /// <summary>
        /// Runs the SolnoNex import on the MainApp passed in, on the worker thread.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CallImportSolnoNex(object e)
        {
            ((DBExchange.MainApp)e).ImporSolnoNex();
        }
    }
}
