/*
 * Drives the encryption step of a wizard: an enable check box, password and confirmation fields,
 * an algorithm and key-size drop-down, and a secondary check box. The drop-down is bound to a
 * fixed option list built in the constructor. SetAlgorithm and SetKeySize store a requested pair,
 * and the matching option is selected once both values are usable. Each input change invokes the
 * handlers registered with AddChanged, so the host can re-check ArePasswordsValid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Base.Encryption;

namespace TorbeRo.Backup.Console.Controls.WizardControls
{
    public partial class EncryptionControl : UserControl
    {
        /// <summary>
        /// Requested algorithm and key size are held here until both are set to usable values.
        /// </summary>
        private EncryptionAlgorithm _encryptionAlgorithm;
        private int _keySize;
        /// <summary>
        /// Order of this list is the order shown in the drop-down. It also serves as the lookup
        /// table for ReloadControls.
        /// </summary>
        private readonly List<KeySizeOption> _usedAlgorithms;
        private bool _showAlgorithms = true;
        private bool _showExcludeExisting = true;
        /// <summary>
        /// Starts as a no-op delegate, so it can be invoked without a null check even when no
        /// handler is registered.
        /// </summary>
        private EventHandler _onValidate = delegate { };

        /// <summary>
        /// Pairs an algorithm with a key size. This pair is the unit the drop-down shows and
        /// selects.
        /// </summary>
        private class KeySizeOption
        {
            public string GetDisplayText()
            {
                // TripleDES is stored as 128 or 192 but labelled with 112 or 168. For example,
                // TripleDES 192 shows 168, and any TripleDES size other than 128 also shows 168.
                int keySize = _keySize;
                if (_encryptionAlgorithm == EncryptionAlgorithm.TripleDES)
                {
                    if (_keySize == 128)
                    {
                        keySize = 112;
                    }
                    else
                    {
                        keySize = 168;
                    }
                }
                return DisplayFormatter.GetEncryptionName(_encryptionAlgorithm) + Constants.SpaceChar + keySize + Constants.SpaceChar + Resources.strBit;
            }

            private readonly EncryptionAlgorithm _encryptionAlgorithm = EncryptionAlgorithm.AES;
            private readonly int _keySize = 128;

            public EncryptionAlgorithm GetAlgorithm()
            {
                return _encryptionAlgorithm;
            }

            public int GetKeySize()
            {
                return _keySize;
            }

            public KeySizeOption(EncryptionAlgorithm encryptionAlgorithm, int keySize)
            {
                this._encryptionAlgorithm = encryptionAlgorithm;
                this._keySize = keySize;
            }

            /// <summary>
            /// Used as the Find predicate in ReloadControls. Two options match when both the
            /// algorithm and the key size are equal.
            /// </summary>
            public bool Matches(KeySizeOption right)
            {
                return this.GetAlgorithm() == right.GetAlgorithm()
                    && this.GetKeySize() == right.GetKeySize();
            }

            public override string ToString()
            {
                return GetDisplayText();
            }
        }

        public EncryptionControl()
        {
            InitializeComponent();

            if (FeatureFlags.IsInstantTrial())
            {
                encryptionCheckBox.Text = Resources.strWizardCompressBackupStep;
            }
            _usedAlgorithms = new List<KeySizeOption>();
            _usedAlgorithms.Add(new KeySizeOption(EncryptionAlgorithm.AES, 128));
            _usedAlgorithms.Add(new KeySizeOption(EncryptionAlgorithm.AES, 192));
            _usedAlgorithms.Add(new KeySizeOption(EncryptionAlgorithm.AES, 256));
            _usedAlgorithms.Add(new KeySizeOption(EncryptionAlgorithm.DES, 64));
            // Adds RC2 sizes 40, 48, … 128, which is 12 entries, giving 18 options in all.
            for (int i = 40; i <= 128; i += 8)
            {
                _usedAlgorithms.Add(new KeySizeOption(EncryptionAlgorithm.RC2, i));
            }
            _usedAlgorithms.Add(new KeySizeOption(EncryptionAlgorithm.TripleDES, 128));
            _usedAlgorithms.Add(new KeySizeOption(EncryptionAlgorithm.TripleDES, 192));

            keySizeComboBox.DataSource = _usedAlgorithms;
            keySizeComboBox.DisplayMember = Constants.PropertyName;
            // Selects the first entry, AES 128, by default.
            keySizeComboBox.SelectedIndex = 0;
        }

        public string GetPassword()
        {
            // Null whenever the check box is unticked, even if a password was typed.
            return encryptionCheckBox.Checked ? passwordTextBox.Text : null;
        }

        public void SetPassword(string encryptionPassword)
        {
            passwordTextBox.Text = encryptionPassword;
            confirmTextBox.Text = encryptionPassword;
        }

        /// <summary>
        /// A disabled or unticked check box counts as valid. Otherwise neither field may be empty
        /// or whitespace-only, and the two must match exactly, untrimmed. For example, " pw" and
        /// "pw" fail.
        /// </summary>
        public bool ArePasswordsValid()
        {
            // check encryption
            if (!encryptionCheckBox.Enabled)
            {
                return true;
            }
            // encryption disabled
            if (!encryptionCheckBox.Checked)
            {
                return true;
            }
            // check empty fields
            if (String.IsNullOrEmpty(passwordTextBox.Text.Trim()) || String.IsNullOrEmpty(confirmTextBox.Text.Trim()))
            {
                return false;
            }
            // check equal
            return string.Equals(passwordTextBox.Text, confirmTextBox.Text, StringComparison.Ordinal);
        }

        public EncryptionAlgorithm GetAlgorithm()
        {
            // Reads the current drop-down selection, not the value passed to SetAlgorithm.
            return ((KeySizeOption)keySizeComboBox.SelectedItem).GetAlgorithm();
        }

        public void SetAlgorithm(EncryptionAlgorithm encryptionAlgorithm)
        {
            _encryptionAlgorithm = encryptionAlgorithm;
            // The selection is only reloaded once the algorithm is not None and the key size is
            // positive. Callers can therefore set the two in either order.
            if (_encryptionAlgorithm != EncryptionAlgorithm.None && _keySize > 0)
            {
                ReloadControls();
            }
        }

        public string GetKeySizeText()
        {
            return keySizeComboBox.Text;
        }

        public int GetKeySize()
        {
            return ((KeySizeOption)keySizeComboBox.SelectedItem).GetKeySize();
        }

        public void SetKeySize(int keySize)
        {
            _keySize = keySize;
            if (_encryptionAlgorithm != EncryptionAlgorithm.None && _keySize > 0)
            {
                ReloadControls();
            }
        }

        public bool GetOptionsVisible()
        {
            return _showAlgorithms;
        }

        public void SetOptionsVisible(bool showAlgorithms)
        {
            _showAlgorithms = showAlgorithms;
            keySizeLabel.Visible = showAlgorithms;
            keySizeComboBox.Visible = showAlgorithms;
        }

        public bool IsEncryptionEnabled()
        {
            // Reports true only when the check box is both ticked and enabled.
            return encryptionCheckBox.Checked && encryptionCheckBox.Enabled;
        }

        public void SetEncryptionEnabled(bool showCompression)
        {
            encryptionCheckBox.Checked = showCompression;
        }

        public bool IsSecondaryChecked()
        {
            // Reports false while the secondary check box is hidden, whatever its checked state.
            return _showExcludeExisting && secondaryCheckBox.Checked;
        }

        public void SetSecondaryChecked(bool isExclude)
        {
            secondaryCheckBox.Checked = isExclude;
        }

        public bool IsSecondaryAvailable()
        {
            return _showExcludeExisting;
        }

        public void SetSecondaryAvailable(bool showExcludeExisting)
        {
            _showExcludeExisting = showExcludeExisting;
            secondaryCheckBox.Visible = showExcludeExisting;
        }

        public void AddChanged(EventHandler handler)
        {
            _onValidate += handler;
        }

        public void RemoveChanged(EventHandler handler)
        {
            _onValidate -= handler;
        }

        /// <summary>
        /// Runs on both CheckedChanged and EnabledChanged. Labels follow only Enabled, while the
        /// inputs also need the box to be ticked.
        /// </summary>
        protected virtual void OnEncryptionEnabledChanged(object sender, EventArgs e)
        {
            passwordLabel.Enabled = encryptionCheckBox.Enabled;
            passwordTextBox.Enabled = encryptionCheckBox.Checked && encryptionCheckBox.Enabled;
            confirmLabel.Enabled = encryptionCheckBox.Enabled;
            confirmTextBox.Enabled = encryptionCheckBox.Checked && encryptionCheckBox.Enabled;
            keySizeLabel.Enabled = encryptionCheckBox.Enabled;
            keySizeComboBox.Enabled = encryptionCheckBox.Checked && encryptionCheckBox.Enabled;
            secondaryCheckBox.Enabled = encryptionCheckBox.Checked && encryptionCheckBox.Enabled;

            _onValidate(this, EventArgs.Empty);
        }

        private void TextBox_validate(object sender, EventArgs e)
        {
            _onValidate(this, EventArgs.Empty);
        }

        private void ReloadControls()
        {
            // A temporary option built from the stored pair is used only for its Matches
            // predicate. The instance selected is the list's own element.
            keySizeComboBox.SelectedItem = _usedAlgorithms.Find(
                new KeySizeOption(_encryptionAlgorithm, _keySize).Matches);
        }

        private void ComboBox_validate(object sender, System.EventArgs e)
        {
            // Unlike TextBox_validate, this passes the original event arguments on to the
            // handlers.
            _onValidate(this, e);
        }
    }
}
