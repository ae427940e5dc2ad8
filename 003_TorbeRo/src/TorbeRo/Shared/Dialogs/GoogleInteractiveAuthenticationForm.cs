/*
 * Runs an interactive OAuth consent flow in an embedded browser and returns the resulting Google
 * token. GetAuthToken builds the authorization URL into Url and shows this form modally over
 * ConsoleForm. The browser's page-completed handler reads the page title, stores the authorization
 * code in m_token and closes the form. Control then returns to GetAuthToken, which exchanges the
 * code through TokenRevoker, or throws Status403Exception if no code arrived. Calls reaching the
 * wrong thread are rerun through Invoke.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Base.Exceptions;
using TorbeRo.GoogleClient;
using TorbeRo.GoogleClient.Data;
using System.ComponentModel;

namespace TorbeRo.Shared.Dialogs
{
    [global::System.Reflection.Obfuscation]
    public class GoogleInteractiveAuthenticationForm : Form
    {
        private IContainer components;
        private WebBrowser ctlBrowser;
        private string m_token;

        public string Url { get; set; }
        public Control ConsoleForm { get; set; }

        public string Token
        {
            get { return m_token; }
        }
        public GoogleInteractiveAuthenticationForm()
        {
            InitializeComponent();
        }

        [STAThread]
        public  GoogleAuthToken GetAuthToken(string clientId, string secretKey, string scope)
        {
            // When called off this form's thread, reruns itself synchronously there and returns
            // that call's result.
            if (InvokeRequired)
            {
                return (GoogleAuthToken)Invoke(new Func<GoogleAuthToken>(() => GetAuthToken(clientId, secretKey, scope)));
            }

            var url = String.Format("https://accounts.google.com/o/oauth2/auth?scope={0}&response_type=code&redirect_uri=urn:ietf:wg:oauth:2.0:oob&client_id={1}&accout_type=HOSTED", scope, clientId);
            Url = url;

            // Blocks until the modal form closes; if ConsoleForm is null it returns at once
            // without showing anything, so Token stays empty and the exception below follows.
            ShowDialogInThread();

            string token = Token;

            // Empty covers both a user who closed the window and an error page.
            if (string.IsNullOrEmpty(token))
            {
                throw new Status403Exception("Access denied");
            }
            var client = new TokenRevoker();
            // Exchanges the one-time authorization code for the token object.
            return client.GetAuthToken(clientId, secretKey, token, null);
        }

        public void ShowDialogInThread()
        {

            if (ConsoleForm == null)
            {
                return;
            }

            if (ConsoleForm.InvokeRequired)
            {
                ConsoleForm.Invoke(new MethodInvoker(ShowDialogInThread));
            }
            else
            {
                // Clears any code from an earlier run so a dismissed dialog cannot reuse it.
                m_token = null;
                ShowDialog(ConsoleForm);
                Navigate();
            }
        }

        public void Navigate()
        {
            ctlBrowser.Navigate(Url);
        }

        private void ExplorerForm_Load(object sender, EventArgs e)
        {
            // Load fires as ShowDialog displays the form, so this call opens the consent page.
            Navigate();
        }

        private void ctlBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {

        }

        private void ctlBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            string newToken = null;
            var pageTitle = ctlBrowser.DocumentTitle;
            Text = pageTitle;

            // Example: title "Success code=4/abc" splits into "Success " and "4/abc", so split[1]
            // is the code.
            var split = pageTitle.Split(new[] { "code=" }, StringSplitOptions.RemoveEmptyEntries);

            if (1 < split.Length)
            {
                newToken = split[1];
                // Closing the form ends the modal ShowDialog, so control returns to GetAuthToken
                // with the code stored (under Mono a hidden modal form leaves its owner disabled).
                Close();
            }

            if (!string.IsNullOrEmpty(newToken))
            {
                m_token = newToken;
            }
            else
            {
                // An error title closes the form without setting m_token, so GetAuthToken throws.
                split = pageTitle.Split(new[] { "error=" }, StringSplitOptions.RemoveEmptyEntries);

                if (1 < split.Length)
                {
                    Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ctlBrowser = new WebBrowser();
            this.SuspendLayout();			
            this.ctlBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlBrowser.Location = new System.Drawing.Point(0, 0);
            this.ctlBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.ctlBrowser.Name = "ctlBrowser";
            this.ctlBrowser.Size = new System.Drawing.Size(795, 562);
            this.ctlBrowser.TabIndex = 0;
            this.ctlBrowser.DocumentCompleted += ctlBrowser_DocumentCompleted;
            this.ctlBrowser.Navigated += ctlBrowser_Navigated;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(795, 562);
            this.Controls.Add(this.ctlBrowser);
            this.Name = "GoogleInteractiveAuthenticationForm";
            this.Text = "GoogleInteractiveAuthenticationForm";
            this.Load += ExplorerForm_Load;
            this.ResumeLayout(false);
        }
    }
}
