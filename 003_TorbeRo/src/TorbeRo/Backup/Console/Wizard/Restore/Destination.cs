/*
 * Lets the user choose where restored data goes: back to the original location, or into a folder
 * that is typed or picked in a folder browser, with overwrite and only-new-files options. Path is
 * empty while the original location is selected, and that empty value flows into
 * SaveDefaultRestorePath and PathIsExist. The text box rejects the characters in
 * m_invalidCharacters in three stages: KeyDown inspects clipboard pastes, KeyPress drops typed
 * characters, and TextChanged reverts to the last accepted text. Each accepted text change and
 * each switch of destination type calls OnChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Remoting;
using System.IO;

using TorbeRo.Backup.Console.Properties;
using C = System.Char;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    [System.Reflection.Obfuscation]
    public partial class Destination : Base.WizardStep
    {
        /// <summary>
        /// Characters refused in the destination folder; the path separators are allowed.
        /// </summary>
        private readonly string[] m_invalidCharacters = {  C.ConvertFromUtf32(42),
                                                           C.ConvertFromUtf32(63),
                                                           C.ConvertFromUtf32(34),
                                                           C.ConvertFromUtf32(60), 
                                                           C.ConvertFromUtf32(62)}; //*?"<>

        /// <summary>
        /// Set by KeyDown when a paste shortcut meets clipboard text with a refused character, and
        /// read by the KeyPress that follows; every KeyDown clears it first.
        /// </summary>
        private bool m_invalidSymbol = false;
        /// <summary>
        /// Last text that passed TextChanged's check; refused text is replaced with it, starting
        /// from the empty string.
        /// </summary>
        private string m_prevDestination = string.Empty;

        public Destination()
        {
            InitializeComponent();
            Title = Resources.strRestoreDesctinationTitle;
            Description = Resources.strRestoreDesctinationDescription;

            // A saved default path preselects the specific-folder option; setting the text runs
            // TextChanged, which validates it and records it in m_prevDestination.
            string defaultRestorePath = AppOptionsStore.GetOptions().DefaultRestorePath;
            if (!String.IsNullOrEmpty(defaultRestorePath))
            {
                rdbSpecificFolder.Checked = true;
                txtDestination.Text = defaultRestorePath;
            }

            // Called directly because the handler is wired only to rdbSpecificFolder; with no
            // saved default no CheckedChanged fires, so this call is what syncs the text box and
            // Browse button to the original-location choice.
            DestinationTypeRadiobuttons_CheckedChanged(this, EventArgs.Empty);
        }

        public void SaveDefaultRestorePath()
        {
            // With the original location selected Path is empty, so saving stores an empty default
            // and the next Destination opens on the original location.
            AppOptionsStore.GetOptions().DefaultRestorePath = Path;
            AppOptionsStore.Save();
        }

        public string Path
        {
            get
            {
                if (UseOriginalLocaiton)
                {
                    return string.Empty;
                }
                else
                {
                    return txtDestination.Text;
                }
            }

            set
            {
                txtDestination.Text = value;
            }
        }

        public bool SaveAsDefault => chkUseAsDefault.Enabled && chkUseAsDefault.Checked;

        
        public bool PathIsExist
        {
            get
            {
                bool isExist;
	            try
                {
                    // DirectoryInfo throws on an empty or malformed path, which the catch turns
                    // into false, so the original-location case reports false.
                    DirectoryInfo di = new DirectoryInfo(Path);
                    isExist = di.Exists;
                }
                catch 
                {
                    isExist = false;
                }
                return isExist;
            }
        }

        /// <summary>
        /// Uses the text box rather than Path: a folder of only spaces trims to empty and is
        /// invalid, while the original location is valid whatever the text holds.
        /// </summary>
        public override bool IsValid => rdbOriginalLocation.Checked || !string.IsNullOrEmpty(txtDestination.Text.Trim());

        public bool UseOriginalLocaiton
        {
            get { return rdbOriginalLocation.Checked; }
            set
            {
                if (value) rdbOriginalLocation.Checked = true;
                else rdbSpecificFolder.Checked = true;
            }
        }



        public bool OverwriteExistedFiles
        {
            get { return chkOverwriteExistedFiles.Checked; }
            set { chkOverwriteExistedFiles.Checked = value; }
        }

        public bool RestoreOnlyNewFiles
        {
            get { return checkRestoreOnlyNewFiles.Checked; }
            set { checkRestoreOnlyNewFiles.Checked = value; }
        }

        /// <summary>
        /// true locks out the original location and switches to the specific folder; false only
        /// re-enables the option and leaves the selection as it is.
        /// </summary>
        public void SetOriginalLocationEnabled(bool prevalue)
        {
            rdbOriginalLocation.Enabled = !prevalue;
            if (prevalue) rdbSpecificFolder.Checked = true;
        }

        public override string SummaryText
        {
            get
            {
                string path = Path;
                if(UseOriginalLocaiton)
                    path = Resources.strRestoreDestinationSummaryText;
                return Resources.strDestinationFolder + ": " + path;
            }
        }

        public void SetWarningVisible(Boolean prevalue)
        {
            warningRemoteComputerRestore.Visible = prevalue;
        }

        private void ShowHint()
        {
            if (ParentForm == null)
                return;

            // Places the tooltip two text-box heights below the box's top edge, converting from
            // this control's coordinates to the parent form's because the tooltip is shown on the
            // form for 5000 ms.
            Point pt = new Point(txtDestination.Location.X,
                                 txtDestination.Location.Y + 2 * txtDestination.Height);
            pt = ParentForm.PointToClient(PointToScreen(pt));
            toolTip.Show(Resources.strDestinationPathCannotContainsCharacters, ParentForm, pt, 5000);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.Description = Resources.strSelectDestinationForRestore;
            folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
            folderBrowserDialog.ShowNewFolderButton = true;
            // The dialog opens at the current text; only OK writes back, and the picked path still
            // goes through TextChanged's check.
            folderBrowserDialog.SelectedPath = txtDestination.Text;
            if (folderBrowserDialog.ShowDialog(FindForm()) == DialogResult.OK)
            {
                txtDestination.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void txtDestination_TextChanged(object sender, EventArgs e)
        {
            foreach (string invalidCharacter in m_invalidCharacters)
            {
                // Catches text from any route, including a context-menu paste: refused text is
                // reverted, which raises TextChanged again with the previous text, and that pass
                // records it and calls OnChanged.
                if (txtDestination.Text.Contains(invalidCharacter))
                {
                    ShowHint();
                    txtDestination.Text = m_prevDestination;
                    return;
                }
            }
            m_prevDestination = txtDestination.Text;
            OnChanged();
        }

        private void DestinationTypeRadiobuttons_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged on rdbSpecificFolder fires both when it gains and when it loses the
            // check, so this one handler covers both radio buttons.
            txtDestination.Enabled = rdbSpecificFolder.Checked;
            btnBrowse.Enabled = rdbSpecificFolder.Checked;
            OnChanged();
        }

        private void txtDestination_KeyDown(object sender, KeyEventArgs e)
        {
            m_invalidSymbol = false;
            if (ParentForm == null)
                return;
            // Ctrl+V and Shift+Insert are the paste shortcuts checked here; the flag makes the
            // next KeyPress suppress input and show the hint.
            if ((e.KeyCode == Keys.V && e.Control) || (e.KeyCode == Keys.Insert && e.Shift))
            {
                foreach (string invalidCharacter in m_invalidCharacters)
                {
                    if (Clipboard.GetText().Contains(invalidCharacter))
                    {
                        m_invalidSymbol = true;
                        e.Handled = true;
                        break;
                    }
                }
            }
        }

        private void txtDestination_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (ParentForm == null)
                return;

            if (m_invalidSymbol)
            {
                e.Handled = true;
                ShowHint();
                return;
            }
            foreach (string invalidCharacter in m_invalidCharacters)
            {
                // A typed character such as '*' is dropped before it reaches the text.
                if (e.KeyChar.ToString() == invalidCharacter)
                {
                    e.Handled = true;
                    ShowHint();
                    break;
                }
            }
        }

        private void chkOverwriteExistedFiles_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking overwrite also clears and disables the only-new-files option; checking it
            // re-enables that option without checking it.
            if (!chkOverwriteExistedFiles.Checked)
            {
                checkRestoreOnlyNewFiles.Enabled = false;    
                checkRestoreOnlyNewFiles.Checked = false;
            }
            else
                checkRestoreOnlyNewFiles.Enabled = true;
        }
    }
}
