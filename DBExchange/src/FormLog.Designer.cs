using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
    public partial class FormLog
    {
        private IContainer components;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        public ListView listLogs;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormLog));
            this.listLogs = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.SuspendLayout();
            this.listLogs.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2 });
            this.listLogs.Dock = DockStyle.Fill;
            this.listLogs.FullRowSelect = true;
            this.listLogs.GridLines = true;
            this.listLogs.HideSelection = false;
            this.listLogs.Location = new Point(0, 0);
            this.listLogs.MultiSelect = false;
            this.listLogs.Name = GetString(6010);
            this.listLogs.Size = new Size(561, 342);
            this.listLogs.TabIndex = 0;
            this.listLogs.UseCompatibleStateImageBehavior = false;
            this.listLogs.View = View.Details;
            this.columnHeader1.Text = GetString(6030);
            this.columnHeader1.Width = 110;
            this.columnHeader2.Text = GetString(6044);
            this.columnHeader2.Width = 446;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(561, 342);
            this.Controls.Add(this.listLogs);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = (Icon)resources.GetObject(GetString(1274));
            this.Name = GetString(6062);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = GetString(6080);
            this.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);
            this.Load += new EventHandler(this.PreInitialization);
            this.ResumeLayout(false);
        }

        private static string GetString(int id)
        {
            return (string)Resources2.StringTable.svqvxhp2kJ(id);
        }
    }
}
