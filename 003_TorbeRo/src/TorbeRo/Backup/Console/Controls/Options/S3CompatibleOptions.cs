namespace TorbeRo.Backup.Console.Controls.Options
{
	using System;
	using System.ComponentModel;
	using Backup.Engine.Cloud.Connection;

	/// <summary>
	/// Options panel for generic S3-compatible storage accounts.
	/// </summary>
	[System.Reflection.Obfuscation]
	public class S3CompatibleOptions : DunkelOptions
	{
		private IContainer components;

		#region Overrides

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseConnection Connection
		{
			get
			{
				// The connection is created on first read and then kept.
				return m_connection ?? (m_connection = new S3CompatibleConnection());
			}
			set
			{
				// Don't know, why but VS designer requests Connection and expects "null"
				if (value == null)
					return;

				m_connection = value;
			}
		}

		#endregion

		#region Constructors

		public S3CompatibleOptions()
		{
			InitializeComponent();
		}

		#endregion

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
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(S3CompatibleOptions));
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// lnkImport
			// 
			resources.ApplyResources(this.lnkImport, "lnkImport");
			// 
			// prompt
			// 
			resources.ApplyResources(this.prompt, "prompt");
			// 
			// lblAccount
			// 
			resources.ApplyResources(this.lblAccount, "lblAccount");
			// 
			// pictureBox
			// 
			this.pictureBox.Image = global::TorbeRo.Backup.Console.Properties.Resources.s3compatible32;
			// 
			// lblDescription
			// 
			resources.ApplyResources(this.lblDescription, "lblDescription");
			// 
			// S3CompatibleOptions
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "S3CompatibleOptions";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
