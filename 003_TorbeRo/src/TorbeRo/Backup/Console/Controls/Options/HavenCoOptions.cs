/*
 * Options page for a HavenCo account. It reuses the DunkelOptions page and changes only the
 * connection type it creates and its localized texts.
 */
namespace TorbeRo.Backup.Console.Controls.Options
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Backup.Engine.Cloud.Connection;
	using Properties;

	public class HavenCoOptions : DunkelOptions
	{
		private IContainer components;

		public HavenCoOptions()
		{
			InitializeComponent();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseConnection Connection
		{
			get
			{
				// Creates a HavenCoConnection when none has been assigned, so inherited code
				// reading Connection gets this service's type. Assigning null makes the next read
				// create a fresh one.
				if (m_connection == null)
				{
					m_connection = new HavenCoConnection();
				}
				return m_connection;
			}
			set { m_connection = value; }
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
			var resources = new ComponentResourceManager(typeof(HavenCoOptions));
			((ISupportInitialize)(pictureBox)).BeginInit();
			SuspendLayout();
			// 
			// prompt
			// 
			resources.ApplyResources(prompt, "prompt");
			// 
			// lblAccount
			// 
			resources.ApplyResources(lblAccount, "lblAccount");
			// 
			// lblDescription
			// 
			resources.ApplyResources(lblDescription, "lblDescription");
			// 
			// HavenCoOptions
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Name = "HavenCoOptions";
			((ISupportInitialize)(pictureBox)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
