using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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

        private static AccountDialog NewS3CompatibleAccount(string name, string key)
        {
            var dialog = new AccountDialog(CloudType.S3Compatible_Cloud);
            Type(dialog, "txtDisplayName", name);
            Type(dialog, "txtAccessKey", key);
            Type(dialog, "txtSecretKey", "secret");
            Type(dialog, "txtServicePoint", "http://localhost:9000");
            Type(dialog, "cboBucket", "backups");
            return dialog;
        }

        [Fact]
        public void AnAccountMadeOnItsPageIsSavedAndReopenedWithItsValuesAndChanged()
        {
            string folder = NewSettingsFolder();
            using (var dialog = NewS3CompatibleAccount("Lab", "AKIA1"))
            {
                Assert.IsType<S3CompatibleOptions>(dialog.Page);
                Assert.True(dialog.SaveAccount());
            }

            EngineSettings.DefaultSettingsFolder = folder;
            var saved = (S3CompatibleConnection)EngineSettings.Instance.Accounts.Single();
            Assert.Equal(new[] { "Lab", "AKIA1", "http://localhost:9000", "backups" }, new[] { saved.DisplayName, saved.Key, saved.ServicePoint, saved.Bucket });

            using (var dialog = new AccountDialog(saved))
            {
                Assert.Equal("Lab", dialog.Controls.Find("txtDisplayName", true).First().Text);
                Type(dialog, "txtAccessKey", "AKIA2");
                Assert.True(dialog.SaveAccount());
            }
            EngineSettings.DefaultSettingsFolder = folder;
            var changed = (S3CompatibleConnection)EngineSettings.Instance.Accounts.Single();
            Assert.Equal(saved.ID, changed.ID);
            Assert.Equal("AKIA2", changed.Key);
        }

        [Fact]
        public void ADuplicateDisplayNameOrAMissingFieldIsRefusedWithItsMessage()
        {
            NewSettingsFolder();
            using (var dialog = NewS3CompatibleAccount("Lab", "AKIA1"))
            {
                Assert.True(dialog.SaveAccount());
            }
            using (var dialog = NewS3CompatibleAccount("lab", "AKIA3"))
            {
                Assert.False(dialog.Page.IsValid);
                string duplicate = dialog.Page.ErrorMessage;
                Assert.False(string.IsNullOrEmpty(duplicate));
                Type(dialog, "txtDisplayName", "Other");
                Type(dialog, "txtServicePoint", "");
                Assert.False(dialog.Page.IsValid);
                Assert.False(string.IsNullOrEmpty(dialog.Page.ErrorMessage));
                Assert.NotEqual(duplicate, dialog.Page.ErrorMessage);
                Type(dialog, "txtServicePoint", "http://localhost:9000");
                Assert.True(dialog.Page.IsValid);
            }
        }

        [Fact]
        public void AGoogleDriveAccountSignsInThroughTheSignInWindowToItsToken()
        {
            NewSettingsFolder();
            using (var owner = new Form())
            using (var dialog = new AccountDialog(CloudType.Google_Drive))
            {
                owner.Show();
                dialog.Show();
                // What the main window registers: the sign-in window over the console form.
                AuthRegistry.Register((sender, e) =>
                {
                    var form = new GoogleInteractiveAuthenticationForm { ConsoleForm = owner };
                    e.AuthenticationToken = form.GetAuthToken(e.AuthorizationUrl, e.DriveName, e.Scopes);
                });
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    var window = Application.OpenForms.OfType<GoogleInteractiveAuthenticationForm>().FirstOrDefault(f => f.Visible);
                    if (window == null) return;
                    timer.Stop();
                    Type(window, "txtEmail", "user@localhost");
                    ((Button)window.Controls.Find("btnAllow", true).First()).PerformClick();
                };
                timer.Start();
                Type(dialog, "txtDisplayName", "Drive");
                ((Button)dialog.Controls.Find("btnLogin", true).First()).PerformClick();

                var connection = (GoogleDriveConnection)dialog.Account;
                Assert.Equal("user@localhost", connection.UserEMail);
                Assert.False(string.IsNullOrEmpty(connection.RefreshToken));
                Assert.True(dialog.SaveAccount());
                Assert.Equal(connection.RefreshToken, ((GoogleDriveConnection)EngineSettings.Instance.GetAccountByDisplayName("Drive")).RefreshToken);
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> All(Control root)
        {
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        [Fact]
        public void EachListedProvidersPageMakesSavesReopensAndChangesItsAccount()
        {
            string folder = NewSettingsFolder();
            int listed = 0;
            foreach (CloudProviderRegistry.ProviderDescriptor descriptor in CloudProviderRegistry.GetDescriptorMap().Values.Where(d => d.CloudType != CloudType.Google_Drive))
            {
                string name = "A" + descriptor.CloudType;
                var typed = new System.Collections.Generic.Dictionary<string, string>();
                using (var dialog = new AccountDialog(descriptor.CloudType))
                {
                    Assert.IsType(descriptor.OptionsType, dialog.Page);
                    foreach (Control field in All(dialog.Page).Where(c => (c is TextBox || c is ComboBox) && c.Enabled && c.Text == ""))
                    {
                        field.Text = typed[field.Name] = field.Name == "txtDisplayName" ? name : field.Name.EndsWith("Path") ? folder : "v" + typed.Count;
                    }
                    Assert.True(dialog.SaveAccount(), descriptor.OptionsType.Name + ": " + dialog.Page.ErrorMessage);
                }
                EngineSettings.DefaultSettingsFolder = folder;
                BaseConnection saved = EngineSettings.Instance.GetAccountByDisplayName(name);
                Assert.IsType(descriptor.ConnectionType, saved);
                using (var dialog = new AccountDialog(saved))
                {
                    Assert.Equal(typed, typed.ToDictionary(f => f.Key, f => dialog.Controls.Find(f.Key, true).First().Text));
                    Type(dialog, "txtDisplayName", name + "2");
                    Assert.True(dialog.SaveAccount(), descriptor.OptionsType.Name);
                }
                EngineSettings.DefaultSettingsFolder = folder;
                Assert.Equal(saved.ID, EngineSettings.Instance.GetAccountByDisplayName(name + "2").ID);
                using (var storage = new TorbeRo.Backup.Console.Wizard.Common.SelectStorage())
                {
                    if (storage.Controls.Find(descriptor.CloudType.ToString(), true).Length == 0) continue;
                    listed++;
                    storage.Connection = saved;
                    Assert.Equal(saved.ID, storage.Connection.ID);
                }
            }
            Assert.True(listed > 30, listed.ToString());
        }

        [Fact]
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
            Assert.Equal(new byte[] { 1, 2, 3 }, saved.Key);
        }

        [Fact]
        public void GoogleSettingsAreImportedFromTheFreeEditionsFile()
        {
            string folder = NewSettingsFolder();
            string previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            try
            {
                string file = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + AppStrings.G_PATH_ONLINE_FREE.Replace('\\', Path.DirectorySeparatorChar);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "<Settings><Cloud name=\"Google Accounts Settings\"><SecretKey>s3cret</SecretKey><UseSSL>true</UseSSL>"
                    + "<AuthType>ServiceAccountThroughP12Key</AuthType><ProjectID>p1</ProjectID><AccessKey>svc@localhost</AccessKey></Cloud></Settings>");
                using (var dialog = new ImportGoogleSettings())
                {
                    dialog.Init();
                    var connection = (GoogleConnection)dialog.Import();
                    Assert.Equal(new[] { "s3cret", "p1", "svc@localhost", null }, new[] { connection.SecretKey, connection.ProjectID, connection.ServiceAccountEMail, connection.AccessKey });
                    Assert.True(connection.UseSSL);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previous);
            }
        }
    }
}
