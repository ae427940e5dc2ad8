using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// An account of an S3-compatible storage: the S3 fields and the storage's service point.
    /// </summary>
    public class DunkelOptions : S3Options
    {
        private IContainer components;
        protected Label lblServicePoint;
        protected TextBox txtServicePoint;

        public DunkelOptions()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Subclasses replace this getter; what they create must derive from
            // S3CommonConnection, since the service-point steps below cast to it.
            get { return m_connection ?? (m_connection = new DunkelConnection()); }
            set { m_connection = value; }
        }

        protected override void InitNewConnection()
        {
            // The base fills its fields first; the service point is added on top.
            base.InitNewConnection();
            txtServicePoint.Text = ((S3CommonConnection)Connection).ServicePoint;
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // Shares the key fields' handler, so editing the service point also saves the base
            // fields again.
            txtServicePoint.TextChanged += SaveAccountSettings;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            // Must mirror SubscribeEvents, or a later subscribe adds the handler twice.
            txtServicePoint.TextChanged -= SaveAccountSettings;
        }

        protected override void SaveAccountSettings(object sender, EventArgs e)
        {
            base.SaveAccountSettings(sender, e);
            ((S3CommonConnection)Connection).ServicePoint = txtServicePoint.Text.Trim();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DunkelOptions));
            lblServicePoint = new Label();
            txtServicePoint = new TextBox();
            SuspendLayout();
            resources.ApplyResources(lblServicePoint, "lblServicePoint");
            lblServicePoint.Name = "lblServicePoint";
            resources.ApplyResources(txtServicePoint, "txtServicePoint");
            txtServicePoint.Name = "txtServicePoint";
            lnkImport.Visible = false;
            Controls.Add(lblServicePoint);
            Controls.Add(txtServicePoint);
            resources.ApplyResources(this, "$this");
            Name = "DunkelOptions";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
