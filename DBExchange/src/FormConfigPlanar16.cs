/*
 * Modal dialog that collects a database server, user, password and file path, with Cancel and
 * Import buttons and a browse button beside the file box. A ConfigPlanar16 is built on Load around
 * this form. The Import, Cancel and browse clicks each call one method on it.
 */
using DBExchange.ViewModel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormConfigPlanar16 : System.Windows.Forms.Form
	{
		private ConfigPlanar16 viewModel;

		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.Button btnOpenFile;

		public System.Windows.Forms.Button btnCancle;

		public System.Windows.Forms.Button btnImport;

		public System.Windows.Forms.TextBox txtDbServer;

		public System.Windows.Forms.Label labelDbServer;

		public System.Windows.Forms.TextBox txtDbUser;

		public System.Windows.Forms.Label labelDbUser;

		public System.Windows.Forms.TextBox txtDbPass;

		public System.Windows.Forms.Label labelDbPass;

		/// <summary>
		/// This box is narrower than the others: 15 + 241 = 256 ends 5 px before the 24 px browse
		/// button at x 261. That button's right edge, 285, lines up with the 270 px boxes.
		/// </summary>
		public System.Windows.Forms.TextBox txtDbFile;

		public System.Windows.Forms.Label labelDbFile;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormConfigPlanar16()
		{
			this.InitializeComponent();
		}

		private void FormConfigPlanar16_Load(object e, EventArgs o)
		{
			viewModel = new ConfigPlanar16(this);
		}
		private void btnImport_Click(object e, EventArgs o)
		{
			viewModel.Button_Import();
		}
		private void btnCancle_Click(object e, EventArgs o)
		{
			viewModel.Button_Cancle();
		}
		private void btnOpenFile_Click(object e, EventArgs o)
		{
			viewModel.BrowsePlanarDb();
		}

		private void InitializeComponent()
		{
			this.btnOpenFile = new Button();
			this.btnCancle = new Button();
			this.btnImport = new Button();
			this.txtDbServer = new TextBox();
			this.labelDbServer = new Label();
			this.txtDbUser = new TextBox();
			this.labelDbUser = new Label();
			this.txtDbPass = new TextBox();
			this.labelDbPass = new Label();
			this.txtDbFile = new TextBox();
			this.labelDbFile = new Label();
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
			// labelDbUser
			//
			this.labelDbUser.AutoSize = true;
			this.labelDbUser.Location = new Point(12, 55);
			this.labelDbUser.Name = "labelDbUser";
			this.labelDbUser.TabIndex = 3;
			this.labelDbUser.Text = "Пользователь БД:";
			//
			// txtDbUser
			//
			this.txtDbUser.Location = new Point(15, 75);
			this.txtDbUser.Name = "txtDbUser";
			this.txtDbUser.Size = new Size(270, 20);
			this.txtDbUser.TabIndex = 4;
			//
			// labelDbPass
			//
			this.labelDbPass.AutoSize = true;
			this.labelDbPass.Location = new Point(12, 101);
			this.labelDbPass.Name = "labelDbPass";
			this.labelDbPass.TabIndex = 6;
			this.labelDbPass.Text = "Пароль БД:";
			//
			// txtDbPass
			//
			this.txtDbPass.Location = new Point(15, 121);
			this.txtDbPass.Name = "txtDbPass";
			this.txtDbPass.Size = new Size(270, 20);
			this.txtDbPass.TabIndex = 7;
			//
			// labelDbFile
			//
			this.labelDbFile.AutoSize = true;
			this.labelDbFile.Location = new Point(12, 147);
			this.labelDbFile.Name = "labelDbFile";
			this.labelDbFile.TabIndex = 9;
			this.labelDbFile.Text = "Файл БД:";
			//
			// txtDbFile
			//
			this.txtDbFile.Location = new Point(15, 167);
			this.txtDbFile.Name = "txtDbFile";
			this.txtDbFile.Size = new Size(241, 20);
			this.txtDbFile.TabIndex = 10;
			//
			// btnOpenFile
			//
			this.btnOpenFile.Location = new Point(261, 165);
			this.btnOpenFile.Name = "btnOpenFile";
			this.btnOpenFile.Size = new Size(24, 23);
			this.btnOpenFile.TabIndex = 11;
			this.btnOpenFile.Text = "...";
			this.btnOpenFile.UseVisualStyleBackColor = true;
			this.btnOpenFile.Click += new EventHandler(this.btnOpenFile_Click);
			//
			// btnCancle
			//
			this.btnCancle.Location = new Point(15, 199);
			this.btnCancle.Name = "btnCancle";
			this.btnCancle.Size = new Size(120, 23);
			this.btnCancle.TabIndex = 12;
			this.btnCancle.Text = "Отмена";
			this.btnCancle.UseVisualStyleBackColor = true;
			this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
			//
			// btnImport
			//
			this.btnImport.Location = new Point(165, 199);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new Size(120, 23);
			this.btnImport.TabIndex = 13;
			this.btnImport.Text = "Импорт";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new EventHandler(this.btnImport_Click);
			//
			// FormConfigPlanar16
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(300, 237);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.txtDbServer);
			this.Controls.Add(this.labelDbServer);
			this.Controls.Add(this.txtDbUser);
			this.Controls.Add(this.labelDbUser);
			this.Controls.Add(this.txtDbPass);
			this.Controls.Add(this.labelDbPass);
			this.Controls.Add(this.txtDbFile);
			this.Controls.Add(this.labelDbFile);
			this.Controls.Add(this.btnOpenFile);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormConfigPlanar16";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Planar 16 Import";
			this.Load += new EventHandler(this.FormConfigPlanar16_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
