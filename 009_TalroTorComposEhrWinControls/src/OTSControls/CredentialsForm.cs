/*
 * Collects a user name, password, optional domain and an authentication type choice in a modal
 * dialog. Clicking OK builds a NetworkCredential from the text boxes into NewCredentials, which
 * stays null if the dialog is cancelled. The authentication type is exposed only as the combo box
 * text and is not part of that credential. A constructor flag hides the authentication type row,
 * and the top-down flow panel closes the gap it leaves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Net;

namespace OTSControls
{
    /// <summary>
    /// Dialog that asks for user name, password, domain and authentication type.
    /// </summary>
    internal class CredentialsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until OK has been clicked; each click replaces it with a new credential.
        /// </summary>
        public System.Net.NetworkCredential NewCredentials {
            get {return this._new_credentials;}
        }

        public string AuthenticationType
        {
            // The combo box uses DropDownList style, so the user can only pick one of its five
            // listed names.
            get { return authenticationTypeComboBox.Text; }
            set { authenticationTypeComboBox.Text = value; }
        }

        public string Domain
        {
            get { return domainTextBox.Text; }
            set { domainTextBox.Text = value; }
        }

        public string PassWord
        {
            get { return passwordTextBox.Text; }
            set { passwordTextBox.Text = value; }
        }

        public string User
        {
            get { return userTextBox.Text; }
            set { userTextBox.Text = value; }
        }

        private System.Net.NetworkCredential _new_credentials;

        public CredentialsForm ()
        {
            InitializeComponent();
        }

        public CredentialsForm (string prompt)
        {
            InitializeComponent();

            promptLbl.Text = prompt;
        }

        public CredentialsForm (string prompt, bool hideAuthenticationType)
        {
            InitializeComponent();

            // The group box and both of its children are hidden. Because the group sits in a
            // FlowLayoutPanel, its hidden slot takes no space.
            if(hideAuthenticationType)
            {
                authenticationTypeGroupBox.Visible = false;
                authenticationTypeComboBox.Visible = false;
                authenticationTypeLbl.Visible = false;
            }

            promptLbl.Text = prompt;
        }


        public void InitForm ()
        {
        }

        private void okBtn_Click(object sender, System.EventArgs e)
        {
            // An empty domain uses the two-argument NetworkCredential constructor, so the
            // credential carries no domain. Any non-empty domain text selects the three-argument
            // form instead.
            if(domainTextBox.Text != null && domainTextBox.Text.Length > 0)
            {
                this._new_credentials = new NetworkCredential(userTextBox.Text, 
                    passwordTextBox.Text, domainTextBox.Text);
            }
            else
            {
                this._new_credentials = new NetworkCredential(userTextBox.Text,
                    passwordTextBox.Text);
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected void Dispose( bool disposing )
        {
            if( disposing )
            {
                // components is never assigned in InitializeComponent, so this check keeps Dispose
                // from dereferencing null.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }


        #endregion Windows Form Designer generated code


		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox userTextBox;
        private System.Windows.Forms.Label userLbl;
        private System.Windows.Forms.ComboBox authenticationTypeComboBox;
        private System.Windows.Forms.Label authenticationTypeLbl;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Label passwordLbl;
        private System.Windows.Forms.TextBox domainTextBox;
        private System.Windows.Forms.Label domainLbl;
        private System.Windows.Forms.GroupBox userGroupBox;
        private System.Windows.Forms.GroupBox passwordGroupBox;
        private System.Windows.Forms.GroupBox authenticationTypeGroupBox;
        private System.Windows.Forms.GroupBox domainGroupBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label promptLbl;
        private void InitializeComponent()
        {
            this.userTextBox = new System.Windows.Forms.TextBox();
            this.userLbl = new System.Windows.Forms.Label();
            this.authenticationTypeComboBox = new System.Windows.Forms.ComboBox();
            this.authenticationTypeLbl = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.passwordLbl = new System.Windows.Forms.Label();
            this.domainTextBox = new System.Windows.Forms.TextBox();
            this.domainLbl = new System.Windows.Forms.Label();
            this.userGroupBox = new System.Windows.Forms.GroupBox();
            this.passwordGroupBox = new System.Windows.Forms.GroupBox();
            this.authenticationTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.domainGroupBox = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.promptLbl = new System.Windows.Forms.Label();
            this.userGroupBox.SuspendLayout();
            this.passwordGroupBox.SuspendLayout();
            this.authenticationTypeGroupBox.SuspendLayout();
            this.domainGroupBox.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // userTextBox
            // 
            this.userTextBox.AllowDrop = true;
            this.userTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.userTextBox.Location = new System.Drawing.Point(125, 13);
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.Size = new System.Drawing.Size(206, 20);
            this.userTextBox.TabIndex = 64;
            // 
            // userLbl
            // 
            this.userLbl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.userLbl.AutoSize = true;
            this.userLbl.Location = new System.Drawing.Point(6, 16);
            this.userLbl.Name = "userLbl";
            this.userLbl.Size = new System.Drawing.Size(60, 13);
            this.userLbl.TabIndex = 66;
            this.userLbl.Text = "User Name";
            // 
            // authenticationTypeComboBox
            // 
            this.authenticationTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.authenticationTypeComboBox.FormattingEnabled = true;
            this.authenticationTypeComboBox.Items.AddRange(new object[] {
            "Basic",
            "Digest",
            "Kerberos",
            "Negotiate",
            "NTLM"});
            this.authenticationTypeComboBox.Location = new System.Drawing.Point(125, 14);
            this.authenticationTypeComboBox.Name = "authenticationTypeComboBox";
            this.authenticationTypeComboBox.Size = new System.Drawing.Size(121, 21);
            this.authenticationTypeComboBox.TabIndex = 69;
            // 
            // authenticationTypeLbl
            // 
            this.authenticationTypeLbl.AutoSize = true;
            this.authenticationTypeLbl.Location = new System.Drawing.Point(6, 17);
            this.authenticationTypeLbl.Name = "authenticationTypeLbl";
            this.authenticationTypeLbl.Size = new System.Drawing.Size(102, 13);
            this.authenticationTypeLbl.TabIndex = 70;
            this.authenticationTypeLbl.Text = "Authentication Type";
            // 
            // okBtn
            // 
            this.okBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(193, 296);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(60, 23);
            this.okBtn.TabIndex = 72;
            this.okBtn.Text = "OK";
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cancelBtn.CausesValidation = false;
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(109, 296);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(61, 23);
            this.cancelBtn.TabIndex = 73;
            this.cancelBtn.Text = "Cancel";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.AllowDrop = true;
            this.passwordTextBox.Location = new System.Drawing.Point(125, 19);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new System.Drawing.Size(204, 20);
            this.passwordTextBox.TabIndex = 74;
            // 
            // passwordLbl
            // 
            this.passwordLbl.AutoSize = true;
            this.passwordLbl.Location = new System.Drawing.Point(6, 22);
            this.passwordLbl.Name = "passwordLbl";
            this.passwordLbl.Size = new System.Drawing.Size(53, 13);
            this.passwordLbl.TabIndex = 75;
            this.passwordLbl.Text = "Password";
            // 
            // domainTextBox
            // 
            this.domainTextBox.AllowDrop = true;
            this.domainTextBox.Location = new System.Drawing.Point(125, 14);
            this.domainTextBox.Name = "domainTextBox";
            this.domainTextBox.Size = new System.Drawing.Size(204, 20);
            this.domainTextBox.TabIndex = 76;
            // 
            // domainLbl
            // 
            this.domainLbl.AutoSize = true;
            this.domainLbl.Location = new System.Drawing.Point(6, 17);
            this.domainLbl.Name = "domainLbl";
            this.domainLbl.Size = new System.Drawing.Size(43, 13);
            this.domainLbl.TabIndex = 77;
            this.domainLbl.Text = "Domain";
            // 
            // userGroupBox
            // 
            this.userGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.userGroupBox.Controls.Add(this.userTextBox);
            this.userGroupBox.Controls.Add(this.userLbl);
            this.userGroupBox.Location = new System.Drawing.Point(3, 3);
            this.userGroupBox.Name = "userGroupBox";
            this.userGroupBox.Size = new System.Drawing.Size(335, 45);
            this.userGroupBox.TabIndex = 78;
            this.userGroupBox.TabStop = false;
            // 
            // passwordGroupBox
            // 
            this.passwordGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.passwordGroupBox.Controls.Add(this.passwordTextBox);
            this.passwordGroupBox.Controls.Add(this.passwordLbl);
            this.passwordGroupBox.Location = new System.Drawing.Point(3, 54);
            this.passwordGroupBox.Name = "passwordGroupBox";
            this.passwordGroupBox.Size = new System.Drawing.Size(335, 45);
            this.passwordGroupBox.TabIndex = 79;
            this.passwordGroupBox.TabStop = false;
            // 
            // authenticationTypeGroupBox
            // 
            this.authenticationTypeGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.authenticationTypeGroupBox.Controls.Add(this.authenticationTypeLbl);
            this.authenticationTypeGroupBox.Controls.Add(this.authenticationTypeComboBox);
            this.authenticationTypeGroupBox.Location = new System.Drawing.Point(3, 156);
            this.authenticationTypeGroupBox.Name = "authenticationTypeGroupBox";
            this.authenticationTypeGroupBox.Size = new System.Drawing.Size(335, 45);
            this.authenticationTypeGroupBox.TabIndex = 80;
            this.authenticationTypeGroupBox.TabStop = false;
            // 
            // domainGroupBox
            // 
            this.domainGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.domainGroupBox.Controls.Add(this.domainTextBox);
            this.domainGroupBox.Controls.Add(this.domainLbl);
            this.domainGroupBox.Location = new System.Drawing.Point(3, 105);
            this.domainGroupBox.Name = "domainGroupBox";
            this.domainGroupBox.Size = new System.Drawing.Size(335, 45);
            this.domainGroupBox.TabIndex = 81;
            this.domainGroupBox.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.userGroupBox);
            this.flowLayoutPanel1.Controls.Add(this.passwordGroupBox);
            this.flowLayoutPanel1.Controls.Add(this.domainGroupBox);
            this.flowLayoutPanel1.Controls.Add(this.authenticationTypeGroupBox);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(29, 61);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(353, 210);
            this.flowLayoutPanel1.TabIndex = 82;
            // 
            // promptLbl
            // 
            this.promptLbl.AutoSize = true;
            this.promptLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.promptLbl.Location = new System.Drawing.Point(29, 23);
            this.promptLbl.Name = "promptLbl";
            this.promptLbl.Size = new System.Drawing.Size(57, 16);
            this.promptLbl.TabIndex = 83;
            this.promptLbl.Text = "Prompt";
            // 
            // CredentialsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 331);
            this.Controls.Add(this.promptLbl);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.cancelBtn);
            this.Name = "CredentialsForm";
            this.Text = "Authetication Details";
            this.userGroupBox.ResumeLayout(false);
            this.userGroupBox.PerformLayout();
            this.passwordGroupBox.ResumeLayout(false);
            this.passwordGroupBox.PerformLayout();
            this.authenticationTypeGroupBox.ResumeLayout(false);
            this.authenticationTypeGroupBox.PerformLayout();
            this.domainGroupBox.ResumeLayout(false);
            this.domainGroupBox.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
