/*
 * A base wizard page control that shows a banner image, a description label and a divider line,
 * and provides the change, validity and save hooks that derived option pages override. Derived
 * pages announce edits through RaiseChanged or the IsChanged setter, and both call the handlers
 * registered with AddStateChanged. Once a tab control is attached through CustomTabControl, the
 * page listens to its selection changes. HandleStateChanged reacts only while that tab control has
 * focus and the page is invalid: it shows m_errorMessage, sets SuppressSelection and sets
 * PendingTab to this page's TabPage.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Properties;

namespace TorbeRo.Backup.Console.Controls.Options
{
    public class BaseOptions : UserControl, IWizardPage
    {
        protected bool m_changed;
        protected string m_errorMessage = String.Empty;
        protected SilentTabControl m_customTabControl;
        private EventHandler Changed;
        private IContainer components;
        protected PictureBox pictureBox;
        protected Label lblDescription;
        protected Label line;

        public BaseOptions()
        {
            InitializeComponent();
        }

        #region IWizardPage Members

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false), Browsable(false)]
        public Image LeftBannerImage
        {
            get { return pictureBox.Image; }
            set { pictureBox.Image = value; }
        }

        public SilentTabControl CustomTabControl
        {
            get
            {
                return m_customTabControl;
            }
            set
            {
                // A null value is ignored, so any tab control already attached stays attached.
                // Each non-null assignment adds one more subscription, so assigning the same
                // control twice runs HandleSelectedIndexChanged twice per selection change.
                if (value == null) { return; }
                m_customTabControl = value;
                m_customTabControl.SelectedIndexChanged += HandleSelectedIndexChanged;

            }

        }

        public TabPage TabPage { get; set; }

        public void AddStateChanged(EventHandler handler)
        {
            Changed += handler;
        }

        public void RemoveStateChanged(EventHandler handler)
        {
            Changed -= handler;
        }

        /// <summary>
        /// Notifies listeners every time it is called, whether or not m_changed is set.
        /// </summary>
        protected void RaiseChanged()
        {

            if (Changed != null) {
                Changed(this, EventArgs.Empty);
            }
        }

        public virtual bool IsChanged {
            get { return m_changed; }
            set
            {
                m_changed = value;
                // Only setting the flag to true notifies listeners; setting it to false clears the
                // flag without an event.
                if (m_changed && Changed != null) {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The base page is always valid; an override that returns false should also set
        /// m_errorMessage, because HandleStateChanged shows that text.
        /// </summary>
        public virtual bool IsValid {get {return true;}}

        public virtual void Save(){}

        /// <summary>
        /// Declared with new, so it hides Control.Validate instead of overriding it; a call through
        /// a Control reference does not reach this method.
        /// </summary>
        public new virtual bool Validate(){return true;}

        public virtual void InitializeControls()
        {
            m_cancel = true;
        }

        public virtual string ErrorMessage {get {return m_errorMessage;}}


        public virtual void PreInit()
        {
        }

        public virtual bool IsInit
        {
            get
            {
                return m_init;
            }
            set
            {
                m_init = value;
            }
        }

        protected bool m_init;

        public virtual bool IsSaveInBackground
        {
            get
            {
                return false;
            }
        }
        #endregion

        protected bool m_cancel;
        protected bool m_isValid;
        protected string m_actionIfInvalid;

        public virtual void SetFocusToInvalidControl()
        {
        }

        public virtual void SetFocusTo(string controlName)
        {
        }

        public virtual void HandleStateChanged(object sender, EventArgs e)
        {
            // CustomTabControl must be assigned before this handler runs, because it is read here
            // first.
            if (!m_customTabControl.Focused) { return; }
            if (IsValid) { return; }
            // ParentForm must be non-null here, because its Text is used as the message box
            // caption.
            MessageBox.Show(ParentForm, m_errorMessage, ParentForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            m_customTabControl.SuppressSelection = true;
            m_customTabControl.PendingTab = TabPage;
        }

        public virtual void HandleSelectedIndexChanged(object sender, EventArgs e)
        {
            // m_isValid starts as false and nothing in this class sets it, so unless a derived
            // page does, every selection change calls SetFocusToInvalidControl.
            if (m_isValid) { return; }
            SetFocusToInvalidControl();
        }


        public virtual void SaveInBackground(object sender, DoWorkEventArgs e)
        {
        }

        public virtual void SaveCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Control names and resource keys come from Localization.StringTable. The add order
        /// lblDescription, line, pictureBox sets the initial child order of the three controls.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseOptions));
            this.pictureBox = new PictureBox();
            this.line = new Label();
            this.lblDescription = new Label();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Resources.options;
            resources.ApplyResources(this.pictureBox, Localization.StringTable.PictureBoxName());
            this.pictureBox.Name = Localization.StringTable.PictureBoxName();
            this.pictureBox.TabStop = false;
            // 
            // line
            // 
            resources.ApplyResources(this.line, Localization.StringTable.LineName());
            this.line.BorderStyle = BorderStyle.Fixed3D;
            this.line.Name = Localization.StringTable.LineName();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, Localization.StringTable.DescriptionName());
            this.lblDescription.Name = Localization.StringTable.DescriptionName();
            // 
            // BaseOptions
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.line);
            this.Controls.Add(this.pictureBox);
            resources.ApplyResources(this, Localization.StringTable.ResourceRootName());
            this.Name = Localization.StringTable.ControlName();
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
