/*
 * Shows a dialog that asks for an email and a registration key. When both are filled in and
 * WebsiteHelper accepts the pair, it saves them to the user settings and closes with OK.
 */
using System;
using System.Windows.Forms;
using telbeRex.Properties;

namespace telbeRex
{
    public partial class telbeRexRegisterForm : Form
    {
        public telbeRexRegisterForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Saves the email and key only when the key is valid for the email.
        /// </summary>
        private void registerButton_Click(object sender, EventArgs e)
        {
            // An empty field is caught here, before any key check is made.
            if (emailTextBox.Text == "" || keyTextBox.Text == "")
            {
                MessageBox.Show("Please enter both the email and the registration key.", "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!new WebsiteHelper().IsRegistrationKeyValid(emailTextBox.Text, keyTextBox.Text))
            {
                MessageBox.Show("The registration key is not valid.", "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Settings.Default.email = emailTextBox.Text;
            Settings.Default.key = keyTextBox.Text;
            Settings.Default.Save();
            // Setting DialogResult closes a dialog opened with ShowDialog and hands OK to the
            // caller. Both error paths return before this line, so the dialog stays open for
            // another try.
            this.DialogResult = DialogResult.OK;
        }
    }
}
