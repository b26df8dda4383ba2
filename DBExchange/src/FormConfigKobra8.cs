/*
 * Dialog whose controls are handed to a ConfigKobra8 view model, created on Load with the form
 * itself, and whose two buttons forward to that view model. The code here only keeps the controls
 * consistent: it filters the prefix box to a small number, enables or disables the prefix options
 * as check boxes change, keeps the add-prefix and section-as-prefix choices apart, and swaps the
 * info icons' image while the mouse hovers over them.
 */
using DBExchange.ViewModel;
using System;
using System.Windows.Forms;

namespace DBExchange
{
    public partial class FormConfigKobra8 : Form
    {
        private ConfigKobra8 mViewModel;

        public FormConfigKobra8()
        {
            InitializeComponent();

            toolTipInfo.SetToolTip(InfoImage1, "O6hYfxOU0mmAVscBkf4R7Stj:9xEwYEDscXw2P6bKOu5FlUqn:x9qJZ1DscXw2P6bKOu5FlUqn:Qd0cHDDscXw2P6bKOu5FlUqn");
            toolTipInfo.SetToolTip(InfoImage2, "bMYTbnOUi8bHTDTesLqYQsrj:qAjtTsDscXw2P6bKOu5FlUqn:LUD9SHDscXw2P6bKOu5FlUqn:tAjRK3DscXw2P6bKOu5FlUqn");
            toolTipInfo.SetToolTip(InfoImage3, "HFRUgnOUaJcZhgJe61LfWaKo:3g6GdhDscXw2P6bKOu5FlUqn");
            toolTipInfo.SetToolTip(InfoImage4, "иx8M8ANZLAv6Bj7lnZkUhKoVeQSSxAmwLVNGh4lm645630421ә:ҼCwzg8RKWgP2hVgl6zMDscXw2P6bKOu5FlUqn:SUDyM8DscXw2P6bKOu5FlUqn:87eu0bDscXw2P6bKOu5FlUqn");
            toolTipInfo.SetToolTip(InfoImage5, "Д2GbbbNZwkTm6prz8b8irPvD9xZpdkF5flX4238M2300684518ф:eﯨkUY6JDscXw2P6bKOu5FlUqn:eﯨkUY6JDscXw2P6bKOu5FlUqn:wcbLDscXw2P6bKOu5FlUqn");
        }

        private void InfoImage_MouseMove(object sender, MouseEventArgs e)
        {
            ((PictureBox)sender).Image = Properties.Resources.LoadBitmap08();
        }

        private void InfoImage_MouseLeave(object sender, EventArgs e)
        {
            ((PictureBox)sender).Image = Properties.Resources.LoadBitmap07();
        }

        private void FormConfigKobra8_Load(object sender, EventArgs e)
        {
            // The button handlers depend on this assignment, since it is the only place the view
            // model is set.
            mViewModel = new ConfigKobra8(this);
        }

        /// <summary>
        /// Keeps only digits, drops a single leading zero, cuts the result to five characters, and
        /// clears it if the value is above 99. For example, "a1b50" becomes "150", which is
        /// cleared. Assigning different text raises this handler again, so "007" becomes "07" and
        /// then "7".
        /// </summary>
        private void txtPrefix_TextChanged(object sender, EventArgs e)
        {
            int selstart = txtPrefix.SelectionStart;
            string str = "";
            int i = 0;
            while (i < txtPrefix.Text.Length)
            {
                if (int.TryParse(txtPrefix.Text.Substring(i, 1), out int val))
                {
                    str = str + txtPrefix.Text.Substring(i, 1);
                }
                i++;
            }
            if (str.Length > 0 && str.Substring(0, 1) == "0")
            {
                str = str.Substring(1);
            }
            if (str.Length > 5)
            {
                str = str.Substring(0, 5);
            }
            if (str.Length < 1)
            {
                str = "";
            }
            else if (int.Parse(str) > 99)
            {
                str = "";
            }
            txtPrefix.Text = str;
            // Puts the caret back where it was, or at the end if the text got shorter.
            if (txtPrefix.Text.Length >= selstart)
            {
                txtPrefix.SelectionStart = selstart;
            }
            else
            {
                txtPrefix.SelectionStart = txtPrefix.Text.Length;
            }
        }

        /// <summary>
        /// Runs on chkAddPrefix.CheckedChanged. The Focused check limits it to user clicks, so
        /// setting Checked in code does not cascade. Turning the prefix on or off also clears
        /// section-as-prefix.
        /// </summary>
        private void ConfigInFileForm_VisibleChanged(object sender, EventArgs e)
        {
            if (chkAddPrefix.Focused)
            {
                txtPrefix.Enabled = chkAddPrefix.Checked;
                chkChangePrefix.Enabled = chkAddPrefix.Checked;
                numPrefixChange.Enabled = chkAddPrefix.Checked && chkChangePrefix.Checked;
                chkAddSections.Enabled = chkAddPrefix.Checked;
                chkSectionAsPrefix.Checked = false;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            mViewModel.Button_Cancle();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            mViewModel.Button_Export();
        }

        /// <summary>
        /// Runs on chkChangePrefix.CheckedChanged. The count box is only active while that box is
        /// checked.
        /// </summary>
        private void numPrefixChange_ValueChanged(object sender, EventArgs e)
        {
            if (chkChangePrefix.Focused)
            {
                numPrefixChange.Enabled = chkChangePrefix.Checked;
            }
        }

        private void chkAddSections_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cmbKobraTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on chkSectionAsPrefix.CheckedChanged. It clears add-prefix and disables the
        /// controls that depend on it, so the two prefix modes exclude each other.
        /// </summary>
        private void chkAbgabefilterKobra_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSectionAsPrefix.Focused)
            {
                chkAddPrefix.Checked = false;
                txtPrefix.Enabled = chkAddPrefix.Checked;
                chkChangePrefix.Enabled = chkAddPrefix.Checked;
                numPrefixChange.Enabled = chkAddPrefix.Checked && chkChangePrefix.Checked;
                chkAddSections.Enabled = chkAddPrefix.Checked;
            }
        }
    }
}
