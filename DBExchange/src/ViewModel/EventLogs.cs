/*
 * Shows log events raised by mainapp as rows in the FormLog list view. The constructor subscribes
 * a stored delegate to mainapp.EventsLogs, and Closed removes that same delegate. Each event
 * arrives at OnLogEvent, which hands the work to ThreadSafeInvoke. OnEvent then adds a row
 * coloured by event type and scrolls to it. For a success event it also shows a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange.ViewModel
{
    public class EventLogs : MainModel
    {
        private FormLog window;

        /// <summary>
        /// Kept in a field so that Closed removes the exact delegate instance added in the
        /// constructor.
        /// </summary>
        private MainApp.EventsHandler OnEventAssume;

        public EventLogs(FormLog frm) : base(frm)
        {
            window = frm;
            OnEventAssume = OnLogEvent;
            mainapp.EventsLogs += OnEventAssume;
        }

        public void Closed()
        {
            try
            {
                mainapp.EventsLogs -= OnEventAssume;
            }
            catch { }
        }

        private void OnEvent(DateTime t, string msg, EventType tp = EventType.None)
        {
            ListViewItem item;
            // BeginUpdate pauses redrawing while the row is added and scrolled to; the EndUpdate
            // below must always follow it.
            window.listLogs.BeginUpdate();
            if (tp == EventType.Error)
            {
                item = new ListViewItem(new string[] { t.ToString(), msg });
                item.ForeColor = Color.Red;
            }
            else if (tp == EventType.None)
            {
                item = new ListViewItem(new string[] { t.ToString(), msg });
                item.ForeColor = Color.Black;
            }
            else
                if (tp == EventType.Succes)
            {
                item = new ListViewItem(new string[] { t.ToString(), msg });
                item.ForeColor = Color.DarkGreen;
            }
            else
            {
                // Any other event type keeps the list's default text colour.
                item = new ListViewItem(new string[] { t.ToString(), msg });
            }
            window.listLogs.Items.Add(item);
            // The list scrolls to the newest row unless it both has focus and contains focus, in
            // which case its position is left alone.
            if (!window.listLogs.Focused || !window.listLogs.ContainsFocus)
            {
                window.listLogs.EnsureVisible(window.listLogs.Items.Count - 1);
            }
            window.listLogs.EndUpdate();
            // This runs after EndUpdate, so redrawing has resumed before the modal box blocks.
            if (tp == EventType.Succes)
            {
                MessageBox.Show(window, msg, GetLocalizedText(18660), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void OnLogEvent(DateTime t, string msg, EventType type)
        {
            ThreadSafeInvoke(new Action(() => OnEvent(t, msg, type)));
        }

        internal static string GetLocalizedText(int id)
        {
            return (string)Resources2.StringTable.svqvxhp2kJ(id);
        }
    }
}
