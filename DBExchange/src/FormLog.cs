/*
 * Shows a log list in an always-on-top window, creating an EventLogs helper with this form when it
 * loads and calling its Closed method when the form closes, so loading must happen before closing.
 */
using DBExchange.ViewModel;
using System;
using System.Windows.Forms;

namespace DBExchange
{
    public partial class FormLog : Form
    {
        private EventLogs logManager;

        public FormLog()
        {
            TopMost = true;
            InitializeComponent();
        }

        /// <summary>
        /// This handler is attached to Load in InitializeComponent, so logManager stays null until
        /// the form is first loaded.
        /// </summary>
        private void PreInitialization(object e, EventArgs o)
        {
            logManager = new EventLogs(this);
        }

        private void Form_FormClosing(object e, FormClosingEventArgs o)
        {
            logManager.Closed();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
