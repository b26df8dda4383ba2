/*
 * Modal dialog that collects a database server, port, name, user and password, with Cancel and
 * Import buttons. A ConfigPcn6 is created on Load with this form, and both clicks call into it.
 * The controls are public, so any code holding the form, such as that object, can reach them.
 */
using DBExchange.ViewModel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormConfigPcn6 : System.Windows.Forms.Form
	{
		private ConfigPcn6 viewModel;

		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.Button btnCancle;

		public System.Windows.Forms.Button btnImport;

		public System.Windows.Forms.TextBox txtDbServer;

		public System.Windows.Forms.Label labelDbServer;

		public System.Windows.Forms.TextBox txtDbPort;

		public System.Windows.Forms.Label labelDbPort;

		public System.Windows.Forms.TextBox txtDbName;

		public System.Windows.Forms.Label labelDbName;

		public System.Windows.Forms.TextBox txtDbUser;

		public System.Windows.Forms.Label labelDbUser;

		public System.Windows.Forms.TextBox txtDbPass;

		public System.Windows.Forms.Label labelDbPass;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormConfigPcn6()
		{
			this.InitializeComponent();
		}

		private void FormConfigPcn6_Load(object e, EventArgs o)
		{
			viewModel = new ConfigPcn6(this);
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
		/// Five rows sit 46 px apart, with labels at y 9, 55, 101, 147 and 193. The buttons at y
		/// 245 make the client height 245 + 23 + 15 = 283. The 300 px width leaves 15 px on each
		/// side of the 270 px boxes, which start at x 15.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnCancle = new Button();
			this.btnImport = new Button();
			this.txtDbServer = new TextBox();
			this.labelDbServer = new Label();
			this.txtDbPort = new TextBox();
			this.labelDbPort = new Label();
			this.txtDbName = new TextBox();
			this.labelDbName = new Label();
			this.txtDbUser = new TextBox();
			this.labelDbUser = new Label();
			this.txtDbPass = new TextBox();
			this.labelDbPass = new Label();
			this.SuspendLayout();
			//
			// labelDbServer
			//
			this.labelDbServer.AutoSize = true;
			this.labelDbServer.Location = new Point(12, 9);
			this.labelDbServer.Name = "labelDbServer";
			this.labelDbServer.TabIndex = 0;
			this.labelDbServer.Text = "Сервер БД:";
			//
			// txtDbServer
			//
			this.txtDbServer.Location = new Point(15, 29);
			this.txtDbServer.Name = "txtDbServer";
			this.txtDbServer.Size = new Size(270, 20);
			this.txtDbServer.TabIndex = 1;
			//
			// labelDbPort
			//
			this.labelDbPort.AutoSize = true;
			this.labelDbPort.Location = new Point(12, 55);
			this.labelDbPort.Name = "labelDbPort";
			this.labelDbPort.TabIndex = 3;
			this.labelDbPort.Text = "Порт БД:";
			//
			// txtDbPort
			//
			this.txtDbPort.Location = new Point(15, 75);
			this.txtDbPort.Name = "txtDbPort";
			this.txtDbPort.Size = new Size(270, 20);
			this.txtDbPort.TabIndex = 4;
			//
			// labelDbName
			//
			this.labelDbName.AutoSize = true;
			this.labelDbName.Location = new Point(12, 101);
			this.labelDbName.Name = "labelDbName";
			this.labelDbName.TabIndex = 6;
			this.labelDbName.Text = "Имя БД:";
			//
			// txtDbName
			//
			this.txtDbName.Location = new Point(15, 121);
			this.txtDbName.Name = "txtDbName";
			this.txtDbName.Size = new Size(270, 20);
			this.txtDbName.TabIndex = 7;
			//
			// labelDbUser
			//
			this.labelDbUser.AutoSize = true;
			this.labelDbUser.Location = new Point(12, 147);
			this.labelDbUser.Name = "labelDbUser";
			this.labelDbUser.TabIndex = 9;
			this.labelDbUser.Text = "Пользователь БД:";
			//
			// txtDbUser
			//
			this.txtDbUser.Location = new Point(15, 167);
			this.txtDbUser.Name = "txtDbUser";
			this.txtDbUser.Size = new Size(270, 20);
			this.txtDbUser.TabIndex = 10;
			//
			// labelDbPass
			//
			this.labelDbPass.AutoSize = true;
			this.labelDbPass.Location = new Point(12, 193);
			this.labelDbPass.Name = "labelDbPass";
			this.labelDbPass.TabIndex = 12;
			this.labelDbPass.Text = "Пароль БД:";
			//
			// txtDbPass
			//
			this.txtDbPass.Location = new Point(15, 213);
			this.txtDbPass.Name = "txtDbPass";
			this.txtDbPass.Size = new Size(270, 20);
			this.txtDbPass.TabIndex = 13;
			//
			// btnCancle
			//
			this.btnCancle.Location = new Point(15, 245);
			this.btnCancle.Name = "btnCancle";
			this.btnCancle.Size = new Size(120, 23);
			this.btnCancle.TabIndex = 15;
			this.btnCancle.Text = "Отмена";
			this.btnCancle.UseVisualStyleBackColor = true;
			this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
			//
			// btnImport
			//
			this.btnImport.Location = new Point(165, 245);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new Size(120, 23);
			this.btnImport.TabIndex = 16;
			this.btnImport.Text = "Импорт";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new EventHandler(this.btnImport_Click);
			//
			// FormConfigPcn6
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(300, 283);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.txtDbServer);
			this.Controls.Add(this.labelDbServer);
			this.Controls.Add(this.txtDbPort);
			this.Controls.Add(this.labelDbPort);
			this.Controls.Add(this.txtDbName);
			this.Controls.Add(this.labelDbName);
			this.Controls.Add(this.txtDbUser);
			this.Controls.Add(this.labelDbUser);
			this.Controls.Add(this.txtDbPass);
			this.Controls.Add(this.labelDbPass);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormConfigPcn6";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Pcn 6 Import";
			this.Load += new EventHandler(this.FormConfigPcn6_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
