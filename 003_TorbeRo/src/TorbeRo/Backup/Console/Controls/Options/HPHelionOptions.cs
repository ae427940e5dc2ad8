/*
 * Options page for an HP Helion account. It reuses the OpenStack page and changes only the
 * connection type it creates, its image and its localized texts.
 */
namespace TorbeRo.Backup.Console.Controls.Options
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Backup.Engine.Cloud.Connection;
	using Properties;

	public class HPHelionOptions : OpenStackOptions
	{
		private IContainer components;

		public HPHelionOptions()
		{
			InitializeComponent();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseConnection Connection
		{
			get
			{
				// Creates an HPHelionConnection when none has been assigned, so inherited code
				// reading Connection gets this service's type. Assigning null makes the next read
				// create a fresh one.
				if (m_connection == null)
				{
					m_connection = new HPHelionConnection();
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
			var resources = new ComponentResourceManager(typeof(HPHelionOptions));
			warningVirtualDisk.SuspendLayout();
			((ISupportInitialize)(pictureVirtualDisk)).BeginInit();
			((ISupportInitialize)(pictureBox)).BeginInit();
			SuspendLayout();
			// 
			// lblAccount
			// 
			resources.ApplyResources(lblAccount, "lblAccount");
			// 
			// lnkImport
			// 
			resources.ApplyResources(lnkImport, "lnkImport");
			// 
			// pictureBox
			// 
			pictureBox.Image = Properties.Resources.hpcloud32;
			// 
			// lblDescription
			// 
			resources.ApplyResources(lblDescription, "lblDescription");
			// 
			// HPHelionOptions
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Name = "HPHelionOptions";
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
