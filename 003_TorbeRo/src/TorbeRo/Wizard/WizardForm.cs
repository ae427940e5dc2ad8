using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;

namespace TorbeRo.Wizard
{
    /// <summary>
    /// The wizard window: shows its pages one at a time in the order they were added, with Back,
    /// Next, Finish and Cancel. Hidden pages (ShowStep false) are skipped both ways; which pages are
    /// hidden is read after the leave handlers of the current page have run. A handler that throws
    /// is shown in a message box and keeps the wizard where it is.
    /// </summary>
    public class WizardForm : Form
    {
        private readonly List<WizardStep> steps = new List<WizardStep>();
        private readonly Label lblTitle = new Label();
        private readonly Label lblDescription = new Label();
        private readonly Panel pnlStep = new Panel();
        private readonly FlowLayoutPanel pnlNavigation = new FlowLayoutPanel();
        private readonly Button btnBack = new Button();
        private readonly Button btnNext = new Button();
        private readonly Button btnFinish = new Button();
        private readonly Button btnCancel = new Button();
        private WizardStep currentStep;
        private bool backEnabled = true;
        private bool finishing;

        /// <summary>
        /// Raised before every page change (Next and Back); Cancel keeps the current page.
        /// </summary>
        public event CancelEventHandler BeforeStepChange;

        /// <summary>
        /// Raised when Back or Cancel is pressed; Cancel blocks it.
        /// </summary>
        public event CancelEventHandler BackCancel;

        /// <summary>
        /// Raised when the user has moved back a page.
        /// </summary>
        public event EventHandler StepFormBackward;

        public WizardForm()
        {
            Size = new Size(640, 480);
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            var header = new Panel { Dock = DockStyle.Top, Height = 56, BackColor = SystemColors.Window };
            lblTitle.SetBounds(12, 8, 600, 18);
            lblTitle.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            lblDescription.SetBounds(24, 28, 590, 26);
            lblDescription.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            header.Controls.Add(lblTitle);
            header.Controls.Add(lblDescription);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            AddButton(buttons, btnCancel, "btnCancel", "Cancel", (s, e) => Close());
            AddButton(buttons, btnFinish, "btnFinish", "Finish", (s, e) => MoveNext());
            AddButton(buttons, btnNext, "btnNext", "Next >", (s, e) => MoveNext());
            AddButton(buttons, btnBack, "btnBack", "< Back", (s, e) => MoveBack());
            CancelButton = btnCancel;

            pnlNavigation.Dock = DockStyle.Left;
            pnlNavigation.Width = 150;
            pnlNavigation.FlowDirection = FlowDirection.TopDown;
            pnlNavigation.Visible = false;
            pnlStep.Dock = DockStyle.Fill;

            Controls.Add(pnlStep);
            Controls.Add(pnlNavigation);
            Controls.Add(buttons);
            Controls.Add(header);
        }

        private static void AddButton(Control parent, Button button, string name, string text, EventHandler click)
        {
            button.Name = name;
            button.Text = text;
            button.Click += click;
            parent.Controls.Add(button);
        }

        /// <summary>
        /// Ask for confirmation when the wizard is cancelled or closed.
        /// </summary>
        public bool ShowExitMessage { get; set; }

        /// <summary>
        /// Show the list of the visible pages beside the current page.
        /// </summary>
        public bool UseNavigation
        {
            get { return pnlNavigation.Visible; }
            set { pnlNavigation.Visible = value; UpdateButtons(); }
        }

        public WizardStep CurrentStep
        {
            get { return currentStep; }
        }

        /// <summary>
        /// Whether the current page is the last visible one.
        /// </summary>
        public bool IsLastStep
        {
            get { return currentStep != null && FindStep(currentStep, 1) == null; }
        }

        /// <summary>
        /// Set false to disable Back on the current page; moving to another page enables it again.
        /// </summary>
        public bool ButtonBackEnabled
        {
            get { return btnBack.Enabled; }
            set { backEnabled = value; UpdateButtons(); }
        }

        public bool ButtonCancelEnabled
        {
            get { return btnCancel.Enabled; }
            set { btnCancel.Enabled = value; }
        }

        /// <summary>
        /// Appends a page; pages are shown in the order they were added.
        /// </summary>
        public void AddStep(WizardStep step)
        {
            step.SetWizardForm(this);
            step.Dock = DockStyle.Fill;
            step.Visible = false;
            step.ShowStepChanged += (s, e) => UpdateButtons();
            steps.Add(step);
            pnlStep.Controls.Add(step);
        }

