/*
 * Modal dialog asking for a server and a password, with Cancel and Import buttons. On Load it
 * creates a ConfigKobra8Imp around this form, and each button click is forwarded to that object.
 */
using DBExchange.ViewModel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormConfigKobr8Imp : System.Windows.Forms.Form
	{
		private ConfigKobra8Imp viewModel;

		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.Button btnCancle;

		public System.Windows.Forms.Button btnImport;

		public System.Windows.Forms.TextBox txtServer;

		public System.Windows.Forms.Label labelServer;

		public System.Windows.Forms.TextBox txtPud;

		public System.Windows.Forms.Label labelPud;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormConfigKobr8Imp()
		{
			this.InitializeComponent();
		}

		private void FormConfigKobr8Imp_Load(object e, EventArgs o)
		{
			viewModel = new ConfigKobra8Imp(this);
		}
		private void btnImport_Click(object e, EventArgs o)
		{
			viewModel.Button_Import();
		}
		private void btnCancle_Click(object e, EventArgs o)
		{
			viewModel.Button_Cancle();
		}

		/// <summary>
		/// Rows use the same 46 px step as the other import dialogs. With the buttons at y 107, the
		/// client height is 107 + 23 + 15 = 145.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancle = new Button();
			this.btnImport = new Button();
			this.txtServer = new TextBox();
			this.labelServer = new Label();
			this.txtPud = new TextBox();
			this.labelPud = new Label();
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
			// labelPud
			//
			this.labelPud.AutoSize = true;
			this.labelPud.Location = new Point(12, 55);
			this.labelPud.Name = "labelPud";
			this.labelPud.TabIndex = 3;
			this.labelPud.Text = "Пароль ПУД:";
			//
			// txtPud
			//
			this.txtPud.Location = new Point(15, 75);
			this.txtPud.Name = "txtPud";
			this.txtPud.Size = new Size(270, 20);
			this.txtPud.TabIndex = 4;
			//
			// btnCancle
			//
			this.btnCancle.Location = new Point(15, 107);
			this.btnCancle.Name = "btnCancle";
			this.btnCancle.Size = new Size(120, 23);
			this.btnCancle.TabIndex = 6;
			this.btnCancle.Text = "Отмена";
			this.btnCancle.UseVisualStyleBackColor = true;
			this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
			//
			// btnImport
			//
			this.btnImport.Location = new Point(165, 107);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new Size(120, 23);
			this.btnImport.TabIndex = 7;
			this.btnImport.Text = "Импорт";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new EventHandler(this.btnImport_Click);
			//
			// FormConfigKobr8Imp
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(300, 145);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.txtServer);
			this.Controls.Add(this.labelServer);
			this.Controls.Add(this.txtPud);
			this.Controls.Add(this.labelPud);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormConfigKobr8Imp";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Kobra 8 Import";
			this.Load += new EventHandler(this.FormConfigKobr8Imp_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
