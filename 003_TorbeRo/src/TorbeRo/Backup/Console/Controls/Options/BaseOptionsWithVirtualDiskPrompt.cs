/*
 * Adds two things to the base options page: a virtual disk warning panel, whose link switches the
 * attached tab control to the tab named "tabVirtualDisk", and a connection whose IsValid result
 * decides the page's validity. PreInit runs a fixed sequence of unsubscribe, create a new
 * connection, then subscribe, and each step is left empty for derived pages to fill in.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    [Obfuscation]
    public class BaseOptionsWithVirtualDiskPrompt : BaseOptions
    {
        private IContainer components;
        protected Panel warningVirtualDisk;
        protected PictureBox pictureVirtualDisk;
        protected LinkLabel lnkVirtualDisk;

        public BaseOptionsWithVirtualDiskPrompt()
        {
            InitializeComponent();
        }

        protected BaseConnection m_connection;
        [Localizable(false), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual BaseConnection Connection
        {
            get
            {
                return m_connection;
            }
            set
            {
                m_connection = value;
            }
        }

        private void warningVirtualDisk_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // CustomTabControl must be attached before the link is clicked; the tab is chosen by
            // its name.
            CustomTabControl.SelectTab("tabVirtualDisk");
        }

        protected virtual void InitNewConnection()
        {
        }

        protected virtual void SubscribeEvents()
        {
        }

        protected virtual void UnsubscribeEvents()
        {
        }

        [Localizable(false), Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsValid
        {
            get
            {
                // Connection must be set before IsValid is read. A failed check stores the
                // missing-account text for HandleStateChanged to show. A passing check leaves any
                // earlier message in m_errorMessage.
                bool isValid = Connection.IsValid();
                if (!isValid) {
                    m_errorMessage = Resources.strAccountIsNotSpecified;
                }
                return isValid;
            }

        }

        /// <summary>
        /// Unsubscribing runs while the old connection is still current, and subscribing runs after
        /// InitNewConnection has replaced it. Because the method is sealed, derived pages cannot
        /// change this order.
        /// </summary>
        public sealed override void PreInit()
        {
            UnsubscribeEvents();
            InitNewConnection();
            SubscribeEvents();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseOptionsWithVirtualDiskPrompt));
            this.warningVirtualDisk = new Panel();
            this.lnkVirtualDisk = new LinkLabel();
            this.pictureVirtualDisk = new PictureBox();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.warningVirtualDisk.SuspendLayout();
            ((ISupportInitialize)(this.pictureVirtualDisk)).BeginInit();
            this.SuspendLayout();
            // 
            // warningVirtualDisk
            // 
            resources.ApplyResources(this.warningVirtualDisk, "warningVirtualDisk");
            this.warningVirtualDisk.Controls.Add(this.lnkVirtualDisk);
            this.warningVirtualDisk.Controls.Add(this.pictureVirtualDisk);
            this.warningVirtualDisk.Name = "warningVirtualDisk";
            // 
            // lnkVirtualDisk
            // 
            resources.ApplyResources(this.lnkVirtualDisk, "lnkVirtualDisk");
            this.lnkVirtualDisk.Name = "lnkVirtualDisk";
            this.lnkVirtualDisk.TabStop = true;
            this.lnkVirtualDisk.UseCompatibleTextRendering = true;
            this.lnkVirtualDisk.LinkClicked += new LinkLabelLinkClickedEventHandler(this.warningVirtualDisk_LinkClicked);
            // 
            // pictureVirtualDisk
            // 
            resources.ApplyResources(this.pictureVirtualDisk, "pictureVirtualDisk");
            this.pictureVirtualDisk.Image = Resources.VirtualDisk;
            this.pictureVirtualDisk.Name = "pictureVirtualDisk";
            this.pictureVirtualDisk.TabStop = false;
            // 
            // BaseOptionsWithVirtualDiskPrompt
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.warningVirtualDisk);
            this.Name = "BaseOptionsWithVirtualDiskPrompt";
            this.Controls.SetChildIndex(this.warningVirtualDisk, 0);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.line, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.warningVirtualDisk.ResumeLayout(false);
            this.warningVirtualDisk.PerformLayout();
            ((ISupportInitialize)(this.pictureVirtualDisk)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
