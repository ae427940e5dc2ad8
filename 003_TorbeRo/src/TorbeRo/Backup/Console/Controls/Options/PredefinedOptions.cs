/*
 * Supplies options panels for three preset storage accounts, each extending a generic panel and
 * lazily creating its own connection type. One panel opens an account-creation link in the
 * background. Another fills a read-only endpoint box from a region list built from RegionCatalog
 * and picks the region whose endpoint prefixes the stored endpoint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Console.Dialogs.Import;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Cloud.Connection;
using System.Reflection;

namespace TorbeRo.Backup.Console.Controls.Options {
	/// <summary>
	/// Reuses the inherited panel, adding only its own connection type and sign-up link.
	/// </summary>
	public class EasyStorageOptions : DunkelOptions {
		private IContainer components;

		#region Public properties
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public override BaseConnection Connection {
			get {
				if (m_connection == null) {
					m_connection = new EasyStorageConnection();
				}
				return m_connection;
			}
			// The cast throws for any connection that is not an EasyStorageConnection.
			set { m_connection = (EasyStorageConnection)value; }
		}
		#endregion

		public EasyStorageOptions() {
			InitializeComponent();
		}

		protected override void prompt_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
			BackgroundLauncher.LaunchInBackground( Resources.EasyStorageCreateAccountLink );
		}
        
		protected override void Dispose(bool disposing) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EasyStorageOptions));
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.lnkImport, "lnkImport");
			resources.ApplyResources(this.prompt, "prompt");
			resources.ApplyResources(this.lblAccount, "lblAccount");
			this.pictureBox.Image = global::TorbeRo.Backup.Console.Properties.Resources.easyStorage32;
			resources.ApplyResources(this.lblDescription, "lblDescription");
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Name = "EasyStorageOptions";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}

	/// <summary>
	/// Adds a region combo whose selection writes the endpoint into the inherited auth-service box.
	/// </summary>
	[Obfuscation]
	public class SoftLayerOptions : OpenStackOptions {
		#region Public properties
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override BaseConnection Connection {
			get {
				return m_connection ?? ( m_connection = new SoftLayerConnection() );
			}
			// A null assignment is ignored, so the current connection stays in place.
			set {
				if( value == null ) {
					return;
				}
				m_connection = value;
			}
		}
		#endregion

		/// <summary>
		/// Combo item pairing a region with its endpoint path; the combo shows the region name.
		/// </summary>
		[Obfuscation]
		private class AccountLocationItem {
			public string Endpoint { get; private set; }
			public readonly TorbeRo.Client.Options.SoftLayerRegion Location;
			private readonly string m_name;
			public AccountLocationItem( TorbeRo.Client.Options.SoftLayerRegion location, string endpoint ) {
				Location = location;
				Endpoint = endpoint;
				m_name = Convert.ToString( location );
			}

			public override string ToString() {
				return m_name;
			}
		}

		/// <summary>
		/// Fills the region list once at construction; the field initializer runs before this body,
		/// so the list already exists.
		/// </summary>
		public SoftLayerOptions() {
			InitializeComponent();
			foreach( RegionInfo region in RegionCatalog.GetEndpoints().Values ) {
				_dataSource.Add( new AccountLocationItem( region.Region, RegionCatalog.GetEndpoints()[region.Region].Path ) );
			}
			cmbAccountLocation.DataSource = _dataSource;
			cmbAccountLocation.SelectedIndexChanged += cmbAccountLocation_SelectedIndexChanged;
		}

		protected override void InitNewConnection() {
			base.InitNewConnection();
			AccountLocationItem itemToSelect = null;

			string endpoint;
			// Cuts the stored endpoint to each item's length and compares case-insensitively, so
			// stored "abcdef" matches item "abc".
			foreach( var item in _dataSource ) {
				endpoint = txtAuthService.Text;
				if( !String.IsNullOrEmpty( endpoint ) && endpoint.Length > item.Endpoint.Length ) {
					endpoint = endpoint.Substring( 0, item.Endpoint.Length );
				}
				if( String.Compare( endpoint, item.Endpoint, StringComparison.OrdinalIgnoreCase ) == 0 ) {
					itemToSelect = item;
					break;
				}
			}
			// Falls back to the first region when nothing matches; an empty region list would
			// throw here.
			if( itemToSelect == null ) {
				itemToSelect = _dataSource[0];
			}
			cmbAccountLocation.SelectedItem = itemToSelect;
			// Called by hand so the auth-service box is rewritten with the chosen region's exact
			// endpoint.
			cmbAccountLocation_SelectedIndexChanged( null, EventArgs.Empty );
		}

		protected override void txtAccount_TextChanged( object sender, EventArgs e ) {
			base.txtAccount_TextChanged( sender, e );
		}

		private void cmbAccountLocation_SelectedIndexChanged( object sender, EventArgs e ) {
			txtAuthService.Text = ( (AccountLocationItem)cmbAccountLocation.SelectedItem ).Endpoint;
		}

		#region Dispose, InitializeComponent
		protected override void Dispose(bool disposing) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoftLayerOptions));
			this.lblAccountLocation = new System.Windows.Forms.Label();
			this.cmbAccountLocation = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.lnkProxySetting, "lnkProxySetting");
			resources.ApplyResources(this.lblAccount, "lblAccount");
			resources.ApplyResources(this.selectBucketAndPath, "selectBucketAndPath");
			this.txtAuthService.ReadOnly = true;
			resources.ApplyResources(this.warningVirtualDisk, "warningVirtualDisk");
			this.pictureBox.Image = global::TorbeRo.Backup.Console.Properties.Resources.rack32;
			resources.ApplyResources(this.lblDescription, "lblDescription");
			resources.ApplyResources(this.lblAccountLocation, "lblAccountLocation");
			this.lblAccountLocation.Name = "lblAccountLocation";
			resources.ApplyResources(this.cmbAccountLocation, "cmbAccountLocation");
			this.cmbAccountLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAccountLocation.FormattingEnabled = true;
			this.cmbAccountLocation.Name = "cmbAccountLocation";
			this.cmbAccountLocation.SelectedIndexChanged += new System.EventHandler(this.cmbAccountLocation_SelectedIndexChanged);
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblAccountLocation);
			this.Controls.Add(this.cmbAccountLocation);
			this.Name = "SoftLayerOptions";
			this.Controls.SetChildIndex(this.chkKeystoneAuthorization, 0);
			this.Controls.SetChildIndex(this.checkUseInternalUrl, 0);
			this.Controls.SetChildIndex(this.txtTenant, 0);
			this.Controls.SetChildIndex(this.lblName, 0);
			this.Controls.SetChildIndex(this.txtDisplayName, 0);
			this.Controls.SetChildIndex(this.lblUserName, 0);
			this.Controls.SetChildIndex(this.txtUserName, 0);
			this.Controls.SetChildIndex(this.lblApiKey, 0);
			this.Controls.SetChildIndex(this.txtApiKey, 0);
			this.Controls.SetChildIndex(this.lnkImport, 0);
			this.Controls.SetChildIndex(this.lblAuthService, 0);
			this.Controls.SetChildIndex(this.txtAuthService, 0);
			this.Controls.SetChildIndex(this.warningVirtualDisk, 0);
			this.Controls.SetChildIndex(this.pictureBox, 0);
			this.Controls.SetChildIndex(this.line, 0);
			this.Controls.SetChildIndex(this.lblDescription, 0);
			this.Controls.SetChildIndex(this.lblAccount, 0);
			this.Controls.SetChildIndex(this.selectBucketAndPath, 0);
			this.Controls.SetChildIndex(this.lnkProxySetting, 0);
			this.Controls.SetChildIndex(this.cmbAccountLocation, 0);
			this.Controls.SetChildIndex(this.lblAccountLocation, 0);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private IContainer components;

		private Label lblAccountLocation;
		private ComboBox cmbAccountLocation;
        private readonly List<AccountLocationItem> _dataSource = new List<AccountLocationItem>();
	}

	/// <summary>
	/// Differs from its base only in creating a ThinkOnConnection.
	/// </summary>
	public class ThinkOnOptions : DunkelOptions {
		private IContainer components;

		#region Public properties
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override BaseConnection Connection {
			get {
				if ( m_connection == null ) {
					m_connection = new ThinkOnConnection();
				}
				return m_connection;
			}
			// No cast here, so any BaseConnection is accepted.
			set { m_connection = value; }
		}
		#endregion

		public ThinkOnOptions() {
			InitializeComponent();
		}

		#region Dispose, InitializeComponent
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThinkOnOptions));
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.prompt, "prompt");
			resources.ApplyResources(this.lblAccount, "lblAccount");
			resources.ApplyResources(this.lblDescription, "lblDescription");
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "ThinkOnOptions";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
