using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console;
using TorbeRo.Backup.Console.Controls.TabControl;
using TorbeRo.Backup.Console.Controls.Options;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Dialogs.Import;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Shared.Dialogs;
using TorbeRo.Stubs;
using Xunit;

namespace TorbeRo.Tests.Console
{
    /// <summary>
    /// Tests in one collection run one after the other, as they share the static settings folder.
    /// </summary>
    [Collection("settings folder")]
    public class AccountDialogTests
    {
        private static string NewSettingsFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "acc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            EngineSettings.DefaultSettingsFolder = folder;
            StandInSettings.UseSettingsFolder(folder);
            return folder;
        }

        private static void Type(Control root, string name, string text)
        {
            root.Controls.Find(name, true).First().Text = text;
        }

        /// <summary>
        /// Runs the steps one after the other on a timer, each until it returns true; a step clicks through Click, so
        /// that a window the click opens does not hold the timer. After a minute every modal window is cancelled, so that a
        /// test whose dialog stays where it should not ends.
        /// </summary>
        internal static Timer Steps(params Func<bool>[] steps)
        {
            // A tick every 100 ms; 600 ticks is the minute after which modal windows are
            // cancelled.
            int next = 0, ticks = 0;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // Past the limit every tick cancels; a step is tried again on each tick until it
                // returns true, and once all have returned true the ticks do nothing.
                if (++ticks > 600)
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) form.DialogResult = DialogResult.Cancel;
                else if (next < steps.Length && steps[next]())
                    next++;
            };
            timer.Start();
            return timer;
        }

        /// <summary>Fills the S3 page with a name, keys and bucket, then presses OK.</summary>
        private static bool SaveS3Account(AccountDialog dialog, string name)
        {
            Type(dialog, "txtDisplayName", name);
            Type(dialog, "txtAccessKey", "AKIA1");
            Type(dialog, "txtSecretKey", "secret");
            Type(dialog, "cboBucket", "backups");
            // SaveS3Account, like Click, always returns true, so a step can end with it.
            return Click(dialog, "btnOK");
        }

        internal static bool Click(Control root, string name)
        {
            var button = (Button)root.Controls.Find(name, true).First();
            button.BeginInvoke((Action)button.PerformClick);
            return true;
        }

        internal static T Open<T>() where T : Form
        {
            // Only a shown form counts, so a closed dialog still in the list is not taken.
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        }

        /// <summary>
        /// Closes the message box that is up, if one is.
        /// </summary>
        internal static bool CloseMessage()
        {
            // A message box's window type is declared inside MessageBox.
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().DeclaringType == typeof(MessageBox));
            if (box != null) box.Close();
            return box != null;
        }

        private static void OpenStorageAccounts(ConsoleForm form)
        {
            ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "&Storage accounts...").PerformClick();
        }

        private static bool Choose(AccountDialog dialog, string provider)
        {
            ((ListView)dialog.Controls.Find("lvProviders", true).First()).Items.Cast<ListViewItem>().Single(i => i.Text == provider).Selected = true;
            return true;
        }

        private static AccountDialog NewS3CompatibleAccount(string name, string key)
        {
            // Filled with every field the S3-compatible page needs, so SaveAccount succeeds unless
            // a test changes a field.
            var dialog = new AccountDialog(CloudType.S3Compatible_Cloud);
            Type(dialog, "txtDisplayName", name);
            Type(dialog, "txtAccessKey", key);
            Type(dialog, "txtSecretKey", "secret");
            Type(dialog, "txtServicePoint", "http://localhost:9000");
            Type(dialog, "cboBucket", "backups");
            return dialog;
        }

        [UiFact]
        public void AnAccountMadeOnItsPageIsSavedAndReopenedWithItsValuesAndChanged()
        {
            string folder = NewSettingsFolder();
            using (var dialog = NewS3CompatibleAccount("Lab", "AKIA1"))
            {
                Assert.IsType<S3CompatibleOptions>(dialog.Page);
                Assert.True(dialog.SaveAccount());
            }

            // Read back from the folder the dialog saved to.
            EngineSettings.DefaultSettingsFolder = folder;
            var saved = (S3CompatibleConnection)EngineSettings.Instance.Accounts.Single();
            Assert.Equal(new[] { "Lab", "AKIA1", "http://localhost:9000", "backups" }, new[] { saved.DisplayName, saved.Key, saved.ServicePoint, saved.Bucket });

            // The account's node on the Storage tab opens it on its page.
            using (var form = new ConsoleForm())
            {
                form.Show();
                form.MainControl.SelectTab(MainControlTab.Storage);
                TreeView tree = form.MainControl.versionControlPage.tree;
                string shown = null;
                using (Steps(() =>
                {
                    AccountDialog dialog = Open<AccountDialog>();
                    // Waits until the dialog is on its page and has loaded the saved bucket, not
                    // only until it exists.
                    if (dialog == null || !(dialog.Page is S3CompatibleOptions) || dialog.Controls.Find("cboBucket", true).First().Text != "backups") return false;
                    shown = dialog.Controls.Find("txtDisplayName", true).First().Text;
                    Type(dialog, "txtDisplayName", "Lab 2");
                    Type(dialog, "txtAccessKey", "AKIA2");
                    return Click(dialog, "btnOK");
                }))
                {
                    // The first item of the node's menu opens the account; the steps run while it
                    // is up.
                    tree.Nodes[0].ContextMenuStrip.Items[0].PerformClick();
                }
                Assert.Equal("Lab", shown);
                Assert.Equal("Lab 2", tree.Nodes.Cast<TreeNode>().Single().Text);
            }
            EngineSettings.DefaultSettingsFolder = folder;
            var changed = (S3CompatibleConnection)EngineSettings.Instance.Accounts.Single();
            // Same ID: the account was changed, not added.
            Assert.Equal(saved.ID, changed.ID);
            Assert.Equal(new[] { "Lab 2", "AKIA2", "backups" }, new[] { changed.DisplayName, changed.Key, changed.Bucket });
        }

        [UiFact]
        public void ARefusedOKKeepsTheAccountDialogOfTheMenuOpenAndAGoodOneSavesTheAccountAndClosesIt()
        {
            string folder = NewSettingsFolder();
            using (var form = new ConsoleForm())
            {
                form.Show();
                AccountDialog dialog = null;
                using (Steps(
                    () => (dialog = Open<AccountDialog>()) != null && Click(dialog, "btnOK"),
                    CloseMessage,
                    () => dialog.Visible && SaveS3Account(dialog, "Kept")))
                {
                    OpenStorageAccounts(form);
                }
            }
            EngineSettings.DefaultSettingsFolder = folder;
            Assert.Equal("AKIA1", ((S3Connection)EngineSettings.Instance.GetAccountByDisplayName("Kept")).Key);
        }

        [UiFact]
        public void ADuplicateDisplayNameOrAMissingFieldIsRefusedWithItsMessage()
        {
            NewSettingsFolder();
            using (var dialog = NewS3CompatibleAccount("Lab", "AKIA1"))
            {
                Assert.True(dialog.SaveAccount());
            }
            // "lab" clashes with "Lab": display names are compared without regard to case.
            using (var dialog = NewS3CompatibleAccount("lab", "AKIA3"))
            {
                Assert.False(dialog.Page.IsValid);
                string duplicate = dialog.Page.ErrorMessage;
                Assert.False(string.IsNullOrEmpty(duplicate));
                Type(dialog, "txtDisplayName", "Other");
                Type(dialog, "txtServicePoint", "");
                Assert.False(dialog.Page.IsValid);
                Assert.False(string.IsNullOrEmpty(dialog.Page.ErrorMessage));
                // A missing service point gives its own message, not the duplicate one.
                Assert.NotEqual(duplicate, dialog.Page.ErrorMessage);
                Type(dialog, "txtServicePoint", "http://localhost:9000");
                Assert.True(dialog.Page.IsValid);
            }
        }

        [UiFact]
        public void AGoogleDriveAccountSignsInThroughTheSignInWindowAndTheAccountDialogThenSavesIt()
        {
            string folder = NewSettingsFolder();
            using (var form = new ConsoleForm())
            {
                form.Show();
                AccountDialog dialog = null;
                using (Steps(
                    () => (dialog = Open<AccountDialog>()) != null && Choose(dialog, "Google Drive"),
                    () =>
                    {
                        Type(dialog, "txtDisplayName", "Drive");
                        // The sign-in window opens over the account dialog.
                        return Click(dialog, "btnLogin");
                    },
                    () =>
                    {
                        // The sign-in window the main window registers, over the account dialog.
                        var window = Open<GoogleInteractiveAuthenticationForm>();
                        if (window == null) return false;
                        Type(window, "txtEmail", "user@localhost");
                        ((Button)window.Controls.Find("btnAllow", true).First()).PerformClick();
                        return true;
                    },
                    () => Open<GoogleInteractiveAuthenticationForm>() == null && Click(dialog, "btnOK")))
                {
                    OpenStorageAccounts(form);
                }
            }
            EngineSettings.DefaultSettingsFolder = folder;
            var saved = (GoogleDriveConnection)EngineSettings.Instance.GetAccountByDisplayName("Drive");
            Assert.Equal("user@localhost", saved.UserEMail);
            // Signing in has to leave a refresh token in the account.
            Assert.False(string.IsNullOrEmpty(saved.RefreshToken));
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control root)
        {
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [UiFact]
        public void EachListedProvidersPageMakesSavesReopensAndChangesItsAccount()
        {
            string folder = NewSettingsFolder();
            int listed = 0;
            // Google Drive is left out: it is saved through its sign-in window, tested apart.
            foreach (CloudProviderRegistry.ProviderDescriptor descriptor in CloudProviderRegistry.GetDescriptorMap().Values.Where(d => d.CloudType != CloudType.Google_Drive))
            {
                string name = "A" + descriptor.CloudType;
                var typed = new System.Collections.Generic.Dictionary<string, string>();
                using (var dialog = new AccountDialog(descriptor.CloudType))
                {
                    Assert.IsType(descriptor.OptionsType, dialog.Page);
                    // Only enabled fields left empty are filled; fields the page fills itself keep
                    // their text.
                    foreach (Control field in All(dialog.Page).Where(c => (c is TextBox || c is ComboBox) && c.Enabled && c.Text == ""))
                    {
                        // Path fields get a folder that exists; the others get "v" and the count
                        // of fields already typed, e.g. v2 with two recorded, so each value is
                        // distinct.
                        field.Text = typed[field.Name] = field.Name == "txtDisplayName" ? name : field.Name.EndsWith("Path") ? folder : "v" + typed.Count;
                    }
                    Assert.True(dialog.SaveAccount(), descriptor.OptionsType.Name + ": " + dialog.Page.ErrorMessage);
                }
                EngineSettings.DefaultSettingsFolder = folder;
                BaseConnection saved = EngineSettings.Instance.GetAccountByDisplayName(name);
                Assert.IsType(descriptor.ConnectionType, saved);
                using (var dialog = new AccountDialog(saved))
                {
                    // The reopened dialog must show every value typed.
                    Assert.Equal(typed, typed.ToDictionary(f => f.Key, f => dialog.Controls.Find(f.Key, true).First().Text));
                    Type(dialog, "txtDisplayName", name + "2");
                    Assert.True(dialog.SaveAccount(), descriptor.OptionsType.Name);
                }
                EngineSettings.DefaultSettingsFolder = folder;
                Assert.Equal(saved.ID, EngineSettings.Instance.GetAccountByDisplayName(name + "2").ID);
                using (var storage = new TorbeRo.Backup.Console.Wizard.Common.SelectStorage())
                {
                    // A provider SelectStorage does not show is skipped before it is counted.
                    if (storage.Controls.Find(descriptor.CloudType.ToString(), true).Length == 0) continue;
                    listed++;
                    storage.Connection = saved;
                    Assert.Equal(saved.ID, storage.Connection.ID);
                }
            }
            // More than 30 providers must reach SelectStorage.
            Assert.True(listed > 30, listed.ToString());
        }

        [UiFact]
        public void AGoogleDriveServiceAccountIsSavedWithItsKeyFile()
        {
            string folder = NewSettingsFolder();
            string keyFile = Path.Combine(folder, "key.p12");
            File.WriteAllBytes(keyFile, new byte[] { 1, 2, 3 });
            using (var dialog = new AccountDialog(CloudType.Google_Drive))
            {
                dialog.Show();
                Type(dialog, "txtDisplayName", "Service");
                ((ComboBox)dialog.Controls.Find("cboAuthType", true).First()).SelectedIndex = 1;
                Type(dialog, "txtServiceAccountEMail", "svc@localhost");
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    // The open-file window is any shown form other than the dialog.
                    var window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dialog && f.Visible);
                    if (window == null) return;
                    timer.Stop();
                    All(window).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = keyFile;
                    All(window).OfType<Button>().First(b => b.Text == "Open").PerformClick();
                };
                timer.Start();
                ((Button)dialog.Controls.Find("btnImport", true).First()).PerformClick();
                Assert.True(dialog.SaveAccount(), dialog.Page.ErrorMessage);
            }
            EngineSettings.DefaultSettingsFolder = folder;
            var saved = (GoogleDriveConnection)EngineSettings.Instance.GetAccountByDisplayName("Service");
            Assert.Equal("svc@localhost", saved.ServiceAccountEMail);
            // The key is the key file's bytes as they are.
            Assert.Equal(new byte[] { 1, 2, 3 }, saved.Key);
        }

        [UiFact]
        public void TheGooglePagesImportReadsTheOtherEditionsSettingsFileIntoTheAccount()
        {
            string folder = NewSettingsFolder();
            string previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // On Unix LocalApplicationData follows XDG_DATA_HOME, so the edition files land in the
            // test folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            try
            {
                // The free edition's file holds no Google account; the PRO edition's does.
                foreach (string edition in new[] { AppStrings.G_PATH_ONLINE_FREE, AppStrings.G_PATH_Online_PRO })
                {
                    // The edition paths use backslashes; they are turned into this platform's
                    // separator.
                    string file = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + edition.Replace('\\', Path.DirectorySeparatorChar);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllText(file, edition == AppStrings.G_PATH_ONLINE_FREE
                        ? "<Settings><Cloud name=\"FTP Accounts Settings\"><Server>ftp.localhost</Server></Cloud></Settings>"
                        : "<Settings><Cloud name=\"Google Accounts Settings\"><SecretKey>s3cret</SecretKey><UseSSL>true</UseSSL><ProjectID>p1</ProjectID><AccessKey>GOOG1</AccessKey></Cloud></Settings>");
                }
                using (var form = new ConsoleForm())
                {
                    form.Show();
                    AccountDialog dialog = null;
                    ImportGoogleSettings import = null;
                    string shown = null;
                    using (Steps(
                        () => (dialog = Open<AccountDialog>()) != null && Choose(dialog, "Google Cloud Storage"),
                        () =>
                        {
                            var link = (LinkLabel)dialog.Controls.Find("lnkImport", true).First();
                            // LinkLabel has no public way to raise a click, so its protected
                            // handler is called; BeginInvoke keeps the import dialog it opens from
                            // holding the step.
                            var click = typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                            link.BeginInvoke((Action)(() => click.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) })));
                            return true;
                        },
                        () => (import = Open<ImportGoogleSettings>()) != null && Click(import, "btnOK"),
                        () =>
                        {
                            // Refused: the free edition has no Google account. The dialog stays for the other edition.
                            if (!import.Visible) return false;
                            ((RadioButton)import.Controls.Find("rbFromPRO", true).First()).Checked = true;
                            return Click(import, "btnOK");
                        },
                        () =>
                        {
                            if (import.Visible) return false;
                            shown = dialog.Controls.Find("txtAccessKey", true).First().Text;
                            Type(dialog, "txtDisplayName", "Imported");
                            Type(dialog, "cboBucket", "backups");
                            return Click(dialog, "btnOK");
                        }))
                    {
                        OpenStorageAccounts(form);
                    }
                    // The access key came from the PRO edition's file.
                    Assert.Equal("GOOG1", shown);
                }
                EngineSettings.DefaultSettingsFolder = folder;
                var saved = (GoogleConnection)EngineSettings.Instance.GetAccountByDisplayName("Imported");
                Assert.Equal(new[] { "GOOG1", "s3cret", "p1", "backups" }, new[] { saved.AccessKey, saved.SecretKey, saved.ProjectID, saved.Bucket });
            }
            finally
            {
                // Restored so later tests see the original data folder.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
            }
        }

        [UiFact]
        public void AnImportedGoogleServiceAccountIsSavedOnTheCloudStoragePageAndReopensWithItsValues()
        {
            string folder = NewSettingsFolder();
            string previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            try
            {
                string file = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + AppStrings.G_PATH_ONLINE_FREE.Replace('\\', Path.DirectorySeparatorChar);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "<Settings><Cloud name=\"Google Accounts Settings\"><AuthType>ServiceAccountThroughP12Key</AuthType>"
                    + "<AccessKey>svc@localhost</AccessKey><PrivateKeyEncrypted>S0VZ</PrivateKeyEncrypted><ProjectID>p1</ProjectID></Cloud></Settings>");
                using (var dialog = new AccountDialog(CloudType.Google))
                {
                    dialog.Show();
                    var link = (LinkLabel)dialog.Controls.Find("lnkImport", true).First();
                    using (Steps(() => Open<ImportGoogleSettings>() != null && Click(Open<ImportGoogleSettings>(), "btnOK")))
                    {
                        // Called straight away: it returns once the step has pressed OK on the
                        // import dialog.
                        typeof(LinkLabel).GetMethod("OnLinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    }
                    Type(dialog, "txtDisplayName", "Service");
                    Type(dialog, "cboBucket", "backups");
                    Assert.True(dialog.SaveAccount(), dialog.Page.ErrorMessage);
                }
                EngineSettings.DefaultSettingsFolder = folder;
                var saved = (GoogleConnection)EngineSettings.Instance.GetAccountByDisplayName("Service");
                Assert.Equal(new[] { "svc@localhost", "S0VZ", "p1" }, new[] { saved.ServiceAccountEMail, saved.PrivateKeyEncrypted, saved.ProjectID });
                using (var dialog = new AccountDialog(saved))
                {
                    dialog.Show();
                    Assert.Equal(new[] { "svc@localhost", "p1" }, new[] { "txtServiceAccountEMail", "txtProjectID" }.Select(n => dialog.Controls.Find(n, true).First().Text));
                    // For a service account the private key shows only as being set, and the
                    // access key field is hidden.
                    Assert.True(dialog.Controls.Find("lblPrivateKeySpecified", true).First().Visible);
                    Assert.False(dialog.Controls.Find("txtAccessKey", true).First().Visible);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
            }
        }

        [UiFact]
        public void AnAccountAddedWhileTheStorageTabWasShownAppearsThereAndAnotherAfterRefresh()
        {
            NewSettingsFolder();
            using (var form = new ConsoleForm())
            {
                form.Show();
                form.MainControl.SelectTab(MainControlTab.Storage);
                TreeView tree = form.MainControl.versionControlPage.tree;
                using (Steps(() => Open<AccountDialog>() != null && SaveS3Account(Open<AccountDialog>(), "Added")))
                {
                    OpenStorageAccounts(form);
                }
                Assert.Equal(new[] { "Added" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // An account no event tells of shows after View > Refresh.
                EngineSettings.Instance.UpdateAccounts(new S3Connection { DisplayName = "Other", Bucket = "b" }, false);
                ((ToolStripMenuItem)form.MainMenuStrip.Items[1]).DropDownItems[0].PerformClick();
                Assert.Equal(new[] { "Added", "Other" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [UiFact]
        public void TheDialogForAnAccountOrAKindListsTheProvidersWithItsOwnSelected()
        {
            NewSettingsFolder();
            Func<AccountDialog, ListView> providers = d => (ListView)d.Controls.Find("lvProviders", true).First();
            Func<AccountDialog, CloudProviderRegistry.ProviderDescriptor> selected = d => (CloudProviderRegistry.ProviderDescriptor)providers(d).SelectedItems.Cast<ListViewItem>().Single().Tag;
            int listed;
            // The count of providers the dialog lists when given no account or kind.
            using (var dialog = new AccountDialog()) listed = providers(dialog).Items.Count;
            using (var dialog = NewS3CompatibleAccount("Lab", "AKIA1")) Assert.True(dialog.SaveAccount());
            using (var dialog = new AccountDialog(EngineSettings.Instance.GetAccountByDisplayName("Lab")))
            {
                dialog.Show();
                Assert.Equal(listed, providers(dialog).Items.Count);
                Assert.Equal(typeof(S3CompatibleConnection), selected(dialog).ConnectionType);
                Assert.Equal("Lab", dialog.Controls.Find("txtDisplayName", true).First().Text);
            }
            // A hidden kind is listed for the dialog of that kind.
            using (var dialog = new AccountDialog(CloudType.FileSystem))
            {
                dialog.Show();
                // The FileSystem kind adds one entry to the usual list.
                Assert.Equal(listed + 1, providers(dialog).Items.Count);
                Assert.Equal(CloudType.FileSystem, selected(dialog).CloudType);
            }
        }
    }
}
