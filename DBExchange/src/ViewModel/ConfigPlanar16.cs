/*
 * Same view-model pattern for a Planar16 import, but four settings move between AppConfig and the
 * form: host, user, password and database file. RowToForm fills the text boxes when the view model
 * is built. FormToRow copies them back and writes the config. In the shown code FormToRow runs
 * only from Button_Import, after the user confirms, and the import then runs on a new thread while
 * the form closes.
 */
using System.Threading;
using System.Windows.Forms;
using AppNetConfiguration;

namespace DBExchange.ViewModel
{
	public class ConfigPlanar16 : MainModel
	{
		private FormConfigPlanar16 configForm;
		private AppConfig m_plan;

		public ConfigPlanar16(FormConfigPlanar16 frm) : base(frm)
		{
			configForm = frm;
			m_plan = AppConfig.Instance();
			RowToForm();
		}

		internal void BrowsePlanarDb()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = Language.GetValueName(17816);
			openFileDialog.FileName = !string.IsNullOrWhiteSpace(m_plan.Planar16File) ? m_plan.Planar16File : string.Empty;
			if (DialogResult.OK == openFileDialog.ShowDialog())
			{
				if (string.IsNullOrWhiteSpace(openFileDialog.FileName))
				{
					return;
				}
				// Changes the shared config only in memory; it reaches storage through WriteAwait
				// in FormToRow.
				m_plan.Planar16File = openFileDialog.FileName;
				configForm.txtDbFile.Text = m_plan.Planar16File;
			}
		}
		public void Button_Cancle()
		{
			if (MainModel.msg_BOX_QUESTIONS_YN(Language.GetValueName(17078), Language.GetValueName(17100), MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// Setting DialogResult lets a caller of ShowDialog see Cancel; answering no leaves
				// the form open with its edits.
				form.DialogResult = DialogResult.Cancel;
				form.Close();
			}
		}
		public void Button_Import()
		{
			if (MainModel.msg_BOX_QUESTIONS_YN(Language.GetValueName(17186), Language.GetValueName(17998), MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}

			FormToRow();
			form.Hide();
			new FormLog().Show();
			// Settings are written before this thread starts; it waits 500 ms, then calls
			// ImportPlanar16.
			new Thread(() => { Thread.Sleep(500); mainapp.ImportPlanar16(); }).Start();
			form.Close();
		}

		void RowToForm()
		{
			configForm.txtDbServer.Text = m_plan.Planar16Host;
			configForm.txtDbUser.Text = m_plan.Planar16User;
			configForm.txtDbPass.Text = m_plan.Planar16Password;
			configForm.txtDbFile.Text = m_plan.Planar16File;
		}

		void FormToRow()
		{
			m_plan.Planar16Host = configForm.txtDbServer.Text;
			m_plan.Planar16User = configForm.txtDbUser.Text;
			m_plan.Planar16Password = configForm.txtDbPass.Text;
			m_plan.Planar16File = configForm.txtDbFile.Text;
			// Writes all four fields in one call, including the password exactly as typed in the
			// text box.
			m_plan.WriteAwait();
		}

	}
}
