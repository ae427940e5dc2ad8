using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TorbeRo.Tests.Console
{
    public class ConsoleStartTests
    {
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void MasterPasswordPromptRefusesAWrongPasswordAndGivesOkForTheRightOne()
        {
            using (var prompt = new AskMasterPassword("s3cret"))
            {
                prompt.Show();
                Find<TextBox>(prompt, "txtPassword").Text = "S3cret";
                Find<Button>(prompt, "btnOK").PerformClick();
                Assert.NotEqual(DialogResult.OK, prompt.DialogResult);
                Assert.True(prompt.Visible);
                Assert.NotEmpty(Find<Label>(prompt, "lblError").Text);
                Assert.Empty(Find<TextBox>(prompt, "txtPassword").Text);

                Find<TextBox>(prompt, "txtPassword").Text = "s3cret";
                Find<Button>(prompt, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, prompt.DialogResult);
            }
        }
    }
}
