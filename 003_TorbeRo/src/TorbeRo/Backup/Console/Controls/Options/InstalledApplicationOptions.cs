/*
 * Shows the sign-in state of an OAuth account held by an AuthenticationProvider and lets one
 * button sign in or out. SetAccount alone derives m_loggedIn and the captions from the provider's
 * refresh token and e-mail. SignIn and SignOut change the provider and then call it again, and
 * listeners added with AddChanged hear of each refresh.
 */
namespace TorbeRo.Backup.Console.Controls.Options
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Backup.Engine.Cloud.Connection;
	using Dialogs;
	using Properties;

	public class InstalledApplicationOptions : UserControl
	{
		private AuthenticationProvider m_account;
		private IWizardPage m_parentOptions;
		private bool m_loggedIn;
		private EventHandler m_changedHandler;
		private IContainer components;

		public InstalledApplicationOptions(AuthenticationProvider account, IWizardPage parentOptions)
		{
			InitializeComponent();
			// SetAccount raises the change notification here, but no handler can be registered
			// yet, so nobody hears it. m_parentOptions is assigned after this call, and SetAccount
			// does not use it.
			SetAccount(account);
			m_parentOptions = parentOptions;
		}

		/// <summary>
		/// Adds a change event handler
		/// </summary>
		public void AddChanged(EventHandler handler)
		{
			m_changedHandler += handler;
		}

		/// <summary>
		/// Removes a change event handler
		/// </summary>
		public void RemoveChanged(EventHandler handler)
		{
			m_changedHandler -= handler;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public bool IsSignedIn
		{
			get { return m_loggedIn; }
		}

		/// <summary>
		/// Calls changed event handler
		/// </summary>
		protected void RaiseChanged()
		{
			if (m_changedHandler != null)
				m_changedHandler(this, EventArgs.Empty);
		}

		public AuthenticationProvider GetAccount()
		{
			return m_account;
		}

		public void SetAccount(AuthenticationProvider account)
		{
			m_account = account;
			// Signed in means a refresh token exists. The e-mail is shown only if both the token
			// and the e-mail are present. With a token but no e-mail, the caption reads sign-in,
			// yet a click still signs out, because btnLogin_Click branches on m_loggedIn.
			m_loggedIn = !string.IsNullOrEmpty(m_account.GetRefreshToken());

			if (string.IsNullOrEmpty(m_account.GetUserEmail()) || !m_loggedIn)
			{
				txtOAuthLogin.Text = Resources.strEmailNone;
				btnLogin.Text = Resources.strSignIn;
			}
			else
			{
				txtOAuthLogin.Text = account.GetUserEmail();
				btnLogin.Text = Resources.strSignOut;
			}

			RaiseChanged();
		}

		private void SignOut()
		{
			// Does nothing without a token. Otherwise it revokes the token, clears the token and
			// e-mail, then recomputes the display and asks the parent page to validate.
			if (!string.IsNullOrEmpty(m_account.GetRefreshToken()))
			{
				var apiManager = new TokenRevoker();

				apiManager.RevokeToken(m_account.GetRefreshToken(), null);
				m_account.SetRefreshToken(null);
				m_account.SetUserEmail(null);

				SetAccount(GetAccount());
				m_parentOptions.Validate();
				RaiseChanged();
			}
		}

		private void SignIn()
		{
			m_account.BeginAuthentication();
			m_account.CancelAuthentication();

			SetAccount(GetAccount());
			RaiseChanged();
		}

		private void btnLogin_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_loggedIn)
				{
					SignOut();
				}
				else
				{
					SignIn();
				}
			}
			catch (Exception ex)
			{
				// Failures from either path are logged and shown in a box titled with the hosting
				// form's caption.
				ErrorLogger.Write(Resources.strErrOAuthConnectionFailed, ex);
				MessageBox.Show(ex.Message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			var resources = new ComponentResourceManager(typeof (InstalledApplicationOptions));
			lblOAuthLogin = new Label();
			txtOAuthLogin = new TextBox();
			btnLogin = new Button();
			SuspendLayout();
			// 
			// lblOAuthLogin
			// 
			resources.ApplyResources(lblOAuthLogin, "lblOAuthLogin");
			lblOAuthLogin.Name = "lblOAuthLogin";
			// 
			// txtOAuthLogin
			// 
			resources.ApplyResources(txtOAuthLogin, "txtOAuthLogin");
			txtOAuthLogin.BackColor = SystemColors.Window;
			txtOAuthLogin.BorderStyle = BorderStyle.None;
			txtOAuthLogin.Name = "txtOAuthLogin";
			txtOAuthLogin.ReadOnly = true;
			// 
			// btnLogin
			// 
			resources.ApplyResources(btnLogin, "btnLogin");
			btnLogin.Name = "btnLogin";
			btnLogin.UseVisualStyleBackColor = true;
			btnLogin.Click += btnLogin_Click;
			// 
			// InstalledApplicationOptions
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(btnLogin);
			Controls.Add(txtOAuthLogin);
			Controls.Add(lblOAuthLogin);
			Name = "InstalledApplicationOptions";
			ResumeLayout(false);
			PerformLayout();
		}

		private Label lblOAuthLogin;
		private TextBox txtOAuthLogin;
		private Button btnLogin;
	}
}
