namespace DBExchange
{
    partial class FormConfigKobra8
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.TextBox txtPud;
        public System.Windows.Forms.TextBox txtServer;
        public System.Windows.Forms.Label label2;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtPrefix;
        public System.Windows.Forms.Label label3;
        public System.Windows.Forms.Label label4;
        public System.Windows.Forms.Button btnCancle;
        public System.Windows.Forms.Button btnImport;
        public System.Windows.Forms.GroupBox groupBox1;
        public System.Windows.Forms.PictureBox InfoImage1;
        public System.Windows.Forms.PictureBox InfoImage2;
        public System.Windows.Forms.ToolTip toolTipInfo;
        public System.Windows.Forms.GroupBox groupBox2;
        public System.Windows.Forms.CheckBox chkAddPrefix;
        public System.Windows.Forms.PictureBox InfoImage3;
        public System.Windows.Forms.CheckBox chkChangePrefix;
        public System.Windows.Forms.Label label6;
        public System.Windows.Forms.Label label5;
        public System.Windows.Forms.PictureBox InfoImage4;
        public System.Windows.Forms.NumericUpDown numPrefixChange;
        public System.Windows.Forms.PictureBox InfoImage5;
        public System.Windows.Forms.CheckBox chkAddSections;
        public System.Windows.Forms.Label label7;
        public System.Windows.Forms.Label label8;
        public System.Windows.Forms.ComboBox cmbKobraTypes;
        public System.Windows.Forms.CheckBox chkSectionAsPrefix;
        public System.Windows.Forms.Label label9;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConfigKobra8));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.InfoImage2 = new System.Windows.Forms.PictureBox();
            this.InfoImage1 = new System.Windows.Forms.PictureBox();
            this.txtPud = new System.Windows.Forms.TextBox();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTipInfo = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmbKobraTypes = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.InfoImage5 = new System.Windows.Forms.PictureBox();
            this.chkAddSections = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.numPrefixChange = new System.Windows.Forms.NumericUpDown();
            this.InfoImage4 = new System.Windows.Forms.PictureBox();
            this.InfoImage3 = new System.Windows.Forms.PictureBox();
            this.chkChangePrefix = new System.Windows.Forms.CheckBox();
            this.chkAddPrefix = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPrefix = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnCancle = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.chkSectionAsPrefix = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage1)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPrefixChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage3)).BeginInit();
            this.SuspendLayout();

            this.groupBox1.Controls.Add(this.InfoImage2);
            this.groupBox1.Controls.Add(this.InfoImage1);
            this.groupBox1.Controls.Add(this.txtPud);
            this.groupBox1.Controls.Add(this.txtServer);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(325, 97);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "";

            this.InfoImage2.Image = Properties.Resources.LoadBitmap07();
            this.InfoImage2.Location = new System.Drawing.Point(260, 58);
            this.InfoImage2.Name = "InfoImage2";
            this.InfoImage2.Size = new System.Drawing.Size(20, 20);
            this.InfoImage2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.InfoImage2.TabIndex = 6;
            this.InfoImage2.TabStop = false;
            this.InfoImage2.MouseLeave += new System.EventHandler(this.InfoImage_MouseLeave);
            this.InfoImage2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoImage_MouseMove);

            this.InfoImage1.Image = Properties.Resources.LoadBitmap07();
            this.InfoImage1.Location = new System.Drawing.Point(260, 24);
            this.InfoImage1.Name = "InfoImage1";
            this.InfoImage1.Size = new System.Drawing.Size(20, 20);
            this.InfoImage1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.InfoImage1.TabIndex = 6;
            this.InfoImage1.TabStop = false;
            this.InfoImage1.MouseLeave += new System.EventHandler(this.InfoImage_MouseLeave);
            this.InfoImage1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoImage_MouseMove);

            this.txtPud.Location = new System.Drawing.Point(117, 58);
            this.txtPud.Name = "txtPud";
            this.txtPud.Size = new System.Drawing.Size(137, 20);
            this.txtPud.TabIndex = 4;

            this.txtServer.Location = new System.Drawing.Point(117, 24);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(137, 20);
            this.txtServer.TabIndex = 5;

            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "";

            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "";

            this.toolTipInfo.AutomaticDelay = 200;
            this.toolTipInfo.AutoPopDelay = 7000;
            this.toolTipInfo.InitialDelay = 200;
            this.toolTipInfo.ReshowDelay = 40;
            this.toolTipInfo.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.toolTipInfo.ToolTipTitle = "";

            this.groupBox2.Controls.Add(this.chkSectionAsPrefix);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.cmbKobraTypes);
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.InfoImage5);
            this.groupBox2.Controls.Add(this.chkAddSections);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.numPrefixChange);
            this.groupBox2.Controls.Add(this.InfoImage4);
            this.groupBox2.Controls.Add(this.InfoImage3);
            this.groupBox2.Controls.Add(this.chkChangePrefix);
            this.groupBox2.Controls.Add(this.chkAddPrefix);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.txtPrefix);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(12, 115);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(325, 268);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "";

            this.cmbKobraTypes.FormattingEnabled = true;
            this.cmbKobraTypes.Location = new System.Drawing.Point(195, 230);
            this.cmbKobraTypes.Name = "cmbKobraTypes";
            this.cmbKobraTypes.Size = new System.Drawing.Size(85, 21);
            this.cmbKobraTypes.TabIndex = 14;
            this.cmbKobraTypes.SelectedIndexChanged += new System.EventHandler(this.cmbKobraTypes_SelectedIndexChanged);

            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 233);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 13);
            this.label8.TabIndex = 12;
            this.label8.Text = "";

            this.InfoImage5.Image = Properties.Resources.LoadBitmap07();
            this.InfoImage5.Location = new System.Drawing.Point(262, 161);
            this.InfoImage5.Name = "InfoImage5";
            this.InfoImage5.Size = new System.Drawing.Size(20, 20);
            this.InfoImage5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.InfoImage5.TabIndex = 10;
            this.InfoImage5.TabStop = false;
            this.InfoImage5.MouseLeave += new System.EventHandler(this.InfoImage_MouseLeave);
            this.InfoImage5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoImage_MouseMove);

            this.chkAddSections.AutoSize = true;
            this.chkAddSections.Location = new System.Drawing.Point(226, 165);
            this.chkAddSections.Name = "chkAddSections";
            this.chkAddSections.Size = new System.Drawing.Size(15, 14);
            this.chkAddSections.TabIndex = 11;
            this.chkAddSections.UseVisualStyleBackColor = true;
            this.chkAddSections.CheckedChanged += new System.EventHandler(this.chkAddSections_CheckedChanged);

            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(14, 165);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(207, 13);
            this.label7.TabIndex = 9;
            this.label7.Text = "";

            this.numPrefixChange.Enabled = false;
            this.numPrefixChange.Location = new System.Drawing.Point(195, 127);
            this.numPrefixChange.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numPrefixChange.Name = "numPrefixChange";
            this.numPrefixChange.Size = new System.Drawing.Size(44, 20);
            this.numPrefixChange.TabIndex = 8;
            this.numPrefixChange.Value = new decimal(new int[] { 1, 0, 0, 0 });

            this.InfoImage4.Image = Properties.Resources.LoadBitmap07();
            this.InfoImage4.Location = new System.Drawing.Point(262, 88);
            this.InfoImage4.Name = "InfoImage4";
            this.InfoImage4.Size = new System.Drawing.Size(20, 20);
            this.InfoImage4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.InfoImage4.TabIndex = 6;
            this.InfoImage4.TabStop = false;
            this.InfoImage4.MouseLeave += new System.EventHandler(this.InfoImage_MouseLeave);
            this.InfoImage4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoImage_MouseMove);

            this.InfoImage3.Image = Properties.Resources.LoadBitmap07();
            this.InfoImage3.Location = new System.Drawing.Point(262, 20);
            this.InfoImage3.Name = "InfoImage3";
            this.InfoImage3.Size = new System.Drawing.Size(20, 20);
            this.InfoImage3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.InfoImage3.TabIndex = 6;
            this.InfoImage3.TabStop = false;
            this.InfoImage3.MouseLeave += new System.EventHandler(this.InfoImage_MouseLeave);
            this.InfoImage3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.InfoImage_MouseMove);

            this.chkChangePrefix.AutoSize = true;
            this.chkChangePrefix.Location = new System.Drawing.Point(226, 94);
            this.chkChangePrefix.Name = "chkChangePrefix";
            this.chkChangePrefix.Size = new System.Drawing.Size(15, 14);
            this.chkChangePrefix.TabIndex = 7;
            this.chkChangePrefix.UseVisualStyleBackColor = true;
            this.chkChangePrefix.CheckedChanged += new System.EventHandler(this.numPrefixChange_ValueChanged);

            this.chkAddPrefix.AutoSize = true;
            this.chkAddPrefix.Location = new System.Drawing.Point(226, 25);
            this.chkAddPrefix.Name = "chkAddPrefix";
            this.chkAddPrefix.Size = new System.Drawing.Size(15, 14);
            this.chkAddPrefix.TabIndex = 7;
            this.chkAddPrefix.UseVisualStyleBackColor = true;
            this.chkAddPrefix.CheckedChanged += new System.EventHandler(this.ConfigInFileForm_VisibleChanged);

            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 129);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "";

            this.txtPrefix.Enabled = false;
            this.txtPrefix.Location = new System.Drawing.Point(195, 60);
            this.txtPrefix.Name = "txtPrefix";
            this.txtPrefix.Size = new System.Drawing.Size(44, 20);
            this.txtPrefix.TabIndex = 4;
            this.txtPrefix.Text = "";
            this.txtPrefix.TextChanged += new System.EventHandler(this.txtPrefix_TextChanged);

            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 95);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(148, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "";

            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 60);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(128, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "";

            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(175, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "";

            this.btnCancle.Location = new System.Drawing.Point(12, 389);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(120, 23);
            this.btnCancle.TabIndex = 8;
            this.btnCancle.Text = "";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.button2_Click);

            this.btnImport.Location = new System.Drawing.Point(217, 389);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(120, 23);
            this.btnImport.TabIndex = 9;
            this.btnImport.Text = "";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.button1_Click);

            this.chkSectionAsPrefix.AutoSize = true;
            this.chkSectionAsPrefix.Location = new System.Drawing.Point(226, 197);
            this.chkSectionAsPrefix.Name = "chkSectionAsPrefix";
            this.chkSectionAsPrefix.Size = new System.Drawing.Size(15, 14);
            this.chkSectionAsPrefix.TabIndex = 16;
            this.chkSectionAsPrefix.UseVisualStyleBackColor = true;
            this.chkSectionAsPrefix.CheckedChanged += new System.EventHandler(this.chkAbgabefilterKobra_CheckedChanged);

            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 197);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(182, 13);
            this.label9.TabIndex = 15;
            this.label9.Text = "";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(345, 423);
            this.Controls.Add(this.btnCancle);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormConfigKobra8";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "";
            this.Load += new System.EventHandler(this.FormConfigKobra8_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage1)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPrefixChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InfoImage3)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
