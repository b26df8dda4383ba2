/*
 * Exports data to an XML file the user picks. The save dialog is pre-filled with the last export
 * path, and the export stops on Cancel, a blank name or a No answer. Otherwise the chosen path is
 * stored and the config saved, a log window is shown, and a background task waits one second and
 * then runs the export. The menu handler returns as soon as that task is queued.
 */
using System;
using AppNetConfiguration;
using DBExchange;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace DBExchange.ViewModel
{
	public class ConfigExportExml : MainModel
	{
		#region Properties
		AppConfig appconfig;
		#endregion Properties

		public ConfigExportExml(FormMain frm) : base(frm)
		{
			appconfig = (AppConfig)GetAppConfig();
		}

		#region Methods
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Menu_ExportXml()
		{
			// The stored path is read twice; a null, empty or whitespace path leaves the dialog's
			// file name empty.
			SetFileName(formMain.saveFileDialog, !IsBlank(GetExportXmlPath(appconfig)) ? GetExportXmlPath(appconfig) : string.Empty);
			if (ShowSaveDialog(formMain.saveFileDialog) != DialogResult.OK)
				return;
			if (IsBlank(GetFileName(formMain.saveFileDialog)))
				return;
			if (MainModel.msg_BOX_QUESTIONS_YN((string)GetResourceText(17300), (string)GetResourceText(17334), MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			// The path is stored and saved before the export runs, so the next call pre-fills the
			// dialog with it even if the export fails.
			SetExportXmlPath(appconfig, GetFileName(formMain.saveFileDialog));
			SaveConfig(appconfig);
			ShowControl(new FormLog());
			// StartNew queues the work on the default task scheduler. The returned task is
			// discarded, so no caller waits on it or sees its exceptions.
			StartTask(GetTaskFactory(), new Action(ExportAfterDelay));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ExportAfterDelay()
		{
			Pause(1000);
			ExportToXml(mainapp);
		}

		#endregion Methods
		#region Helpers
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetAppConfig()
		{
			return AppConfig.Instance ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetExportXmlPath(object e)
		{
			return ((AppConfig)e).ExportXmlPath;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsBlank(object e)
		{
			// True for null, "" or whitespace such as "  ". A non-string argument throws on the
			// cast.
			return string.IsNullOrWhiteSpace ((string)e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetFileName(object e, object o)
		{
			((FileDialog)e).FileName = (string)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static DialogResult ShowSaveDialog(object e)
		{
			// Modal: this blocks the menu handler until the user closes the dialog.
			return ((CommonDialog)e).ShowDialog ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetFileName(object e)
		{
			return ((FileDialog)e).FileName;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetResourceText(int e)
		{
			return Resources2.StringTable.GetString(e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetExportXmlPath(object e, object o)
		{
			((AppConfig)e).ExportXmlPath = (string)o;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SaveConfig(object e)
		{
			((AppNetConfig)e).WriteAwait ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ShowControl(object e)
		{
			((Control)e).Show();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetTaskFactory()
		{
			return Task.Factory ;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object StartTask(object e, object o)
		{
			return ((TaskFactory)e).StartNew ((Action)o);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Pause(int e)
		{
			Thread.Sleep (e);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void ExportToXml(object e)
		{
			((MainApp)e).ExportXmlFile();
		}
		#endregion Helpers
	}
}
