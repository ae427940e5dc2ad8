/*
 * Options page that edits two bandwidth limits and an optional time-based bandwidth schedule held
 * in EngineSettings.Instance. PreInit copies the settings into the controls, and Validate writes
 * them back. Each list view item carries its BandwidthSchedule in Tag; the Add and Edit dialogs
 * create or replace those tags. Validate rebuilds the settings schedule from the tags in list
 * order. PreInit appends to the list view without clearing it first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Dialogs;
using TorbeRo.Backup.Engine;
using TorbeRo.Base.Schedule;
using TorbeRo.Shared.Controls;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// Options for bandwidth component
    /// </summary>
    public class BandwidthOptions : BaseOptions
    {
        private IContainer components;
        private BandwidthFlatControl m_MaxBandwidthFlatControl;
        private BandwidthFlatControl m_bandwidthFlatControl;
        private CheckBox m_UseBandwidthScheduleCheckBox;
        private Button m_AddButton;
        private Button m_EditButton;
        private Button m_DeleteButton;
        private ListView m_ScheduleListView;

        /// <summary>
        /// Initialization state
        /// </summary>
        public override bool IsInit
        {
            // Always reports the page as initialised.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Change state
        /// </summary>
        public override bool IsChanged
        {
            // Always true, so the page is treated as changed whether or not anything was edited.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Validation state
        /// </summary>
        public override bool IsValid
        {
            get
            {
                // Sets the base-class flag as well as returning true; this page has no invalid
                // state.
                m_isValid = true;
                return true;
            }
        }

        public BandwidthOptions()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Set current values
        /// </summary>
        public override void PreInit()
        {
            // Unlimited is the inverse of the engine's enabled flag, and the speed is loaded even
            // while limiting is off.
            m_MaxBandwidthFlatControl.Unlimited = !EngineSettings.Instance.Bandwidth.BandwidthLimitEnabled;
            m_MaxBandwidthFlatControl.MaxSpeed = EngineSettings.Instance.Bandwidth.BandwidthLimit;

            m_bandwidthFlatControl.Unlimited = !EngineSettings.Instance.Bandwidth.BandwidthLocalLimitEnabled;
            m_bandwidthFlatControl.MaxSpeed = EngineSettings.Instance.Bandwidth.BandwidthLocalLimit;

            // Setting Checked raises CheckedChanged only when the value actually changes, so the
            // enable rules are applied explicitly at the end.
            m_UseBandwidthScheduleCheckBox.Checked = EngineSettings.Instance.UseBandwidthSchedule;

            ListViewItem newItem;
            foreach (BandwidthSchedule schedule in EngineSettings.Instance.BandwidthSchedule)
            {
                newItem = new ListViewItem(schedule.ToString());
                newItem.Tag = schedule;
                m_ScheduleListView.Items.Add(newItem);
            }

            OnSelectedIndexChanged();
        }

        /// <summary>
        /// Collect data
        /// </summary>
        public override bool Validate()
        {
            // A limit value is written only when limiting is enabled. For example, with a stored
            // limit of 500 and Unlimited selected, the enabled flag becomes false and the limit
            // stays 500.
            EngineSettings.Instance.Bandwidth.BandwidthLimitEnabled = !m_MaxBandwidthFlatControl.Unlimited;
            if(EngineSettings.Instance.Bandwidth.BandwidthLimitEnabled)
            {
                EngineSettings.Instance.Bandwidth.BandwidthLimit = m_MaxBandwidthFlatControl.MaxSpeed;
            }

            EngineSettings.Instance.Bandwidth.BandwidthLocalLimitEnabled = !m_bandwidthFlatControl.Unlimited;
            if (EngineSettings.Instance.Bandwidth.BandwidthLocalLimitEnabled)
            {
                EngineSettings.Instance.Bandwidth.BandwidthLocalLimit = m_bandwidthFlatControl.MaxSpeed;
            }

            EngineSettings.Instance.UseBandwidthSchedule = m_UseBandwidthScheduleCheckBox.Checked;
            // The settings list is replaced wholesale, so schedules deleted in the list view
            // disappear and the order follows the list.
            EngineSettings.Instance.BandwidthSchedule.Clear();
            foreach (ListViewItem item in m_ScheduleListView.Items)
            {
                EngineSettings.Instance.BandwidthSchedule.Add((BandwidthSchedule)item.Tag);
            }
            // Always returns true, even when nothing was changed.
            return true;
        }

        private void OnAddButtonClick(object sender, System.EventArgs e)
        {
            var form = new BandwidthScheduleForm();

            // A new item is added only when the dialog returns OK; cancelling leaves the list
            // untouched.
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                var bandwithSchedule = form.Schedule;

                var newItem = new ListViewItem(bandwithSchedule.ToString());
                newItem.Tag = bandwithSchedule;
                m_ScheduleListView.Items.Add(newItem);
            }
        }

        private void OnEditButtonClick(object sender, System.EventArgs e)
        {
            if (m_ScheduleListView.SelectedItems.Count > 0)
            {
                var form = new BandwidthScheduleForm();
                // MultiSelect is off, so the first selected item is the only one; the dialog
                // starts from that item's schedule, and on OK both the text and the tag are
                // replaced.
                form.Schedule = (BandwidthSchedule)m_ScheduleListView.SelectedItems[0].Tag;
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    var schedule = form.Schedule;
                    m_ScheduleListView.SelectedItems[0].Text = schedule.ToString();
                    m_ScheduleListView.SelectedItems[0].Tag = schedule;
                }
            }
        }

        private void m_ScheduleListView_DoubleClick(object sender, System.EventArgs e)
        {
            // Reuses the edit path, which does nothing when no item is selected.
            OnEditButtonClick(this, EventArgs.Empty);
        }

        private void OnDeleteButtonClick(object sender, System.EventArgs e)
        {
            if (m_ScheduleListView.SelectedItems.Count > 0)
            {
                // The removal affects only the list view until Validate copies it into the
                // settings.
                m_ScheduleListView.Items.Remove(m_ScheduleListView.SelectedItems[0]);
            }
        }

        private void OnSelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnSelectedIndexChanged();
        }

        /// <summary>
        /// With the schedule checkbox off, the list and all three buttons are disabled. With it on,
        /// Add and the list are enabled, while Edit and Delete need a selected item.
        /// </summary>
        private void OnSelectedIndexChanged()
        {
            if (m_UseBandwidthScheduleCheckBox.Checked)
            {
                m_AddButton.Enabled = true;
                m_EditButton.Enabled = true;
                m_DeleteButton.Enabled = true;
                m_ScheduleListView.Enabled = true;
                m_EditButton.Enabled = m_ScheduleListView.SelectedItems.Count > 0;
                m_DeleteButton.Enabled = m_ScheduleListView.SelectedItems.Count > 0;
            }
            else
            {
                m_AddButton.Enabled = false;
                m_EditButton.Enabled = false;
                m_DeleteButton.Enabled = false;
                m_ScheduleListView.Enabled = false;
                m_EditButton.Enabled = false;
                m_DeleteButton.Enabled = false;
            }
            
        }

        /// <summary>
        /// Toggling the checkbox re-applies the same enable rules as a selection change.
        /// </summary>
        private void OnCheckedChanged(object sender, System.EventArgs e)
        {
            OnSelectedIndexChanged();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BandwidthOptions));
            this.m_MaxBandwidthFlatControl = new BandwidthFlatControl();
            this.m_bandwidthFlatControl = new BandwidthFlatControl();
            this.m_UseBandwidthScheduleCheckBox = new System.Windows.Forms.CheckBox();
            this.m_AddButton = new System.Windows.Forms.Button();
            this.m_EditButton = new System.Windows.Forms.Button();
            this.m_DeleteButton = new System.Windows.Forms.Button();
            this.m_ScheduleListView = new System.Windows.Forms.ListView();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            // 
            // m_MaxBandwidthFlatControl
            // 
            resources.ApplyResources(this.m_MaxBandwidthFlatControl, "m_MaxBandwidthFlatControl");
            this.m_MaxBandwidthFlatControl.DefaultMaxSpeed = 1000;
            this.m_MaxBandwidthFlatControl.MaxSpeed = 1000;
            this.m_MaxBandwidthFlatControl.Name = "m_MaxBandwidthFlatControl";
            this.m_MaxBandwidthFlatControl.Unlimited = true;
            // 
            // m_bandwidthFlatControl
            // 
            resources.ApplyResources(this.m_bandwidthFlatControl, "m_bandwidthFlatControl");
            this.m_bandwidthFlatControl.DefaultMaxSpeed = 1000;
            this.m_bandwidthFlatControl.MaxSpeed = 1000;
            this.m_bandwidthFlatControl.Name = "m_bandwidthFlatControl";
            this.m_bandwidthFlatControl.Unlimited = true;
            // 
            // m_UseBandwidthScheduleCheckBox
            // 
            resources.ApplyResources(this.m_UseBandwidthScheduleCheckBox, "m_UseBandwidthScheduleCheckBox");
            this.m_UseBandwidthScheduleCheckBox.Name = "m_UseBandwidthScheduleCheckBox";
            this.m_UseBandwidthScheduleCheckBox.UseVisualStyleBackColor = true;
            this.m_UseBandwidthScheduleCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckedChanged);
            // 
            // m_AddButton
            // 
            resources.ApplyResources(this.m_AddButton, "m_AddButton");
            this.m_AddButton.Name = "m_AddButton";
            this.m_AddButton.UseVisualStyleBackColor = true;
            this.m_AddButton.Click += new System.EventHandler(this.OnAddButtonClick);
            // 
            // m_EditButton
            // 
            resources.ApplyResources(this.m_EditButton, "m_EditButton");
            this.m_EditButton.Name = "m_EditButton";
            this.m_EditButton.UseVisualStyleBackColor = true;
            this.m_EditButton.Click += new System.EventHandler(this.OnEditButtonClick);
            // 
            // m_DeleteButton
            // 
            resources.ApplyResources(this.m_DeleteButton, "m_DeleteButton");
            this.m_DeleteButton.Name = "m_DeleteButton";
            this.m_DeleteButton.UseVisualStyleBackColor = true;
            this.m_DeleteButton.Click += new System.EventHandler(this.OnDeleteButtonClick);
            // 
            // m_ScheduleListView
            // 
            resources.ApplyResources(this.m_ScheduleListView, "m_ScheduleListView");
            this.m_ScheduleListView.MultiSelect = false;
            this.m_ScheduleListView.Name = "m_ScheduleListView";
            this.m_ScheduleListView.ShowItemToolTips = true;
            this.m_ScheduleListView.UseCompatibleStateImageBehavior = false;
            this.m_ScheduleListView.View = System.Windows.Forms.View.List;
            this.m_ScheduleListView.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChanged);
            this.m_ScheduleListView.DoubleClick += new System.EventHandler(this.m_ScheduleListView_DoubleClick);
            // 
            // BandwidthOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_ScheduleListView);
            this.Controls.Add(this.m_DeleteButton);
            this.Controls.Add(this.m_EditButton);
            this.Controls.Add(this.m_AddButton);
            this.Controls.Add(this.m_UseBandwidthScheduleCheckBox);
            this.Controls.Add(this.m_bandwidthFlatControl);
            this.Controls.Add(this.m_MaxBandwidthFlatControl);
            resources.ApplyResources(this, "$this");
            this.Name = "BandwidthOptions";
            this.Controls.SetChildIndex(this.m_MaxBandwidthFlatControl, 0);
            this.Controls.SetChildIndex(this.pictureBox, 0);
            this.Controls.SetChildIndex(this.line, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.Controls.SetChildIndex(this.m_bandwidthFlatControl, 0);
            this.Controls.SetChildIndex(this.m_UseBandwidthScheduleCheckBox, 0);
            this.Controls.SetChildIndex(this.m_AddButton, 0);
            this.Controls.SetChildIndex(this.m_EditButton, 0);
            this.Controls.SetChildIndex(this.m_DeleteButton, 0);
            this.Controls.SetChildIndex(this.m_ScheduleListView, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
