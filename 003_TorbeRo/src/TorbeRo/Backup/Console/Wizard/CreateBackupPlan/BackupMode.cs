/*
 * Wizard page for choosing advanced mode, simple mode or simple mode into a custom folder under
 * the connection's base path, together with differential and VSS checkboxes. Assigning
 * SelectedConnection drives the page: it decides whether differential backup is offered, rebuilds
 * the plus/minus description labels, refreshes enable states and lays out the base path prefix
 * beside the custom path box. The three radio buttons call UpdateControlStates on every change,
 * and SummaryText reads the same controls back as text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan
{
	public class BackupMode : SourceSelectionStep
	{
		/// <summary>
		/// True only when the connection reports IsSupportAdvancedDifferential and FeatureFlags
		/// allows it.
		/// </summary>
		private bool m_showDifferential;
		protected BaseConnection m_selectedConnection;
		private IContainer components;
		#region controls
		protected System.Windows.Forms.RadioButton rdbAdvancedMode;
		protected System.Windows.Forms.RadioButton rdbSimpleMode;
		private ToolTip toolTip;
		protected System.Windows.Forms.CheckBox chkUseDifferential;
		protected System.Windows.Forms.CheckBox chkUseVSS;
		protected TorbeRo.Shared.Controls.NoteControl noteForceUsingVSS;
		protected PictureBox pictureBox2;
		protected Label lblSimpleModePlus;
		protected PictureBox pictureBox3;
		protected Label lblSimpleModeMinus;
		protected Label lblAdvancedModePlus;
		protected Label lblAdvancedModeMinus;
		protected System.Windows.Forms.RadioButton rdbCustomPath;
		protected PictureBox picturePlus;
		protected PictureBox pictureBox1;
		protected Label lblCustomPrefix;
		protected System.Windows.Forms.TextBox textCustomPath;
		protected System.Windows.Forms.Button btnBrowse;
		protected System.Windows.Forms.Label lblCustomMode;
		#endregion controls

		public override bool IsSimpleMode
		{
			// Custom path counts as simple mode, so the getter is true for two of the three
			// radios.
			get { return rdbSimpleMode.Checked || rdbCustomPath.Checked; }
			set
			{
				if (value)
				{
					this.rdbSimpleMode.Checked = true;
				}
				else
				{
					this.rdbAdvancedMode.Checked = true;
				}

				// Called directly because CheckedChanged does not fire when the radio was already
				// checked; setting true while custom path is selected switches to plain simple
				// mode.
				this.UpdateControlStates(this, System.EventArgs.Empty);
			}
		}

		public override string CustomPath
		{
			// Null unless the custom path radio is selected, even when the text box holds text.
			get { return this.rdbCustomPath.Checked ? this.textCustomPath.Text : null; }
			set
			{
				textCustomPath.Text = value;
				// The text is always stored, but the custom radio is selected only in simple or
				// custom mode and for a non-null value, so set IsSimpleMode first.
				if (this.IsSimpleMode && value != null)
				{
					this.rdbCustomPath.Checked = true;
					this.UpdateControlStates(this, System.EventArgs.Empty);
				}
			}
		}

		public override bool UseDifferential
		{
			get { return this.chkUseDifferential.Checked; }
			set { this.chkUseDifferential.Checked = value; }
		}

		public override BaseConnection SelectedConnection
		{
			get
			{
				return m_selectedConnection;
			}
			set
			{
				// A null assignment is ignored, leaving the previous connection, lists and layout
				// in place.
				if (value == null)
				{
					return;
				}
				m_selectedConnection = value;
				m_showDifferential = value.IsSupportAdvancedDifferential;
				// The flag can only turn the option off: a supporting connection with the flag off
				// still leaves m_showDifferential false.
				if (!FeatureFlags.UseAdvancedDifferential())
				{
					m_showDifferential = false;
				}
				chkUseDifferential.Visible = m_showDifferential && !m_isGarneVio;

				this.UpdateAdvancedOptions();

				this.UpdateControlStates(this, System.EventArgs.Empty);

				const int INNER_CONTROLS_VSPACE = 3;
				int left = this.lblCustomMode.Left;
				int right = this.lblCustomMode.Right - 6;
				// The prefix may take at most half the row: with lblCustomMode spanning 20 to 426,
				// right becomes 420 and the cap is 200.
				int textControlWidth = (right - left) / 2;

				string path = value.GetBaseFolderPath();
				int pathWidth = TextFitting.MeasureTextWidth(path, this.lblCustomPrefix);
				// A base path measuring 250 pixels exceeds that cap, so the label is fixed at 200
				// and shows TextFitting's truncated text; a narrower path gets its exact measured
				// width.
				if (pathWidth > textControlWidth)
				{
					this.lblCustomPrefix.Width = textControlWidth;
					this.lblCustomPrefix.Text = TextFitting.TruncateText(path, this.lblCustomPrefix, TruncateFlags.KeepBoth);
				}
				else
				{
					this.lblCustomPrefix.Width = pathWidth;
					this.lblCustomPrefix.Text = path;
				}
				// The text box starts 3 pixels after the prefix and ends at the browse button: in
				// the example Left is 223 and, with an 80-pixel button, Width is 420 - 223 - 80 =
				// 117.
				this.textCustomPath.Left = left + this.lblCustomPrefix.Width + INNER_CONTROLS_VSPACE;
				this.textCustomPath.Width = right - this.textCustomPath.Left - this.btnBrowse.Width;
			}
		}

		private bool m_isGarneVio = false;
		public bool IsGarneVio
		{
			set
			{
				// Cloud backups hide the VSS options. Set this before SelectedConnection, which
				// reads m_isGarneVio when it builds the lists and block-level visibility.
				m_isGarneVio = value;
				this.chkUseVSS.Visible = !m_isGarneVio;
				this.noteForceUsingVSS.Visible = !m_isGarneVio;
			}
		}

		public override bool ForceUseVss
		{
			get { return this.chkUseVSS.Checked; }
			set { this.chkUseVSS.Checked = value; }
		}

		public override string SummaryText
		{
			get
			{
				StringBuilder sb = new StringBuilder();

				sb.Append(Properties.Resources.strBackupMode);
				if (this.rdbAdvancedMode.Checked)
				{
					sb.AppendLine(Properties.Resources.strAdvanced);
				}
				else if (this.rdbSimpleMode.Checked)
				{
					sb.AppendLine(Properties.Resources.strSimple);
				}
				else
				{
					sb.AppendLine(Properties.Resources.strCustom);
				}
				if (this.UseDifferential)
				{
					sb.Append(Product.Resources.TextListDash);
					sb.AppendLine(Properties.Resources.strUseDifferential);
				}
				if (this.ForceUseVss)
				{
					sb.Append(Product.Resources.TextListDash);
					sb.AppendLine(Properties.Resources.strAlwaysUseVSS);
				}

				return sb.ToString();
			}
		}

		public BackupMode()
		{
			InitializeComponent();

			chkUseDifferential.Checked = Product.Resources.DefaultUseBlockLevel;
			// These Visible values hold only until IsGarneVio is assigned, whose setter overwrites
			// them regardless of AllowVSS.
			this.chkUseVSS.Visible = Product.Resources.AllowVSS;
			this.noteForceUsingVSS.Visible = Product.Resources.AllowVSS;
			this.chkUseVSS.Checked = Product.Resources.DefaultUseVSS;
		}

		/// <summary>
		/// Rebuilds the four description texts from m_isGarneVio, m_showDifferential and the
		/// connection type, so it must run after all three are set; the advanced list always starts
		/// with encryption and versions, and the simple lists always get one access advantage plus
		/// encryption and versions drawbacks.
		/// </summary>
		private void UpdateAdvancedOptions()
		{
			List<string> plusListDesktop = new List<string>();
			List<string> minusListDesktop = new List<string>();

			plusListDesktop.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardAdvantageEncryption);
			plusListDesktop.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardAdvantageVersions);
			if (m_showDifferential && !m_isGarneVio)
			{
				plusListDesktop.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardAdvantageBlockLevelBackup);
			}
			
			if (m_isGarneVio)
			{
				minusListDesktop.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardDisadvantageComplicateFileStructure);
			}
			else if (this.SelectedConnection is FileSystemConnection)
			{
				minusListDesktop.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardDisadvantageEasyAccessFilesystem);
			}
			else
			{
				minusListDesktop.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardDisadvantageEasyAccess);
			}

			// string.Join puts TextListDash only between entries, so the advanced minus list,
			// which always has one entry, shows no separator.
			this.lblAdvancedModePlus.Text = string.Join(Product.Resources.TextListDash, plusListDesktop.ToArray());
			this.lblAdvancedModeMinus.Text = string.Join(Product.Resources.TextListDash, minusListDesktop.ToArray());

			List<string> plusList = new List<string>();
			List<string> minusList = new List<string>();

			if (m_isGarneVio)
			{
				plusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardAdvantageSimplifiedFileStructure);
			}
			else if (this.SelectedConnection is FileSystemConnection)
			{
				plusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardAdvantageEasyAccessFilesystem);
			}
			else if (this.SelectedConnection is S3Connection)
			{
				plusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardAdvantageEasyAccessS3);
			}
			else
			{
				plusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardAdvantageEasyAccess);
			}

			if (this.SelectedConnection is S3Connection)
			{
				minusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardDisadvantageEncryptionS3);
			}
			else
			{
				minusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardDisadvantageEncryption);
			}
			minusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardDisadvantageVersions);
			if (m_showDifferential && !m_isGarneVio)
			{
				if (this.SelectedConnection is S3Connection)
				{
					minusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardDisadvantageBlockLevelBackup5GbLimit);
				}
				else
				{
					minusList.Add(TorbeRo.Backup.Console.Properties.Resources.strBackupWizardDisadvantageBlockLevelBackup);
				}
			}

			this.lblSimpleModePlus.Text = string.Join(Product.Resources.TextListDash, plusList.ToArray());
			this.lblSimpleModeMinus.Text = string.Join(Product.Resources.TextListDash, minusList.ToArray());
		}

		private void BackupMode_MouseMove(object sender, MouseEventArgs e)
		{
		}

		#region event handlers
		/// <summary>
		/// Custom path controls are enabled only while the custom radio is checked.
		/// </summary>
		protected void UpdateControlStates(object sender, EventArgs e)
		{
			if (this.SelectedConnection is S3Connection)
			{
				this.chkUseDifferential.Enabled = true;
                // For S3 the checkbox is always enabled and only its caption switches between
                // simple (custom included) and advanced wording.
                this.chkUseDifferential.Text = rdbSimpleMode.Checked || rdbCustomPath.Checked? Properties.Resources.strCheckBoxUseBlocklevelBackupSimple: Properties.Resources.strCheckBoxUseBlocklevelBackupAdvanced;
			}
			else if (m_showDifferential)
			{
				// Otherwise it can be toggled only in advanced mode; when differential is not
				// offered, Enabled is left untouched.
				this.chkUseDifferential.Enabled = this.rdbAdvancedMode.Checked;
			}
			this.lblCustomPrefix.Enabled = this.rdbCustomPath.Checked;
			this.textCustomPath.Enabled = this.rdbCustomPath.Checked;
			this.btnBrowse.Enabled = this.rdbCustomPath.Checked;
		}

		protected virtual void BrowseCustomPath(object sender, EventArgs e)
		{
			try
			{
				Dialogs.BrowseFolder fr = new TorbeRo.Backup.Console.Dialogs.BrowseFolder();
							
					// Server and bucket come from the current connection; the trimmed text is the
					// starting folder inside that bucket.
					CloudServer server = this.m_selectedConnection.GetServer();
					CloudBucket bucket = this.m_selectedConnection.GetBucket(this.m_selectedConnection.Bucket);
					fr.SetCloudInstance(server, bucket, this.textCustomPath.Text.Trim());			

				if (fr.ShowDialog(this) == DialogResult.OK)
				{
					// The first Bucket.Length + 1 characters, the bucket name and one separator,
					// are dropped: with bucket data, data/photos/raw becomes photos/raw.
					this.textCustomPath.Text = fr.SelectedPath.Remove(0, m_selectedConnection.Bucket.Length + 1);
				}
			}
			catch (System.Exception oError)
			{
				ErrorLogger.Add2(Product.Resources.ModuleWizard, oError);
				MessageBox.Show(oError.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion event handlers

		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Advanced mode starts checked; Click binds to the virtual BrowseCustomPath, so a subclass
		/// override such as BackupModeStep's is what runs.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupMode));
			this.rdbAdvancedMode = new System.Windows.Forms.RadioButton();
			this.rdbSimpleMode = new System.Windows.Forms.RadioButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.chkUseDifferential = new System.Windows.Forms.CheckBox();
			this.chkUseVSS = new System.Windows.Forms.CheckBox();
			this.noteForceUsingVSS = new TorbeRo.Shared.Controls.NoteControl();
			this.picturePlus = new System.Windows.Forms.PictureBox();
			this.lblAdvancedModePlus = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblAdvancedModeMinus = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.lblSimpleModePlus = new System.Windows.Forms.Label();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.lblSimpleModeMinus = new System.Windows.Forms.Label();
			this.rdbCustomPath = new System.Windows.Forms.RadioButton();
			this.lblCustomPrefix = new System.Windows.Forms.Label();
			this.textCustomPath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.lblCustomMode = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.picturePlus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			this.SuspendLayout();
			// 
			// rdbAdvancedMode
			// 
			resources.ApplyResources(this.rdbAdvancedMode, "rdbAdvancedMode");
			this.rdbAdvancedMode.Checked = true;
			this.rdbAdvancedMode.Name = "rdbAdvancedMode";
			this.rdbAdvancedMode.TabStop = true;
			this.rdbAdvancedMode.UseVisualStyleBackColor = true;
			this.rdbAdvancedMode.CheckedChanged += new System.EventHandler(this.UpdateControlStates);
			// 
			// rdbSimpleMode
			// 
			resources.ApplyResources(this.rdbSimpleMode, "rdbSimpleMode");
			this.rdbSimpleMode.Name = "rdbSimpleMode";
			this.rdbSimpleMode.TabStop = true;
			this.rdbSimpleMode.UseVisualStyleBackColor = true;
			this.rdbSimpleMode.CheckedChanged += new System.EventHandler(this.UpdateControlStates);
			// 
			// toolTip
			// 
			this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
			this.toolTip.ToolTipTitle = TorbeRo.Backup.Console.Wizard.WizardPageControl.HELP_TITLE;
			this.toolTip.UseAnimation = false;
			// 
			// chkUseDifferential
			// 
			resources.ApplyResources(this.chkUseDifferential, "chkUseDifferential");
			this.chkUseDifferential.Name = "chkUseDifferential";
			this.chkUseDifferential.UseVisualStyleBackColor = true;
			// 
			// chkUseVSS
			// 
			resources.ApplyResources(this.chkUseVSS, "chkUseVSS");
			this.chkUseVSS.Name = "chkUseVSS";
			this.chkUseVSS.UseVisualStyleBackColor = true;
			// 
			// noteForceUsingVSS
			// 
			resources.ApplyResources(this.noteForceUsingVSS, "noteForceUsingVSS");
			this.noteForceUsingVSS.BackColor = System.Drawing.Color.Transparent;
			this.noteForceUsingVSS.Name = "noteForceUsingVSS";
			this.noteForceUsingVSS.TabStop = false;
			// 
			// picturePlus
			// 
			this.picturePlus.Image = global::TorbeRo.Backup.Console.Properties.Resources.plus_s;
			resources.ApplyResources(this.picturePlus, "picturePlus");
			this.picturePlus.Name = "picturePlus";
			this.picturePlus.TabStop = false;
			// 
			// lblAdvancedModePlus
			// 
			resources.ApplyResources(this.lblAdvancedModePlus, "lblAdvancedModePlus");
			this.lblAdvancedModePlus.Name = "lblAdvancedModePlus";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::TorbeRo.Backup.Console.Properties.Resources.minus_s;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// lblAdvancedModeMinus
			// 
			resources.ApplyResources(this.lblAdvancedModeMinus, "lblAdvancedModeMinus");
			this.lblAdvancedModeMinus.Name = "lblAdvancedModeMinus";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = global::TorbeRo.Backup.Console.Properties.Resources.plus_s;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// lblSimpleModePlus
			// 
			resources.ApplyResources(this.lblSimpleModePlus, "lblSimpleModePlus");
			this.lblSimpleModePlus.Name = "lblSimpleModePlus";
			// 
			// pictureBox3
			// 
			this.pictureBox3.Image = global::TorbeRo.Backup.Console.Properties.Resources.minus_s;
			resources.ApplyResources(this.pictureBox3, "pictureBox3");
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.TabStop = false;
			// 
			// lblSimpleModeMinus
			// 
			resources.ApplyResources(this.lblSimpleModeMinus, "lblSimpleModeMinus");
			this.lblSimpleModeMinus.Name = "lblSimpleModeMinus";
			// 
			// rdbCustomPath
			// 
			resources.ApplyResources(this.rdbCustomPath, "rdbCustomPath");
			this.rdbCustomPath.Name = "rdbCustomPath";
			this.rdbCustomPath.TabStop = true;
			this.rdbCustomPath.UseVisualStyleBackColor = true;
			this.rdbCustomPath.CheckedChanged += new System.EventHandler(this.UpdateControlStates);
			// 
			// lblCustomPrefix
			// 
			resources.ApplyResources(this.lblCustomPrefix, "lblCustomPrefix");
			this.lblCustomPrefix.Name = "lblCustomPrefix";
			// 
			// textCustomPath
			// 
			resources.ApplyResources(this.textCustomPath, "textCustomPath");
			this.textCustomPath.Name = "textCustomPath";
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.BrowseCustomPath);
			// 
			// lblCustomMode
			// 
			resources.ApplyResources(this.lblCustomMode, "lblCustomMode");
			this.lblCustomMode.Name = "lblCustomMode";
			// 
			// BackupMode
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblCustomMode);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.textCustomPath);
			this.Controls.Add(this.lblCustomPrefix);
			this.Controls.Add(this.lblSimpleModeMinus);
			this.Controls.Add(this.lblAdvancedModeMinus);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblSimpleModePlus);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.lblAdvancedModePlus);
			this.Controls.Add(this.picturePlus);
			this.Controls.Add(this.noteForceUsingVSS);
			this.Controls.Add(this.chkUseVSS);
			this.Controls.Add(this.chkUseDifferential);
			this.Controls.Add(this.rdbCustomPath);
			this.Controls.Add(this.rdbSimpleMode);
			this.Controls.Add(this.rdbAdvancedMode);
			this.Name = "BackupMode";
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.BackupMode_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.picturePlus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Windows Form Designer generated code
	}
}
