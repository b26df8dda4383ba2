/*
 * Modal settings dialog with boxes for a server, an HTTP API port and an API key, plus Cancel and
 * Import buttons. On Load it builds a MainFormController around this form, and each button click
 * is passed straight to that controller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormConfigAndromeda : System.Windows.Forms.Form
	{
		private MainFormController viewModel;

		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.Button btnCancle;

		public System.Windows.Forms.Button btnImport;

		public System.Windows.Forms.TextBox txtServer;

		public System.Windows.Forms.Label labelServer;

		public System.Windows.Forms.TextBox txtHttpApiPort;

		public System.Windows.Forms.Label labelHttpApiPort;

		public System.Windows.Forms.TextBox txtApiKey;

		public System.Windows.Forms.Label labelApiKey;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormConfigAndromeda()
		{
			this.InitializeComponent();
		}

		private void FormConfigAndromeda_Load(object e, EventArgs o)
		{
			viewModel = new MainFormController(this);
		}
		private void btnImport_Click(object e, EventArgs o)
		{
			viewModel.SaveAndImport();
		}
		private void btnCancle_Click(object e, EventArgs o)
		{
			viewModel.ConfirmAndClose();
		}

		/// <summary>
		/// Rows step 46 px apart, with labels at y 9, 55 and 101. The buttons sit 32 px below the
		/// last box, which gives a client height of 153 + 23 + 15 = 191.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancle = new Button();
			this.btnImport = new Button();
			this.txtServer = new TextBox();
			this.labelServer = new Label();
			this.txtHttpApiPort = new TextBox();
			this.labelHttpApiPort = new Label();
			this.txtApiKey = new TextBox();
			this.labelApiKey = new Label();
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
			// labelHttpApiPort
			//
			this.labelHttpApiPort.AutoSize = true;
			this.labelHttpApiPort.Location = new Point(12, 55);
			this.labelHttpApiPort.Name = "labelHttpApiPort";
			this.labelHttpApiPort.TabIndex = 3;
			this.labelHttpApiPort.Text = "HTTP API порт:";
			//
			// txtHttpApiPort
			//
			this.txtHttpApiPort.Location = new Point(15, 75);
			this.txtHttpApiPort.Name = "txtHttpApiPort";
			this.txtHttpApiPort.Size = new Size(270, 20);
			this.txtHttpApiPort.TabIndex = 4;
			//
			// labelApiKey
			//
			this.labelApiKey.AutoSize = true;
			this.labelApiKey.Location = new Point(12, 101);
			this.labelApiKey.Name = "labelApiKey";
			this.labelApiKey.TabIndex = 6;
			this.labelApiKey.Text = "API ключ:";
			//
			// txtApiKey
			//
			this.txtApiKey.Location = new Point(15, 121);
			this.txtApiKey.Name = "txtApiKey";
			this.txtApiKey.Size = new Size(270, 20);
			this.txtApiKey.TabIndex = 7;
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
			// FormConfigAndromeda
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(300, 191);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.txtServer);
			this.Controls.Add(this.labelServer);
			this.Controls.Add(this.txtHttpApiPort);
			this.Controls.Add(this.labelHttpApiPort);
			this.Controls.Add(this.txtApiKey);
			this.Controls.Add(this.labelApiKey);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormConfigAndromeda";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Andromeda Import";
			this.Load += new EventHandler(this.FormConfigAndromeda_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
