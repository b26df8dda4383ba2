/*
 * Binds the settings form to the application config. The constructor copies the stored token into
 * the form's text box. Save writes the edited token back, persists it and re-initialises the
 * suggestions client, and Cancel only closes the form.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AppNetConfiguration;
using DBExchange.Suggestions;
// ReSharper disable ConvertToLocalFunction

namespace DBExchange.ViewModel
{
    public class Settings : MainModel
    {
        private readonly FormSettings settingsForm;

        private readonly AppConfig config;

        public Settings(FormSettings frm) : base(frm)
        {
            settingsForm = frm;
            config = AppConfig.Instance();
            SetSettingsView();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
         private void SetSettingsView()
        {
            settingsForm.txtCloudToken.Text = config.Token;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetState()
        {
            // The text box value is stored as-is, so an empty box saves an empty token.
            config.Token = settingsForm.txtCloudToken.Text;
            config.WriteAwait();
        }

        /// <summary>
        /// Closes without calling GetState, so edits in the text box never reach the config.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Button_Cancle()
        {
            form.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Button_Save()
        {
            GetState();
            mainapp.InitSuggestionsClient();
            form.Close();
        }
    }
    
}
