using System;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Wizard;
using Xunit;

namespace TorbeRo.Tests.Console
{
    public class WizardFormTests
    {
        private class Page : WizardStep
        {
            public bool Valid = true;
            public override bool IsValid { get { return Valid; } }
        }

        private static void Click(WizardForm wizard, string name)
        {
            ((Button)wizard.Controls.Find(name, true).Single()).PerformClick();
        }

        [UiFact]
        public void NextWaitsForAValidPageSkipsHiddenPagesBothWaysAndFinishGivesOk()
        {
            Page first = new Page(), hidden = new Page(), middle = new Page(), last = new Page();
            // The leave handler of the first page hides the second: visibility is read after it ran.
            first.StepCommitting += e => hidden.ShowStep = false;
            using (var wizard = new WizardForm())
            {
                wizard.Add(first);
                wizard.Add(hidden);
                wizard.Add(middle);
                wizard.Add(last);
                wizard.Show();
                Assert.Same(first, wizard.CurrentStep);

                first.Valid = false;
                wizard.UpdateButtons();
                Assert.False(wizard.Controls.Find("btnNext", true).Single().Enabled);
                wizard.MoveNext();
                Assert.Same(first, wizard.CurrentStep);

                first.Valid = true;
                wizard.UpdateButtons();
                Click(wizard, "btnNext");
                Assert.Same(middle, wizard.CurrentStep);
                Click(wizard, "btnBack");
                Assert.Same(first, wizard.CurrentStep);

                wizard.MoveNext();
                wizard.MoveNext();
                Assert.True(wizard.IsLastStep);
                Click(wizard, "btnFinish");
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
        }

        [UiFact]
        public void ALeaveHandlerThatCancelsOrThrowsKeepsThePage()
        {
            Page first = new Page(), second = new Page();
            bool cancel = true;
            first.StepCommitting += e => e.Cancel = cancel;
            first.StepCommitting += e => { if (!cancel) throw new InvalidOperationException("no host"); };
            using (var wizard = new WizardForm())
            using (var closeMessage = new Timer { Interval = 200 })
            {
                wizard.Add(first);
                wizard.Add(second);
                wizard.Show();
                wizard.MoveNext();
                Assert.Same(first, wizard.CurrentStep);

                // The exception is shown in a message box (closed here) and keeps the page.
                closeMessage.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != wizard).ToList())
                        form.Close();
                };
                closeMessage.Start();
                cancel = false;
                wizard.MoveNext();
                closeMessage.Stop();
                Assert.Same(first, wizard.CurrentStep);
            }
        }
    }
}
