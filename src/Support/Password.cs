/*
 * Shows a small fixed dialog that checks typed text against the password passed to the
 * constructor. OK or Enter stores whether the two match and closes the form, while Cancel or
 * Escape stores false and closes it. Callers read Success() after the form has closed. Closing it
 * any other way leaves the default false.
 */
using System;
using System.Windows.Forms;

namespace BeldaZa.Support
{
    /// <summary>
    /// Asks for the maintenance password.
    /// </summary>
    public class Password : System.Windows.Forms.Form
    {
        private string _sPassword;
        private bool _bSuccess = false;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public Password(string password)
        {
            InitializeComponent();
            _sPassword = password;
        }

        /// <summary>
        /// True only when the typed text equals the configured password.
        /// </summary>
        public bool Success()
        {
            return _bSuccess;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Exact, case-sensitive string comparison.
            _bSuccess = (txtPassword.Text == _sPassword);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _bSuccess = false;
            Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Maintenance password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(15, 35);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(250, 20);
            this.txtPassword.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(109, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(190, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // Password
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(280, 110);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Password";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Maintenance";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
