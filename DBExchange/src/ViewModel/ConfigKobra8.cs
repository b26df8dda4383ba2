/*
 * Loads stored Kobra8 export settings from the shared AppConfig instance into the form's controls,
 * and writes them back when an export is confirmed. The constructor fills the type combo box
 * before calling InitView, so the stored selection can be matched against its items. Button_Export
 * saves and persists the settings, opens a log window, starts StartExport on a new thread and
 * closes the form. Button_Cancel closes the form without saving.
 */
using EVBEBEX.DBExchange;
using DBExchange.Setting;
using System;
using System.Linq;
using TinyCache;

namespace DBExchange.ViewModel
{
    public class ConfigKobra8 : MainModel
    {
        FormConfigKobra8 form;
        AppConfig Config;

        public ConfigKobra8(FormConfigKobra8 frm) : base(frm)
        {
            form = frm;
            Config = AppConfig.Instance();
            // The combo box shows each item's Name property rather than its ToString text.
            form.cmbKobraTypes.DisplayMember = nameof(Kobra8AddSystemType.CollectionItem.Name);
            form.cmbKobraTypes.Items.AddRange(Kobra8AddSystemType.Collection.ToArray());
            InitView();
        }

        private void InitView()
        {
            // Hauptmenü (Programmkonfiguration)
            form.txtServer.Text = Config.Kobra8ExpServer;
            form.txtPud.Text = Config.Kobra8ExpPud;
            // The prefix box loads checked only when section-as-prefix is off, so both stored true
            // loads as unchecked here. Saving the form then writes false back to Kobra8AddPrefix.
            form.chkAddPrefix.Checked = Config.Kobra8AddPrefix && !Config.Kobra8SectionAsPrefix;
            form.chkSectionAsPrefix.Checked = Config.Kobra8SectionAsPrefix;
            // These Enabled states read checkbox values already assigned above, so the assignment
            // order matters.
            form.txtPrefix.Enabled = form.chkAddPrefix.Checked;
            form.txtPrefix.Text = Config.Kobra8Prefix;
            form.chkChangePrefix.Enabled = form.chkAddPrefix.Checked;
            form.chkChangePrefix.Checked = Config.Kobra8ChangePrefix;
            // This reads chkChangePrefix.Checked, so it must stay after that checkbox is set on
            // the line above.
            form.numPrefixChange.Enabled = form.chkAddPrefix.Checked && form.chkChangePrefix.Checked;
            form.numPrefixChange.Value = Config.Kobra8PrefixIntAdd;
            form.chkAddSections.Enabled = form.chkAddPrefix.Checked;
            form.chkAddSections.Checked = Config.Kobra8AddSectionAsObject;

            // If no item's Index equals the stored value, the second item in the collection is
            // selected instead.
            form.cmbKobraTypes.SelectedItem = Kobra8AddSystemType.Collection.FirstOrDefault(e => e.Index == Config.KobraObjectSystem) 
                ?? Kobra8AddSystemType.Collection[1];
        }

        private void SaveView()
        {
            //Hauptmenü
            {
                Config.Kobra8ExpServer = form.txtServer.Text;
                Config.Kobra8ExpPud = form.txtPud.Text;
                Config.Kobra8AddPrefix = form.chkAddPrefix.Checked;
                Config.Kobra8Prefix = form.txtPrefix.Text;
                Config.Kobra8ChangePrefix = form.chkChangePrefix.Checked;
                // NumericUpDown.Value is decimal, and the cast to int drops any fractional part.
                Config.Kobra8PrefixIntAdd = (int)form.numPrefixChange.Value;
                Config.Kobra8AddSectionAsObject = form.chkAddSections.Checked;
                Config.Kobra8SectionAsPrefix = form.chkSectionAsPrefix.Checked;
                if (form.cmbKobraTypes.SelectedItem is Kobra8AddSystemType.CollectionItem Item)
                {
                    Config.KobraObjectSystem = Item.Index;
                }
                else
                {
                    // With no valid selection, TYPE_LCCPM is stored, which may differ from the
                    // fallback shown on load.
                    Config.KobraObjectSystem = Kobra8AddSystemType.TYPE_LCCPM;
                }
                Config.WriteAwait();
            }
        }

        //     Form Buttons   ********************************
        /// <summary>
        /// Verwirft die Änderungen und schließt das Fenster
        /// </summary>
        public void Button_Cancle()
        {
            // Only a Yes answer closes the form. Any other answer leaves it open with nothing
            // changed.
            if (msg_BOX_QUESTIONS_YN("Die Änderungen der Konfiguration werden verworfen.", "Konfiguration verwerfen?", System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                form.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                form.Close();
            }
        }

        /// <summary>
        /// Starten des Exports
        /// </summary>
        public void Button_Export()
        {
            if (msg_BOX_QUESTIONS_YN("Die Änderungen werden gespeichert. Soll der Export starten?.", "Export starten?", System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {
                // The settings are saved and written before the export thread starts.
                SaveView();
                form.Hide();
                new FormLog().Show();
                // The export runs off the UI thread. The form closes right after starting it,
                // without waiting for the export to finish.
                new System.Threading.Thread(new System.Threading.ThreadStart(StartExport)).Start();
                form.Close();
            }
        }

        void StartExport()
        {
            System.Threading.Thread.Sleep(500);
            // This runs on the background thread started in Button_Export, not on the UI thread.
            mainapp.ExportKobra8();
        }
    }
}
