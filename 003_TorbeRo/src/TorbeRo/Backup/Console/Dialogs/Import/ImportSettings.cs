using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Dialogs.Import
{
    /// <summary>
    /// Imports an account from the settings file of the free or the PRO edition. The file holds one element per
    /// kind of account, named in its "name" attribute (with the key's "iv" attribute when its values are
    /// protected); the subclass knows its kind's name and builds the connection from the element.
    /// </summary>
    public class ImportSettings : BaseDialog
    {
        protected PictureBox pictureBox;
        protected RadioButton rbFromFreeware;
        protected RadioButton rbFromPRO;
        private BaseConnection m_importedConnection;

        public ImportSettings()
        {
            InitializeComponent();
            // OK closes from its handler, as in AccountDialog.
            btnOK.DialogResult = DialogResult.None;
            btnOK.Click += OnOK;
        }

        protected virtual string freeVersionPath
        {
            get { return string.Empty; }
        }

        protected virtual string proVersionPath
        {
            get { return string.Empty; }
        }

        protected virtual bool IsGoogleProduct(string CloudName)
        {
            return false;
        }

        protected virtual BaseConnection CreateConnection(XmlDocument doc, XmlNode node, string ivString)
        {
            return null;
        }

        /// <summary>
        /// The text of the element's child of that name, or null without one.
        /// </summary>
        protected static string Read(XmlNode node, string name)
        {
            XmlNode value = node.SelectSingleNode(name);
            return value == null ? null : value.InnerText;
        }

        /// <summary>
        /// The values are kept as the settings file stores them.
        /// </summary>
        protected string GetValue(XmlDocument doc, string text)
        {
            return text;
        }

        /// <summary>
        /// Offers each edition whose settings file exists, the free one first.
        /// </summary>
        public void Init()
        {
            rbFromFreeware.Enabled = File.Exists(freeVersionPath);
            rbFromPRO.Enabled = File.Exists(proVersionPath);
            rbFromFreeware.Checked = rbFromFreeware.Enabled;
            rbFromPRO.Checked = !rbFromFreeware.Enabled && rbFromPRO.Enabled;
            btnOK.Enabled = rbFromFreeware.Enabled || rbFromPRO.Enabled;
        }

        public void InitImportConnection()
        {
            Init();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseConnection ImportedConnection
        {
            get { return m_importedConnection; }
        }

        /// <summary>
        /// Reads the chosen edition's file; without an account of this kind the dialog stays open.
        /// </summary>
        public BaseConnection Import()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(rbFromPRO.Checked ? proVersionPath : freeVersionPath);
            foreach (XmlElement node in doc.SelectNodes("//*[@name]"))
            {
                if (IsGoogleProduct(node.GetAttribute("name")))
                {
                    m_importedConnection = CreateConnection(doc, node, node.GetAttribute("iv"));
                    break;
                }
            }
            return m_importedConnection;
        }

        private void OnOK(object sender, EventArgs e)
        {
            DialogResult = Import() == null ? DialogResult.None : DialogResult.OK;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportSettings));
            pictureBox = new PictureBox();
            rbFromFreeware = new RadioButton();
            rbFromPRO = new RadioButton();
            ((ISupportInitialize)(pictureBox)).BeginInit();
            SuspendLayout();
            resources.ApplyResources(pictureBox, "pictureBox");
            pictureBox.Name = "pictureBox";
            pictureBox.TabStop = false;
            resources.ApplyResources(rbFromFreeware, "rbFromFreeware");
            rbFromFreeware.Name = "rbFromFreeware";
            resources.ApplyResources(rbFromPRO, "rbFromPRO");
            rbFromPRO.Name = "rbFromPRO";
            foreach (Control control in new Control[] { ButtonsPanel, bottomLine, btnOK, btnCancel }) resources.ApplyResources(control, control.Name);
            Controls.Add(pictureBox);
            Controls.Add(rbFromFreeware);
            Controls.Add(rbFromPRO);
            resources.ApplyResources(this, "$this");
            Name = "ImportSettings";
            ((ISupportInitialize)(pictureBox)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
