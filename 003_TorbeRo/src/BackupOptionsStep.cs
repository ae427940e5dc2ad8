/*
 * Presents a wizard page of per-plan backup options: compression, client-side encryption,
 * server-side encryption (SSE) and reduced redundancy storage (RRS). Configure takes a connection
 * and decides which sections are visible from the caller's requests and what the connection
 * supports, and it hides the whole page when no section applies. The owning wizard loads plan
 * values through the Set methods before the page is shown and reads them back through the Is and
 * Get methods when committing. Several of those getters also recheck connection support. Edits in
 * the encryption and SSE controls raise the step's change notification, and the summary lists only
 * the visible sections.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows.Forms;

using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.Utils;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Console.Controls.WizardControls;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Base.Encryption;
using TorbeRo.Wizard;
using TorbeRo.Shared.Controls;
using TorbeRo.S3Client.S3;
using TorbeRo.Backup.Console.Properties;

public class BackupOptionsStep : WizardStep
{
	/// <summary>
	/// Created in the constructor rather than in InitializeComponent. It holds the encryption
	/// switch, algorithm, key size, password and the secondary filename-encryption option.
	/// </summary>
	private readonly EncryptionControl encryptionControl;

	/// <summary>
	/// Visibility flags written only by Configure. Each is the caller's request combined with
	/// connection support, so all of them stay false until Configure runs.
	/// </summary>
	private bool showEnryptionStep;
	private bool showRRSStep;
	private bool showSSEStep;
	private bool showCompressionStep;

	/// <summary>
	/// Set by Configure and dereferenced by IsRrsEnabled and IsSseEnabled, so neither may be called
	/// before Configure.
	/// </summary>
	private BaseConnection connection;

	private System.ComponentModel.IContainer components;
	private TorbeRo.Backup.Console.Controls.WizardControls.RRSControl rrsControl;
	private System.Windows.Forms.CheckBox cbCompress;
	private TorbeRo.Shared.Controls.SSEOptions sseOptionsControl;
	private System.Windows.Forms.CheckBox cbUseServerSideEncryption;

	public bool HasOptions()
	{
		// Decides whether the page appears at all, because Configure assigns ShowStep from this
		// result.
		return showRRSStep || showSSEStep || showCompressionStep || showEnryptionStep;
	}

	public virtual bool IsCompressionEnabled()
	{
		return cbCompress.Checked;
	}

	public virtual void SetCompression(bool value)
	{
		cbCompress.Checked = value;
	}

	public FilesFilter GetFilesFilter()
	{
		return new FilesFilter() {FilterType = FilterTypes.NoFilter, IncludeSystemAndHidden = true};
	}

	public void SetFilesFilter(FilesFilter value)
	{
	}

	public EncryptionAlgorithm GetEncryptionAlgorithm()
	{
		return encryptionControl.GetAlgorithm();
	}

	public void SetEncryptionAlgorithm(EncryptionAlgorithm value)
	{
		encryptionControl.SetAlgorithm(value);
	}

	public int GetEncryptionKeySize()
	{
		return encryptionControl.GetKeySize();
	}

	public void SetEncryptionKeySize(int value)
	{
		encryptionControl.SetKeySize(value);
	}

	public string GetEncryptionPassword()
	{
		return encryptionControl.GetPassword();
	}

	public void SetEncryptionPassword(string value)
	{
		encryptionControl.SetPassword(value);
	}
	
	public override string SummaryText
	{
		get
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			
			// The header appears only when at least one section is visible. Compression and
			// encryption lines report enabled or disabled, while the SSE and RRS lines appear only
			// when those options are actually on.
			if (HasOptions())
			{
				sb.AppendFormat(Resources.strBackupOptions);
				sb.AppendLine();
			}

			if (showCompressionStep)
			{
				sb.Append(Localization.StringTable.Indent());
				sb.AppendFormat(Resources.strCompressionSummary, DisplayFormatter.GetEnabledText(IsCompressionEnabled()));
				sb.AppendLine();
			}

			if (showEnryptionStep)
			{
				sb.Append(Localization.StringTable.Indent());
				sb.AppendFormat(Resources.strEncryption, DisplayFormatter.GetEnabledText(encryptionControl.IsEncryptionEnabled()));
				sb.AppendLine();

				if (encryptionControl.IsEncryptionEnabled())
				{
					sb.AppendFormat(Localization.StringTable.IndentIndentSummaryFormat(), Resources.strEncryptionAlgorithm, encryptionControl.GetKeySizeText());
					sb.AppendLine();
				}
			}

			if (showSSEStep && IsSseEnabled())
			{
				sb.AppendFormat(Localization.StringTable.IndentSummaryFormat(), Resources.summaryUseServerSideEncryption);
				sb.AppendLine();
			}

			if (showRRSStep && IsRrsEnabled())
			{
				sb.AppendFormat(Localization.StringTable.IndentSummaryFormat(), Resources.strUseReducedRedundancyStorage);
				sb.AppendLine();
			}

			return sb.ToString();
		}
	}

	public override bool IsValid
	{
		get
		{
			// The SSE selector is validated only outside console mode, where it is the visible
			// control. Console mode uses a plain checkbox, which has nothing to validate.
			if (!FeatureFlags.IsConsoleMode() && showSSEStep && !sseOptionsControl.IsValid)
			{
				return false;
			}
			return encryptionControl.ArePasswordsValid() && base.IsValid;
		}
	}
	
	//RRS
	public bool IsRrsEnabled()
	{
		// The checkbox alone is not enough: a connection without RRS support reports false even
		// when the box is checked.
		return rrsControl.IsChecked() && connection.IsSupportRRS;
	}
	
	public void SetRrsEnabled(bool value)
	{
		rrsControl.SetChecked(value);
	}
	
	//SSE
	public bool IsSseEnabled()
	{
		// Console mode reads the plain checkbox. Otherwise any selector value other than None
		// counts as enabled.
		if (FeatureFlags.IsConsoleMode())
			return showSSEStep && connection.IsSupportSSE && cbUseServerSideEncryption.Checked;

		return showSSEStep && connection.IsSupportSSE && sseOptionsControl.ServerSideEncryption != ServerSideEncryption.None;
	}

	public string GetSseKmsKeyId()
	{
		// Returns a key id only for KMS-based encryption. Console mode, disabled SSE and the
		// AWS_S3 choice all yield an empty string.
		if (FeatureFlags.IsConsoleMode())
			return string.Empty;
		
		if (!IsSseEnabled())
			return string.Empty;

		if (sseOptionsControl.ServerSideEncryption == ServerSideEncryption.AWS_S3)
			return string.Empty;
		
		return sseOptionsControl.KMSKeyId;
	}
	
	//Encryptioin
	public bool IsFilenameEncryptionEnabled()
	{
		return encryptionControl.IsSecondaryChecked();
	}

	public void SetFilenameEncryption(bool value)
	{
		encryptionControl.SetSecondaryChecked(value);
	}

	public bool IsEncryptionEnabled()
	{
		return encryptionControl.IsEncryptionEnabled();
	}

	public void SetEncryptionEnabled(bool value)
	{
		encryptionControl.SetEncryptionEnabled(value);
	}
	
	public BackupOptionsStep ()
	{
		InitializeComponent();
		// Hooking AddChanged makes edits inside the encryption control raise this step's
		// OnChanged, which lets the wizard recheck IsValid.
		encryptionControl = new TorbeRo.Backup.Console.Controls.WizardControls.EncryptionControl ();
		encryptionControl.Dock = DockStyle.Top;
		encryptionControl.Padding = new Padding(0, 10, 0, 0);
		encryptionControl.AutoSize = true;
		encryptionControl.TabIndex = 1;
		encryptionControl.AddChanged(OnItemChanged);
		Controls.Add (encryptionControl);
		cbCompress.SendToBack();
		Title = Resources.strFilesForCompressTitle;
		Description = Resources.strFilesForCompressDescription;
	}

	public void Configure(BaseConnection connection, bool showEncryption, bool filenameEncryption, bool useCompression, bool showRrs = true, bool showSse = true)
	{
		this.connection = connection;
		// A section is shown only if it was both requested and supported. For example, showRrs
		// true on a connection whose IsSupportRRS is false leaves the RRS control hidden.
		this.showRRSStep = this.connection.IsSupportRRS ? showRrs : false;
		rrsControl.Visible = this.showRRSStep;
		this.showSSEStep = this.connection.IsSupportSSE ? showSse : false;
		// Console mode swaps the SSE selector for a simple checkbox. At most one of the two
		// becomes visible, and only when the SSE section is shown.
		if (FeatureFlags.IsConsoleMode())
		{
			sseOptionsControl.Visible = false;
			cbUseServerSideEncryption.Visible = this.showSSEStep;
		}
		else
		{
			sseOptionsControl.Visible = this.showSSEStep;

			cbUseServerSideEncryption.Visible = false;
		}
		
		this.showCompressionStep = useCompression && connection.IsSupportCompression;
		cbCompress.Visible = this.showCompressionStep;
		this.showEnryptionStep = showEncryption && this.connection.IsSupportEncryption;
		encryptionControl.Visible = this.showEnryptionStep;
		// Filename encryption needs the caller's flag, a valid license and connection support all
		// at once.
		encryptionControl.SetSecondaryAvailable(filenameEncryption && FeatureFlags.IsLicenseValid() && connection.IsSupportFilenameEncyption);
		ShowStep = HasOptions();
	}

	public void SetSseOptions(bool useSSE, string ssekmsKeyID)
	{
		if (FeatureFlags.IsConsoleMode())
		{
			cbUseServerSideEncryption.Checked = useSSE;
			return;
		}
		
		// The key id is stored even when SSE is off, but GetSseKmsKeyId returns it only in KMS
		// mode.
		sseOptionsControl.KMSKeyId = ssekmsKeyID;
		if (useSSE)
		{
			// Mirrors GetSseKmsKeyId. SetSseOptions(true, null) selects AWS_S3, and a later
			// GetSseKmsKeyId returns an empty string. A non-empty key id selects AWS_KMS and comes
			// back unchanged.
			sseOptionsControl.ServerSideEncryption = string.IsNullOrEmpty(ssekmsKeyID)
				? ServerSideEncryption.AWS_S3
				: ServerSideEncryption.AWS_KMS;
		}
		else
		{
			sseOptionsControl.ServerSideEncryption = ServerSideEncryption.None;
		}
	}

	/// <summary>
	/// Shared handler for both the encryption control and the SSE selector.
	/// </summary>
	private void OnItemChanged(object sender, EventArgs e)
	{
		OnChanged();
	}

	protected override void Dispose( bool disposing )
	{
		if (disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}
	
	#region Windows Form Designer generated code
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupOptionsStep));
		this.rrsControl = new TorbeRo.Backup.Console.Controls.WizardControls.RRSControl();
		this.cbCompress = new System.Windows.Forms.CheckBox();
		this.sseOptionsControl = new TorbeRo.Shared.Controls.SSEOptions();
		this.cbUseServerSideEncryption = new System.Windows.Forms.CheckBox();
		this.SuspendLayout();
		// 
		// rrsControl
		// 
		resources.ApplyResources(this.rrsControl, "rrsControl");
		this.rrsControl.Name = "rrsControl";
		this.rrsControl.SetChecked(false);
		// 
		// cbCompress
		// 
		resources.ApplyResources(this.cbCompress, "cbCompress");
		this.cbCompress.Name = "cbCompress";
		this.cbCompress.UseVisualStyleBackColor = true;
		// 
		// sseOptionsControl
		// 
		resources.ApplyResources(this.sseOptionsControl, "sseOptionsControl");
		this.sseOptionsControl.Name = "sseOptionsControl";
		this.sseOptionsControl.OnSSEChange += new System.EventHandler(this.OnItemChanged);
		// 
		// cbUseServerSideEncryption
		// 
		resources.ApplyResources(this.cbUseServerSideEncryption, "cbUseServerSideEncryption");
		this.cbUseServerSideEncryption.Name = "cbUseServerSideEncryption";
		this.cbUseServerSideEncryption.UseVisualStyleBackColor = true;
		// 
		// CompressEncryptionStep
		// 
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.rrsControl);
		this.Controls.Add(this.sseOptionsControl);
		this.Controls.Add(this.cbUseServerSideEncryption);
		this.Controls.Add(this.cbCompress);
		this.Name = "CompressEncryptionStep";
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
}
