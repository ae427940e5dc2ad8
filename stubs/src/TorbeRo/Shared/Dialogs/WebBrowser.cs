// Stand-in for the web browser that shows Google's consent page in the interactive sign-in window (the system
// browser control renders nothing under Mono). Navigate reads client_id and scope from the consent address and
// asks for the account's e-mail; Allow has the sign-in stand-in (GoogleSignIn) give a code and puts it in the
// page title as Google's page does ("Success code=..."), Deny puts "error=access_denied" there.
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.GoogleClient;

namespace TorbeRo.Shared.Dialogs
{
    public class WebBrowser : UserControl
    {
        private readonly Label lblRequest = new Label();
        private readonly TextBox txtEmail = new TextBox();
        private readonly Button btnAllow = new Button();
        private readonly Button btnDeny = new Button();
        private string m_clientId;
        private string m_scope;
        private Uri m_url;

        public WebBrowser()
        {
            lblRequest.SetBounds(12, 12, 500, 40);
            txtEmail.SetBounds(12, 60, 300, 20);
            txtEmail.Name = "txtEmail";
            btnAllow.SetBounds(12, 90, 90, 25);
            btnAllow.Name = "btnAllow";
            btnAllow.Text = "Allow";
            btnAllow.Click += (sender, e) => Complete("Success code=" + GoogleSignIn.IssueCode(m_clientId, m_scope, txtEmail.Text.Trim()));
            btnDeny.SetBounds(110, 90, 90, 25);
            btnDeny.Name = "btnDeny";
            btnDeny.Text = "Deny";
            btnDeny.Click += (sender, e) => Complete("Denied error=access_denied");
            Controls.AddRange(new Control[] { lblRequest, txtEmail, btnAllow, btnDeny });
        }

        public event WebBrowserNavigatedEventHandler Navigated;

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        public string DocumentTitle { get; private set; }

        public void Navigate(string url)
        {
            m_url = new Uri(url);
            m_clientId = Parameter("client_id");
            m_scope = Parameter("scope");
            DocumentTitle = string.Empty;
            lblRequest.Text = "Sign in to let " + m_clientId + " use " + m_scope + ". E-mail:";
            if (Navigated != null)
            {
                Navigated(this, new WebBrowserNavigatedEventArgs(m_url));
            }
        }

        private string Parameter(string name)
        {
            foreach (string pair in m_url.Query.TrimStart('?').Split('&'))
            {
                if (pair.StartsWith(name + "=", StringComparison.Ordinal))
                {
                    return Uri.UnescapeDataString(pair.Substring(name.Length + 1));
                }
            }
            return null;
        }

        private void Complete(string title)
        {
            DocumentTitle = title;
            if (DocumentCompleted != null)
            {
                DocumentCompleted(this, new WebBrowserDocumentCompletedEventArgs(m_url));
            }
        }
    }
}
