using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Wizard;

namespace TorbeRo.Backup.Console.Wizard.Base
{
    /// <summary>
    /// A page of a wizard. The wizard form shows one page at a time: Selected() raises the page's
    /// shown event when it becomes current, MovedForward() its leave-forward event when Next or
    /// Finish is pressed on it. Both events are known under several names; each name is the same event.
    /// </summary>
    public class WizardStep : UserControl
    {
        private bool showStep = true;

        /// <summary>
        /// The wizard form the page was added to; the owner of the page's message boxes.
        /// </summary>
        protected WizardForm m_wizardForm;

        public WizardStep()
        {
            CanGoBack = true;
        }

        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Whether Back may be pressed on this page.
        /// </summary>
        public bool CanGoBack { get; set; }

        /// <summary>
        /// A hidden page is skipped by Next and Back and left out of the navigation list.
        /// </summary>
        public bool ShowStep
        {
            get { return showStep; }
            set
            {
                if (showStep == value)
                    return;
                showStep = value;
                ShowStepChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ShowStepChanged;

        /// <summary>
        /// The page's lines in the plan summary.
        /// </summary>
        public virtual string SummaryText
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Next and Finish are enabled only while the current page is valid.
        /// </summary>
        public virtual bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// Raised when the page's values change.
        /// </summary>
        public event EventHandler Change;

        /// <summary>
        /// Raised when the page becomes current.
        /// </summary>
        public event EventHandler StepShown;

        /// <summary>
        /// Raised when Next or Finish is pressed on the page; Cancel keeps the wizard on it.
        /// </summary>
        public event StepEventHandler StepCommitting;

        public event EventHandler WizardPaging { add { StepShown += value; } remove { StepShown -= value; } }
        public event EventHandler AfterSourceChanged { add { StepShown += value; } remove { StepShown -= value; } }
        public event EventHandler InitStep { add { StepShown += value; } remove { StepShown -= value; } }
        public event EventHandler Shown { add { StepShown += value; } remove { StepShown -= value; } }
        public event EventHandler OnActiveStep { add { StepShown += value; } remove { StepShown -= value; } }
        public event EventHandler OnBecomeActiveStep { add { StepShown += value; } remove { StepShown -= value; } }
        public event EventHandler StepFormForward { add { StepShown += value; } remove { StepShown -= value; } }
        public event EventHandler OnStepActive { add { StepShown += value; } remove { StepShown -= value; } }
        public event EventHandler ShowFromNext { add { StepShown += value; } remove { StepShown -= value; } }

        public event StepEventHandler WizardNext { add { StepCommitting += value; } remove { StepCommitting -= value; } }
        public event StepEventHandler BeforeMoveNext { add { StepCommitting += value; } remove { StepCommitting -= value; } }
        public event StepEventHandler NextPage { add { StepCommitting += value; } remove { StepCommitting -= value; } }
        public event StepEventHandler Init { add { StepCommitting += value; } remove { StepCommitting -= value; } }
        public event StepEventHandler OnCancel { add { StepCommitting += value; } remove { StepCommitting -= value; } }
        public event StepEventHandler StepFormBackward { add { StepCommitting += value; } remove { StepCommitting -= value; } }
        public event StepEventHandler StepValidating { add { StepCommitting += value; } remove { StepCommitting -= value; } }
        public event StepEventHandler CloseFromNext { add { StepCommitting += value; } remove { StepCommitting -= value; } }

        /// <summary>
        /// Called by the wizard form when the page becomes current.
        /// </summary>
        public virtual void Selected()
        {
            StepShown?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called by the wizard form when Next or Finish is pressed on the page, before it is left.
        /// </summary>
        public virtual void MovedForward(CancelEventArgs args)
        {
            StepCommitting?.Invoke(args);
        }

        /// <summary>
        /// Raises Change and lets the wizard form re-evaluate its buttons.
        /// </summary>
        protected virtual void OnChanged()
        {
            Change?.Invoke(this, EventArgs.Empty);
            if (m_wizardForm != null)
                m_wizardForm.UpdateButtons();
        }

        internal void SetWizardForm(WizardForm form)
        {
            m_wizardForm = form;
        }
    }
}
