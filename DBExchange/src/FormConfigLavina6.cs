/*
 * A small fixed tool window where the user picks a database file. The form only builds and lays
 * out its controls, then forwards each button click to a ConfigLavina6 view model that it creates
 * on Load and hands itself to.
 */
using DBExchange.ViewModel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormConfigLavina6 : System.Windows.Forms.Form
	{
		private ConfigLavina6 viewModel;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Controls are public, so code holding this form, such as the view model, can reach them
		/// directly.
		/// </summary>
		public System.Windows.Forms.Button btnOpenFile;

		public System.Windows.Forms.Button btnCancle;

		public System.Windows.Forms.Button btnImport;

		public System.Windows.Forms.TextBox txtDbFile;

		public System.Windows.Forms.Label label3;

		/// <summary>
		/// Releases the designer container only on an explicit Dispose, not during finalization.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormConfigLavina6()
		{
			// This runs before InitializeComponent, so the button, text box and label fields are
			// still null at this point.
			InitializeInstance(this);
			this.InitializeComponent();
		}

		/// <summary>
		/// If no other part of the class implements this partial method, the call in the
		/// constructor does nothing.
		/// </summary>
		partial void InitializeInstance(FormConfigLavina6 form);

		private void FormConfigLavina6_Load(object e, EventArgs o)
		{
			// The view model is built here rather than in the constructor, so it receives a form
			// whose controls already exist; until Load runs, viewModel stays null.
			viewModel = new ConfigLavina6(this);
		}
		private void btnImport_Click(object e, EventArgs o)
		{
			// All button actions depend on Load having assigned viewModel.
			viewModel.Button_Import();
		}
		private void btnCancle_Click(object e, EventArgs o)
		{
			viewModel.Button_Cancle();
		}
		private void btnOpenFile_Click(object e, EventArgs o)
		{
			viewModel.BrowseDbFile();
		}

		/// <summary>
		/// Layout is suspended while the controls are configured, so positions are applied once at
		/// the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOpenFile = new Button();
			this.btnCancle = new Button();
			this.btnImport = new Button();
			this.txtDbFile = new TextBox();
			this.label3 = new Label();
			this.SuspendLayout();
			//
			// btnOpenFile
			//
			this.btnOpenFile.Location = new Point(261, 27);
			this.btnOpenFile.Name = "btnOpenFile";
			this.btnOpenFile.Size = new Size(24, 23);
			this.btnOpenFile.TabIndex = 26;
			this.btnOpenFile.Text = "...";
			this.btnOpenFile.UseVisualStyleBackColor = true;
			this.btnOpenFile.Click += new EventHandler(this.btnOpenFile_Click);
			//
			// btnCancle
			//
			this.btnCancle.Location = new Point(15, 65);
			this.btnCancle.Name = "btnCancle";
			this.btnCancle.Size = new Size(120, 23);
			this.btnCancle.TabIndex = 24;
			this.btnCancle.Text = "Abbrechen";
			this.btnCancle.UseVisualStyleBackColor = true;
			this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
			//
			// btnImport
			//
			this.btnImport.Location = new Point(165, 65);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new Size(120, 23);
			this.btnImport.TabIndex = 25;
			this.btnImport.Text = "Übernehmen";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new EventHandler(this.btnImport_Click);
			//
			// txtDbFile
			//
			this.txtDbFile.Location = new Point(15, 29);
			this.txtDbFile.Name = "txtDbFile";
			this.txtDbFile.Size = new Size(241, 20);
			this.txtDbFile.TabIndex = 22;
			//
			// label3
			//
			this.label3.AutoSize = true;
			this.label3.Location = new Point(12, 9);
			this.label3.Name = "label3";
			this.label3.Size = new Size(149, 13);
			this.label3.TabIndex = 18;
			this.label3.Text = "Datenbankdatei:";
			//
			// FormConfigLavina6
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(300, 103);
			this.Controls.Add(this.btnOpenFile);
			this.Controls.Add(this.btnCancle);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.txtDbFile);
			this.Controls.Add(this.label3);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Name = "FormConfigLavina6";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Lavina 6 Import / Export";
			this.Load += new EventHandler(this.FormConfigLavina6_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