        public void Add(WizardStep step) { AddStep(step); }

        public void Step(WizardStep step) { AddStep(step); }

        /// <summary>
        /// Shows the wizard modally from its first visible page; OK when it was finished.
        /// </summary>
        public DialogResult Execute(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (currentStep == null)
            {
                WizardStep first = steps.Find(s => s.ShowStep);
                if (first != null)
                    MoveStep(first);
            }
        }

        /// <summary>
        /// Next (or Finish on the last page): runs the leave handlers of the current page, then
        /// shows the next visible page or closes the wizard with OK.
        /// </summary>
        public void MoveNext()
        {
            WizardStep step = currentStep;
            if (step == null || !step.IsValid)
                return;

            var args = new CancelEventArgs();
            if (!Run(() =>
            {
                BeforeStepChange?.Invoke(this, args);
                if (!args.Cancel)
                    step.MovedForward(args);
            }) || args.Cancel || step != currentStep)
                return;

            WizardStep next = FindStep(step, 1);
            if (next != null)
            {
                MoveStep(next);
                return;
            }
            finishing = true;
            DialogResult = DialogResult.OK;
            if (!Modal)
                Close();
        }

        private void MoveBack()
        {
            WizardStep previous = FindStep(currentStep, -1);
            if (previous == null)
                return;

            var args = new CancelEventArgs();
            if (!Run(() =>
            {
                BackCancel?.Invoke(this, args);
                if (!args.Cancel)
                    BeforeStepChange?.Invoke(this, args);
            }) || args.Cancel)
                return;

            Run(() => StepFormBackward?.Invoke(this, EventArgs.Empty));
            MoveStep(previous);
        }

        /// <summary>
        /// Makes the given page current and raises its shown event.
        /// </summary>
        public void MoveStep(WizardStep step)
        {
            if (currentStep != null)
                currentStep.Visible = false;
            currentStep = step;
            backEnabled = true;
            step.Visible = true;
            UpdateButtons();
            Run(step.Selected);
            UpdateButtons();
        }

        /// <summary>
        /// Re-applies a page's state: repaints it and re-evaluates the buttons and the navigation.
        /// </summary>
        public void RefreshStep(WizardStep step)
        {
            step.Refresh();
            UpdateButtons();
        }

        /// <summary>
        /// Re-evaluates the header, the navigation list and the buttons: Next and Finish only while
        /// the current page is valid, Finish only on the last visible page.
        /// </summary>
        public void UpdateButtons()
        {
            if (currentStep == null)
                return;
            lblTitle.Text = currentStep.Title;
            lblDescription.Text = currentStep.Description;

            bool last = IsLastStep;
            btnBack.Enabled = backEnabled && currentStep.CanGoBack && FindStep(currentStep, -1) != null;
            btnNext.Enabled = !last && currentStep.IsValid;
            btnFinish.Enabled = last && currentStep.IsValid;
            AcceptButton = last ? btnFinish : btnNext;

            if (pnlNavigation.Visible)
            {
                pnlNavigation.Controls.Clear();
                foreach (WizardStep step in steps.FindAll(s => s.ShowStep))
                {
                    var label = new Label { Text = step.Title, AutoSize = true };
                    if (step == currentStep)
                        label.Font = new Font(label.Font, FontStyle.Bold);
                    pnlNavigation.Controls.Add(label);
                }
            }
        }

        public void UpdateButton() { UpdateButtons(); }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!finishing && !Run(() => BackCancel?.Invoke(this, e)))
                e.Cancel = true;
            if (!e.Cancel)
                base.OnClosing(e);
            if (!e.Cancel && !finishing && ShowExitMessage
                && MessageBox.Show(this, "Do you want to exit the wizard?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                e.Cancel = true;
            if (e.Cancel)
                finishing = false;
        }

        private WizardStep FindStep(WizardStep from, int direction)
        {
            for (int i = steps.IndexOf(from) + direction; i >= 0 && i < steps.Count; i += direction)
            {
                if (steps[i].ShowStep)
                    return steps[i];
            }
            return null;
        }

        /// <summary>
        /// Runs a page or wizard handler; an exception is shown and reported as false.
        /// </summary>
        private bool Run(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
