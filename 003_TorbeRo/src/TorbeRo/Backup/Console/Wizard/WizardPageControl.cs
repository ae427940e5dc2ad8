namespace TorbeRo.Backup.Console.Wizard
{
    /// <summary>
    /// Constants shared by the wizard pages.
    /// </summary>
    public static class WizardPageControl
    {
        /// <summary>
        /// Title of the help tool tips on the wizard pages.
        /// </summary>
        public const string HELP_TITLE = "Help";
    }
}
