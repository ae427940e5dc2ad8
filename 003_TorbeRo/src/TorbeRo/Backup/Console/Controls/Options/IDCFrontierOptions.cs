namespace TorbeRo.Backup.Console.Controls.Options
{
	using System.ComponentModel;
	using Backup.Engine.Cloud.Connection;

	[System.Reflection.Obfuscation]
	public class IDCFrontierOptions : DunkelOptions
	{
		private IContainer components;

		public IDCFrontierOptions()
		{
			this.InitializeComponent();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseConnection Connection
		{
			get
			{
				// The connection is created on first read. Assigning null through the setter makes
				// the next read create a fresh IDCFrontierConnection.
				if (m_connection == null)
				{
					m_connection = new IDCFrontierConnection();
				}
				return m_connection;
			}
			set { m_connection = value; }
		}

		#region Event Handling

		/// <summary>
		/// Call url of service provider in default browser
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event Args</param>
		protected override void prompt_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Overrides the base link so the prompt opens this provider's site, launched in the
			// background.
			BackgroundLauncher.LaunchInBackground("http://www.idcf.jp/");
		}

		#endregion

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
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
			((System.ComponentModel.ISupportInitialize) (this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// prompt
			// 
			this.prompt.PromptText = "IDCFrontier account";
			// 
			// lblAccount
			// 
			this.lblAccount.Size = new System.Drawing.Size(108, 13);
			this.lblAccount.Text = "IDCFrontier account:";
			// 
			// lblDescription
			// 
			this.lblDescription.Text = "Setup IDCFrontier Storage account settings";
			// 
			// IDCFrontierOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "IDCFrontierOptions";
			((System.ComponentModel.ISupportInitialize) (this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
