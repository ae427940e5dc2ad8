/*
 * A wizard step for block-level backup options, whose differential and forced-VSS choices read and
 * write two designer-built checkboxes. Setting either support flag shows or hides its controls and
 * recomputes the base ShowStep, so the step appears when at least one option is supported.
 */
namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
    [System.Reflection.Obfuscation(ApplyToMembers = true)]
    public partial class BlockLevelOptions : SourceSelectionStep
    {
        private bool m_isSupportDifferential;
        private bool m_isSupportAlwaysUseVSS;

        public override bool UseDifferential
        {
            get { return chkUseDifferential.Checked; }
            set { chkUseDifferential.Checked = value; }
        }

        public override bool ForceUseVss
        {
            get { return chkUseVSS.Checked; }
            set { chkUseVSS.Checked = value; }
        }

        public override string CustomPath
        {
            // Reads always return null, whatever was set; the setter still forwards the value to
            // the base.
            get { return null; }
            set { base.CustomPath = value; }
        }

        public override bool IsSimpleMode
        {
            // Always reports non-simple mode; the setter forwards to the base.
            get { return false; }
            set { base.IsSimpleMode = value; }
        }

        public bool IsSupportDifferential
        {
            get { return m_isSupportDifferential; }
            set
            {
                m_isSupportDifferential = value;
                chkUseDifferential.Visible = value;
                // Runs after the field is stored because NeedToShow reads it; differential true
                // with VSS false gives ShowStep true.
                base.ShowStep = NeedToShow;
            }
        }

        public bool IsSupportAlwaysUseVSS
        {
            get { return m_isSupportAlwaysUseVSS; }
            set
            {
                chkUseVSS.Visible = value;
                // The VSS checkbox and its note are shown or hidden together.
                noteControlVSS.Visible = value;
                m_isSupportAlwaysUseVSS = value;
                base.ShowStep = NeedToShow;
            }
        }

        public bool NeedToShow
        {
            get { return IsSupportAlwaysUseVSS || IsSupportDifferential; }
        }

        public BlockLevelOptions()
        {
            // Creates the checkboxes that every property above reads, so it must run first.
            InitializeComponent();
        }
    }
}
