/*
 * Lets the user pick an XML file with the main form's open-file dialog, starting from the last
 * path saved in AppConfig, and after a confirmation starts the import on a background thread.
 * Cancelling the dialog, a blank file name or a No answer each return with nothing changed.
 */
using AppNetConfiguration;
using DBExchange;
using SolnoNexSetup;
using System.Threading;
using System.Windows.Forms;


namespace DBExchange.ViewModel
{
    public class ConfigImportXml: MainModel
    {
        private AppConfig appConfig;

        public ConfigImportXml(FormMain frm) : base(frm)
        {
            appConfig = AppConfig.Instance();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Menu_ImportXml()
        {
            // Pre-fills the saved path; a blank or whitespace-only path becomes empty.
            formMain.openFileDialog.FileName = !string.IsNullOrWhiteSpace(appConfig.ImportXmlPath) ? appConfig.ImportXmlPath:string.Empty;
            if (formMain.openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(formMain.openFileDialog.FileName))
            {
                return;
            }
            if (MainModel.msg_BOX_QUESTIONS_YN((string)Resources2.StringTable.svqvxhp2kJ(17186), (string)Resources2.StringTable.svqvxhp2kJ(17488), System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            // The path is stored only after confirmation, so the next run pre-fills it.
            appConfig.ImportXmlPath = formMain.openFileDialog.FileName;
            new FormLog().Show();
            // Started and not joined, so the menu handler returns to the UI at once.
            Thread Thread_CHECK_SERVER_PING = new Thread(new ThreadStart(ImportXmlThread));
            Thread_CHECK_SERVER_PING.Start();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ImportXmlThread()
        {
            // Waits one second, then calls ImportXml on mainapp.
            Thread.Sleep(1000);
            mainapp.ImportXml();
        }
    }
}
