/*
 * Binds the external database file path and password between the setup form and the shared
 * AppConfig, and starts the import. The constructor fills the text boxes from config.
 * RunImportWorkflow calls SaveSettings, which copies the boxes back and writes config before the
 * import starts. It then hides this form, opens a log window and runs mainapp.ImportRifGuard on a
 * new thread.
 */
using System.Threading;
using System.Windows.Forms;
using DBExchange;
using DBExchange.ViewModel;

/// <summary>
/// Model for the external database setup screen.
/// </summary>
class RifGuardSetupModel : MainModel
{
    FormConfigRifGuard configForm;
    AppConfig config;

    public RifGuardSetupModel(FormConfigRifGuard frm) : base(frm)
    {
        configForm = frm;
        config = AppConfig.Instance();
        LoadSettings();
    }

    private void LoadSettings()
    {
        configForm.txtDbFile.Text = config.RifGuardFile;
        configForm.txtDbPassword.Text = config.RifGuardPassword;
    }

    private void SaveSettings()
    {
        config.RifGuardFile = configForm.txtDbFile.Text;
        config.RifGuardPassword = configForm.txtDbPassword.Text;
        config.WriteAwait();
    }

    internal void BrowseDatabaseFile()
    {
        using OpenFileDialog dialog = new OpenFileDialog();
        dialog.Filter = GetLocalizedString(18420);
        // Preselects the stored path when one is set; a blank or whitespace-only value gives an
        // empty file name instead.
        dialog.FileName = !string.IsNullOrWhiteSpace(config.RifGuardFile) ? config.RifGuardFile : string.Empty;
        if (dialog.ShowDialog() == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.FileName))
        {
            // The chosen path goes into config at once but is only written out when SaveSettings
            // calls WriteAwait.
            config.RifGuardFile = dialog.FileName;
            configForm.txtDbFile.Text = config.RifGuardFile;
        }
    }

    public void ConfirmAndClose()
    {
        if (MainModel.msg_BOX_QUESTIONS_YN(GetLocalizedString(17078), GetLocalizedString(17100), MessageBoxIcon.Question) == DialogResult.Yes)
        {
            // Closing with Cancel skips SaveSettings, so edits typed into the boxes are not
            // stored.
            form.DialogResult = DialogResult.Cancel;
            form.Close();
        }
    }

    public void RunImportWorkflow()
    {
        if (MainModel.msg_BOX_QUESTIONS_YN(GetLocalizedString(17186), GetLocalizedString(18584), MessageBoxIcon.Question) == DialogResult.Yes)
        {
            this.SaveSettings();
            form.Hide();
            new DBExchange.FormLog().Show();
            // The thread waits 500 ms before importing, and the form is closed right after Start
            // without waiting for the thread.
            Thread thread = new Thread(() => { Thread.Sleep(500); mainapp.ImportRifGuard(); });
            thread.Start();
            form.Close();
        }
    }

    internal static string GetLocalizedString(int id)
    {
        return (string)Resources2.StringTable.svqvxhp2kJ(id);
    }
}
