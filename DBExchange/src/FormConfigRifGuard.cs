/*
 * Modal dialog taking a database file path and a password, with a browse button plus Cancel and
 * Import buttons. A RifGuardSetupModel is built on Load around this form. The three clicks call
 * RunImportWorkflow, ConfirmAndClose and BrowseDatabaseFile on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormConfigRifGuard : System.Windows.Forms.Form
	{
		private RifGuardSetupModel viewModel;

		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.Button btnOpenFile;

		public System.Windows.Forms.Button btnCancle;

		public System.Windows.Forms.Button btnImport;

		public System.Windows.Forms.TextBox txtDbFile;

		public System.Windows.Forms.Label labelDbFile;

		public System.Windows.Forms.TextBox txtDbPassword;

		public System.Windows.Forms.Label labelDbPassword;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormConfigRifGuard()
		{
			this.InitializeComponent();
		}

		private void FormConfigRifGuard_Load(object e, EventArgs o)
		{
			viewModel = new RifGuardSetupModel(this);
		}
		private void btnImport_Click(object e, EventArgs o)
		{
			viewModel.RunImportWorkflow();
		}
		private void btnCancle_Click(object e, EventArgs o)
		{
			viewModel.ConfirmAndClose();
		}
		private void btnOpenFile_Click(object e, EventArgs o)
		{
			viewModel.BrowseDatabaseFile();
		}

		/// <summary>
		/// The file row comes first, so the browse button gets TabIndex 2, between the path box and
		/// the password box. The client height is 107 + 23 + 15 = 145.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOpenFile = new Button();
			this.btnCancle = new Button();
			this.btnImport = new Button();
			this.txtDbFile = new TextBox();
			this.labelDbFile = new Label();
			this.txtDbPassword = new TextBox();
			this.labelDbPassword = new Label();
			this.SuspendLayout();
			//
			// labelDbFile
			//
			this.labelDbFile.AutoSize = true;
			this.labelDbFile.Location = new Point(12, 9);
			this.labelDbFile.Name = "labelDbFile";
			this.labelDbFile.TabIndex = 0;
			this.labelDbFile.Text = "Файл БД:";
			//
			// txtDbFile
			//
			this.txtDbFile.Location = new Point(15, 29);
			this.txtDbFile.Name = "txtDbFile";
			this.txtDbFile.Size = new Size(241, 20);
			this.txtDbFile.TabIndex = 1;
			//
			// btnOpenFile
			//
			this.btnOpenFile.Location = new Point(261, 27);
			this.btnOpenFile.Name = "btnOpenFile";
			this.btnOpenFile.Size = new Size(24, 23);
			this.btnOpenFile.TabIndex = 2;
			this.btnOpenFile.Text = "...";
			this.btnOpenFile.UseVisualStyleBackColor = true;
			this.btnOpenFile.Click += new EventHandler(this.btnOpenFile_Click);
			//
			// labelDbPassword
			//
			this.labelDbPassword.AutoSize = true;
			this.labelDbPassword.Location = new Point(12, 55);
			this.labelDbPassword.Name = "labelDbPassword";
			this.labelDbPassword.TabIndex = 3;
			this.labelDbPassword.Text = "Пароль БД:";
			//
			// txtDbPassword
			//
			this.txtDbPassword.Location = new Point(15, 75);
			this.txtDbPassword.Name = "txtDbPassword";
			this.txtDbPassword.Size = new Size(270, 20);
			this.txtDbPassword.TabIndex = 4;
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
			// FormConfigRifGuard
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(300, 145);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.txtDbFile);
			this.Controls.Add(this.labelDbFile);
			this.Controls.Add(this.btnOpenFile);
			this.Controls.Add(this.txtDbPassword);
			this.Controls.Add(this.labelDbPassword);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormConfigRifGuard";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "RifGuard 202 Import";
			this.Load += new EventHandler(this.FormConfigRifGuard_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
