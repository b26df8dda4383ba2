/*
 * Binds a Lavina6 import form to the shared AppConfig instance, with the database file path as the
 * only setting. The constructor copies the saved path into the text box. Browsing updates both the
 * config and the text box. Import confirms with the user, saves the path, opens a log window and
 * runs the import on a background thread.
 */
using System.Threading;
using System.Windows.Forms;
using AppNetConfiguration;

namespace DBExchange.ViewModel
{
	public class ConfigLavina6 : MainModel
	{
		private FormConfigLavina6 configForm;

		private AppConfig m_lav;

		public ConfigLavina6(FormConfigLavina6 frm) : base(frm)
		{
			configForm = frm;
			m_lav = AppConfig.Instance();
			RowToForm();
		}

		internal void BrowseDbFile()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = Language.GetValueName(17560);
			// Preselects the saved path in the dialog; a blank or whitespace-only path becomes an
			// empty name.
			openFileDialog.FileName = !string.IsNullOrWhiteSpace(m_lav.Lavina6File) ? m_lav.Lavina6File : string.Empty;
			if (DialogResult.OK == openFileDialog.ShowDialog())
			{
				if (string.IsNullOrWhiteSpace(openFileDialog.FileName))
				{
					return;
				}
				m_lav.Lavina6File = openFileDialog.FileName;
				configForm.txtDbFile.Text = m_lav.Lavina6File;
			}
		}

		public void Button_Cancle()
		{
			if (MainModel.msg_BOX_QUESTIONS_YN(Language.GetValueName(17078), Language.GetValueName(17100), MessageBoxIcon.Question) == DialogResult.Yes)
			{
				form.DialogResult = DialogResult.Cancel;
				form.Close();
			}
		}
		public void Button_Import()
		{
			if (MainModel.msg_BOX_QUESTIONS_YN(Language.GetValueName(17186), Language.GetValueName(17742), MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			FormToRow();
			form.Hide();
			new FormLog().Show();
			// The import starts on a new thread after a 500 ms pause, and the form closes without
			// waiting for it.
			new Thread(() => { Thread.Sleep(500); mainapp.ImportLavina6(); }).Start();
			form.Close();
		}

		void RowToForm()
		{
			configForm.txtDbFile.Text = m_lav.Lavina6File;
		}

		void FormToRow()
		{
			// Reads the text box rather than the dialog result, so a path typed by hand is kept
			// and written too.
			m_lav.Lavina6File = configForm.txtDbFile.Text;
			m_lav.WriteAwait();
		}
	}
}
