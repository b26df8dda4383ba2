/*
 * Connects a settings form to the shared application configuration: the constructor copies the
 * stored host, port and API key into the form's text boxes. SaveAndImport writes them back and
 * saves, then hands off to a log window and an import on a separate thread. ConfirmAndClose
 * cancels the dialog without saving. The form and the config object are held in fields and passed
 * as object to static helpers, each of which casts back to the concrete type and does one step.
 */
using System.Windows.Forms;
using System.Runtime.CompilerServices;

class MainFormController : DBExchange.ViewModel.MainModel
{
	#region Properties
	private DBExchange.FormConfigAndromeda configForm;
	private object appConfig;
	#endregion

	/// <summary>
	/// The base constructor gets the form first; the two fields are set before LoadSettings runs.
	/// </summary>
	public MainFormController(DBExchange.FormConfigAndromeda frm) : base(frm)
	{
		configForm = frm;
		appConfig = GetAppConfig();
		LoadSettings();
	}

	#region Methods
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void LoadSettings()
	{
		// The port is stored as an int, so it is turned into text for the box; LoadSettings must
		// run after configForm and appConfig are set, since every call here needs them.
		SetControlText(configForm.txtServer, GetHost(appConfig));
		SetControlText(configForm.txtHttpApiPort, GetPort(appConfig).ToString());
		SetControlText(configForm.txtApiKey, GetApiKey(appConfig));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ApplySettings()
	{
		SetHost(appConfig, GetControlText(configForm.txtServer));
		int e;
		// A port that is not a whole number falls back to 9002: "8080" stores 8080, while "" or
		// "abc" stores 9002.
		SetPort(appConfig, int.TryParse((string)GetControlText(configForm.txtHttpApiPort), out e) ? e : 9002);
		SetApiKey(appConfig, GetControlText(configForm.txtApiKey));
		SaveConfig(appConfig);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ConfirmAndClose()
	{
		if (DBExchange.ViewModel.MainModel.msg_BOX_QUESTIONS_YN((string)GetResourceString(17078), (string)GetResourceString(17100), System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
		{
			SetDialogResult(form, System.Windows.Forms.DialogResult.Cancel);
			CloseForm(form);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SaveAndImport()
	{
		if (DBExchange.ViewModel.MainModel.msg_BOX_QUESTIONS_YN((string)GetResourceString(17186), (string)GetResourceString(17218), System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
		{
			ApplySettings();
			HideForm(form);
			ShowForm(new DBExchange.FormLog());
			StartThread(new System.Threading.Thread(new System.Threading.ThreadStart(ImportAfterDelay)));
			CloseForm(form);
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void ImportAfterDelay()
	{
		SleepMilliseconds(500);
		RunImport(mainapp);
	}
	#endregion

	#region Helpers
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetAppConfig()
	{
		return DBExchange.AppConfig.Instance ();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetHost(object e)
	{
		return ((DBExchange.AppConfig)e).AndromedaHost;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetControlText(object e, object o)
	{
		((Control)e).Text = (string)o;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static int GetPort(object e)
	{
		return ((DBExchange.AppConfig)e).AndromedaPort;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetApiKey(object e)
	{
		return ((DBExchange.AppConfig)e).AndromedaApiKey;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetControlText(object e)
	{
		return ((Control)e).Text;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetHost(object e, object o)
	{
		((DBExchange.AppConfig)e).AndromedaHost = (string)o;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetPort(object e, int value)
	{
		((DBExchange.AppConfig)e).AndromedaPort = value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetApiKey(object e, object o)
	{
		((DBExchange.AppConfig)e).AndromedaApiKey = (string)o;
	}

	/// <summary>
	/// The object is cast to AppNetConfiguration.AppNetConfig here, while the other helpers cast
	/// the same object to DBExchange.AppConfig. The instance must therefore be of both types, or an
	/// InvalidCastException is thrown.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SaveConfig(object e)
	{
		((AppNetConfiguration.AppNetConfig)e).WriteAwait ();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static object GetResourceString(int e)
	{
		// Looks up display text by numeric id in the shared string table; the question boxes above
		// use it for their title and message.
		return Resources2.StringTable.GetString(e);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SetDialogResult(object e, DialogResult o)
	{
		((Form)e).DialogResult = o;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void CloseForm(object e)
	{
		((Form)e).Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void HideForm(object e)
	{
		((Control)e).Hide();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void ShowForm(object e)
	{
		((Control)e).Show();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void StartThread(object e)
	{
		((System.Threading.Thread)e).Start();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void SleepMilliseconds(int e)
	{
		System.Threading.Thread.Sleep(e);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static void RunImport(object e)
	{
		((DBExchange.MainApp)e).ImporAndromeda();
	}
	#endregion
}
