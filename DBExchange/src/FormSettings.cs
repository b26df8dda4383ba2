using DBExchange.ViewModel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormSettings : System.Windows.Forms.Form
	{
		private Settings viewModel;

		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.Button btnCancle;

		public System.Windows.Forms.Button btnImport;

		public System.Windows.Forms.TextBox txtCloudToken;

		public System.Windows.Forms.Label labelCloudToken;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				// components stays null unless the designer adds a component that needs disposing;
				// InitializeComponent adds none.
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormSettings()
		{
			this.InitializeComponent();
		}

		private void FormSettings_Load(object e, EventArgs o)
		{
			// Built on Load, not in the constructor; both click handlers use it, and no click can
			// come before Load.
			viewModel = new Settings(this);
		}
		private void btnImport_Click(object e, EventArgs o)
		{
			viewModel.Button_Save();
		}
		private void btnCancle_Click(object e, EventArgs o)
		{
			viewModel.Button_Cancle();
		}

		private void InitializeComponent()
		{
			this.btnCancle = new Button();
			this.btnImport = new Button();
			this.txtCloudToken = new TextBox();
			this.labelCloudToken = new Label();
			this.SuspendLayout();
			//
			// labelCloudToken
			//
			this.labelCloudToken.AutoSize = true;
			this.labelCloudToken.Location = new Point(12, 9);
			this.labelCloudToken.Name = "labelCloudToken";
			this.labelCloudToken.TabIndex = 0;
			this.labelCloudToken.Text = "Токен облака:";
			//
			// txtCloudToken
			//
			this.txtCloudToken.Location = new Point(15, 29);
			this.txtCloudToken.Name = "txtCloudToken";
			this.txtCloudToken.Size = new Size(270, 20);
			this.txtCloudToken.TabIndex = 1;
			//
			// btnCancle
			//
			this.btnCancle.Location = new Point(15, 61);
			this.btnCancle.Name = "btnCancle";
			this.btnCancle.Size = new Size(120, 23);
			this.btnCancle.TabIndex = 3;
			this.btnCancle.Text = "Отмена";
			this.btnCancle.UseVisualStyleBackColor = true;
			this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
			//
			// btnImport
			//
			this.btnImport.Location = new Point(165, 61);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new Size(120, 23);
			this.btnImport.TabIndex = 4;
			this.btnImport.Text = "Сохранить";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new EventHandler(this.btnImport_Click);
			//
			// FormSettings
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(300, 99);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.txtCloudToken);
			this.Controls.Add(this.labelCloudToken);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormSettings";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Настройки";
			this.Load += new EventHandler(this.FormSettings_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
