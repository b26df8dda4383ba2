/*
 * Shows the cloud connection state on the main form, refreshed once a second by a timer started in
 * the constructor. The label reads "подключен" while the suggestions client exists and reports
 * Connected, and is blank otherwise.
 */
using System;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Forms;
using DBExchange.Suggestions;
// ReSharper disable ConvertToLocalFunction

namespace DBExchange.ViewModel
{
    public class Status : MainModel
    {
        private System.Timers.Timer timerUpdateStatus;

        public Status(FormMain frm) : base(frm)
        {
            timerUpdateStatus = new System.Timers.Timer(1000);
            timerUpdateStatus.Elapsed += TimerUpdateStatus_Elapsed;
            timerUpdateStatus.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TimerUpdateStatus_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread because no SynchronizingObject is set, so the
            // label update goes through ThreadSafeInvoke instead of being done here.
            ThreadSafeInvoke(UpdateStatus);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateStatus()
        {
            bool state = (mainapp.suggestions != null && mainapp.suggestions.Connected);
            formMain.lbCloudConnection.Text = state ? "подключен" : String.Empty;
        }
    }
}
