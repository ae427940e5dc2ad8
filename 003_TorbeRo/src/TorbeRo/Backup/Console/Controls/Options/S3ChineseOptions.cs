namespace TorbeRo.Backup.Console.Controls.Options
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Backup.Engine.Cloud.Connection;
	using Properties;
	/// <summary>
	/// Options panel for the S3ChineseConnection provider, built on S3Options with its own provider
	/// link.
	/// </summary>
	public class S3ChineseOptions : S3Options
	{
		private IContainer components;

		public S3ChineseOptions()
		{
			InitializeComponent();
		}

		#region Event Handling

		/// <summary>
		/// Call url of service provider in default browser
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event Args</param>
		protected override void prompt_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The provider address comes from resources, so it can change without touching code.
			BackgroundLauncher.LaunchInBackground(Resources.strUrlS3ChineseProvider);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseConnection Connection
		{
			get
			{
				// m_connection is filled in before deferring to the base getter, so the base
				// getter sees an S3ChineseConnection rather than whatever it would create itself.
				if (m_connection == null)
				{
					m_connection = new S3ChineseConnection();
				}
				return base.Connection;
			}
			set { base.Connection = value; }
		}

		#endregion

		private void S3ChineseOptions_Load(object sender, EventArgs e)
		{

		}

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(S3ChineseOptions));
			warningVirtualDisk.SuspendLayout();
			((ISupportInitialize)(pictureVirtualDisk)).BeginInit();
			((ISupportInitialize)(pictureBox)).BeginInit();
			SuspendLayout();
			// 
			// lnkImport
			// 
			resources.ApplyResources(lnkImport, "lnkImport");
			// 
			// prompt
			// 
			resources.ApplyResources(prompt, "prompt");
			// 
			// lblAccount
			// 
			resources.ApplyResources(lblAccount, "lblAccount");
			// 
			// selectBucketAndPath
			// 
			this.selectBucketAndPath.Load += S3ChineseOptions_Load;
			// 
			// lblDescription
			// 
			resources.ApplyResources(lblDescription, "lblDescription");
			// 
			// S3ChineseOptions
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Name = "S3ChineseOptions";
			warningVirtualDisk.ResumeLayout(false);
			warningVirtualDisk.PerformLayout();
			((ISupportInitialize)(pictureVirtualDisk)).EndInit();
			((ISupportInitialize)(pictureBox)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
