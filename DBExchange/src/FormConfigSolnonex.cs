/*
 * Dialog that gathers a server name, admin login and admin password, and passes its Import and
 * Cancel button clicks to a config model built when the form loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormConfigSolnonex : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null until the Load event runs, so both click handlers depend on the form having
		/// loaded first.
		/// </summary>
		private SolnoNexSetup.SolnoNexConfigModel viewModel;

		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.Button btnCancle;

		public System.Windows.Forms.Button btnImport;

		public System.Windows.Forms.TextBox txtServer;

		public System.Windows.Forms.Label labelServer;

		public System.Windows.Forms.TextBox txtAdminLogin;

		public System.Windows.Forms.Label labelAdminLogin;

		public System.Windows.Forms.TextBox txtAdminPassword;

		public System.Windows.Forms.Label labelAdminPassword;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormConfigSolnonex()
		{
			this.InitializeComponent();
		}

		private void FormConfigSolnonex_Load(object e, EventArgs o)
		{
			// The model receives the form itself, which gives it access to the public text boxes
			// and buttons.
			viewModel = new SolnoNexSetup.SolnoNexConfigModel(this);
		}
		private void btnImport_Click(object e, EventArgs o)
		{
			viewModel.ApplyAndImport();
		}
		private void btnCancle_Click(object e, EventArgs o)
		{
			viewModel.CancelSettings();
		}

		private void InitializeComponent()
		{
			this.btnCancle = new Button();
			this.btnImport = new Button();
			this.txtServer = new TextBox();
			this.labelServer = new Label();
			this.txtAdminLogin = new TextBox();
			this.labelAdminLogin = new Label();
			this.txtAdminPassword = new TextBox();
			this.labelAdminPassword = new Label();
			this.SuspendLayout();
			//
			// labelServer
			//
			this.labelServer.AutoSize = true;
			this.labelServer.Location = new Point(12, 9);
			this.labelServer.Name = "labelServer";
			this.labelServer.TabIndex = 0;
			this.labelServer.Text = "Сервер:";
			//
			// txtServer
			//
			this.txtServer.Location = new Point(15, 29);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new Size(270, 20);
			this.txtServer.TabIndex = 1;
			//
			// labelAdminLogin
			//
			this.labelAdminLogin.AutoSize = true;
			this.labelAdminLogin.Location = new Point(12, 55);
			this.labelAdminLogin.Name = "labelAdminLogin";
			this.labelAdminLogin.TabIndex = 3;
			this.labelAdminLogin.Text = "Логин администратора:";
			//
			// txtAdminLogin
			//
			this.txtAdminLogin.Location = new Point(15, 75);
			this.txtAdminLogin.Name = "txtAdminLogin";
			this.txtAdminLogin.Size = new Size(270, 20);
			this.txtAdminLogin.TabIndex = 4;
			//
			// labelAdminPassword
			//
			this.labelAdminPassword.AutoSize = true;
			this.labelAdminPassword.Location = new Point(12, 101);
			this.labelAdminPassword.Name = "labelAdminPassword";
			this.labelAdminPassword.TabIndex = 6;
			this.labelAdminPassword.Text = "Пароль администратора:";
			//
			// txtAdminPassword
			//
			this.txtAdminPassword.Location = new Point(15, 121);
			this.txtAdminPassword.Name = "txtAdminPassword";
			this.txtAdminPassword.Size = new Size(270, 20);
			this.txtAdminPassword.TabIndex = 7;
			//
			// btnCancle
			//
			this.btnCancle.Location = new Point(15, 153);
			this.btnCancle.Name = "btnCancle";
			this.btnCancle.Size = new Size(120, 23);
			this.btnCancle.TabIndex = 9;
			this.btnCancle.Text = "Отмена";
			this.btnCancle.UseVisualStyleBackColor = true;
			this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
			//
			// btnImport
			//
			this.btnImport.Location = new Point(165, 153);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new Size(120, 23);
			this.btnImport.TabIndex = 10;
			this.btnImport.Text = "Импорт";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new EventHandler(this.btnImport_Click);
			//
			// FormConfigSolnonex
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(300, 191);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.txtServer);
			this.Controls.Add(this.labelServer);
			this.Controls.Add(this.txtAdminLogin);
			this.Controls.Add(this.labelAdminLogin);
			this.Controls.Add(this.txtAdminPassword);
			this.Controls.Add(this.labelAdminPassword);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormConfigSolnonex";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "SolnoNex Import";
			this.Load += new EventHandler(this.FormConfigSolnonex_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
