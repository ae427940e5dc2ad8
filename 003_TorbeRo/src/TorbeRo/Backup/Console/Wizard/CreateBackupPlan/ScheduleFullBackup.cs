/*
 * A wizard page that sets whether and when full backups run, an optional size condition on
 * differential backups, and a time limit for the plan. One ScheduleSettings object, m_schedule,
 * holds the schedule. The checkbox, the recurrence dialog and the stop-after control each write
 * into it, and the read-only text box mirrors its ToString. Property setters load values with the
 * control handlers detached, so only user edits raise OnChanged. SummaryText turns the current
 * state into text for the wizard's summary page.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;

using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Console.Dialogs;
using System.Reflection;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan {
	[Obfuscation(Feature="all", Exclude=false, ApplyToMembers=true)]
	public class ScheduleFullBackup : WizardStep {
		private IContainer components;

		public ScheduleFullBackup() {
			InitializeComponent();

			Title = Properties.Resources.strFullBackupScheduleTitle;
			Description = Properties.Resources.strFullBackupScheduleDescription;
		}

		private TorbeRo.Base.Schedule.ScheduleSettings m_schedule = new TorbeRo.Base.Schedule.ScheduleSettings();
		public TorbeRo.Base.Schedule.ScheduleSettings Schedule {
			// The Enabled flag is refreshed from the checkbox on every read, so callers get the
			// on-screen state.
			get {
				m_schedule.Enabled = checkUseFullBackupSchedule.Checked;
				return m_schedule;
			}
			set {
				m_schedule = value;
				// Handlers are detached while loading, so setting Checked neither reports a change
				// nor opens the recurrence dialog.
				checkUseFullBackupSchedule.CheckedChanged -= new System.EventHandler(this.checkUseFullBackupSchedule_CheckedChanged);
				stopAfterControl.Changed -= new System.EventHandler(this.stopAfterControl_Changed);

				checkUseFullBackupSchedule.Checked = value.Enabled;
				stopAfterControl.StopAfter = value.StopAfter;

				checkUseFullBackupSchedule.CheckedChanged += new System.EventHandler(this.checkUseFullBackupSchedule_CheckedChanged);
				stopAfterControl.Changed += new System.EventHandler(this.stopAfterControl_Changed);

				EnableChanged();
				txtSchedule.Text = value.ToString();
			}
		}


		public bool UseDiffSizeCondition {
			get {
				return checkDiffSizeCondition.Checked;
			}
			set {
				checkDiffSizeCondition.CheckedChanged -= new System.EventHandler(this.checkDiffSizeCondition_CheckedChanged);
				checkDiffSizeCondition.Checked = value;
				checkDiffSizeCondition.CheckedChanged += new System.EventHandler(this.checkDiffSizeCondition_CheckedChanged);

				EnableChanged();
			}
		}

		public int DiffSizeCondition {
			get {
				// The spinner holds a decimal with a maximum of 10000; the cast drops any
				// fractional part.
				return ((int)upDownPercents.Value);
			}
			set {
				// This assignment keeps ValueChanged attached, so it raises OnChanged;
				// NumericUpDown throws if the value lies outside its Minimum and Maximum.
				upDownPercents.Value = value;
			}
		}

		private void ShowScheduleOptions() {
			ScheduleRecuringOptions options = new ScheduleRecuringOptions { Schedule = m_schedule };
			// Only an OK result signals a change, but the text is refreshed either way.
			if (options.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
				OnChanged();
			}

			txtSchedule.Text = m_schedule.ToString();
		}

		private void linkEditSchedule_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			ShowScheduleOptions();
		}

		private void EnableChanged() {
			bool enabled = checkUseFullBackupSchedule.Checked;
			linkEditSchedule.Enabled = enabled;
			// The percentage spinner and its label follow their own checkbox, not the schedule
			// checkbox.
			upDownPercents.Enabled = checkDiffSizeCondition.Checked;
			lblDiffConditionLabel.Enabled = checkDiffSizeCondition.Checked;

			stopAfterControl.Enabled = enabled;
		}

		private void checkUseFullBackupSchedule_CheckedChanged(object sender, EventArgs e) {
			EnableChanged();

			m_schedule.Enabled = checkUseFullBackupSchedule.Checked;

			txtSchedule.Text = m_schedule.ToString();


			OnChanged();

			// Turning the schedule on opens the recurrence dialog at once, after the change has
			// been reported.
			if (checkUseFullBackupSchedule.Checked) {
				ShowScheduleOptions();
			}
		}

		private void checkDiffSizeCondition_CheckedChanged(object sender, EventArgs e) {
			EnableChanged();

			OnChanged();
		}

		private void upDownPercents_ValueChanged(object sender, EventArgs e) {
			OnChanged();
		}

		private void stopAfterControl_Changed(object sender, EventArgs e) {
			OnChanged();
			m_schedule.StopAfter = stopAfterControl.StopAfter;
		}

		public override string SummaryText {
			get {
				// Reads m_schedule.Enabled, which the checkbox handler keeps in step with the box.
				if (!m_schedule.Enabled) return Properties.Resources.strSummaryFullBackupIsNotScheduled;

				StringBuilder txt = new StringBuilder();

				txt.AppendLine(Properties.Resources.strSummaryFullBackupSchedule);
				txt.Append("\t");
				txt.Append(txtSchedule.Text);
				if (checkDiffSizeCondition.Checked) {
					txt.AppendLine();
					txt.Append("\t");
					txt.AppendFormat(Properties.Resources.strSummaryFullBackupDifferentialSizeCondition, upDownPercents.Value);
				}

				// TimeSpan.MaxValue, the designer default, means no limit. For example, a schedule
				// with the size condition at 50 percent and no limit gives three lines: the
				// header, the schedule text and the condition.
				if (stopAfterControl.StopAfter != TimeSpan.MaxValue) {
					txt.AppendLine();
					txt.Append("\t");
					txt.AppendFormat(Properties.Resources.strStopThePlan, stopAfterControl.StopAfter);
				}

				return txt.ToString();
			}
		}
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleFullBackup));
			this.lblDiffConditionLabel = new System.Windows.Forms.Label();
			this.upDownPercents = new System.Windows.Forms.NumericUpDown();
			this.linkEditSchedule = new System.Windows.Forms.LinkLabel();
			this.noteControl1 = new TorbeRo.Shared.Controls.NoteControl();
			this.txtSchedule = new System.Windows.Forms.TextBox();
			this.checkDiffSizeCondition = new System.Windows.Forms.CheckBox();
			this.checkUseFullBackupSchedule = new System.Windows.Forms.CheckBox();
			this.stopAfterControl = new TorbeRo.Backup.Console.Controls.Schedule.StopAfterControl();
			((System.ComponentModel.ISupportInitialize)(this.upDownPercents)).BeginInit();
			this.SuspendLayout();
			// 
			// lblDiffConditionLabel
			// 
			resources.ApplyResources(this.lblDiffConditionLabel, "lblDiffConditionLabel");
			this.lblDiffConditionLabel.Name = "lblDiffConditionLabel";
			// 
			// upDownPercents
			// 
			resources.ApplyResources(this.upDownPercents, "upDownPercents");
			this.upDownPercents.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.upDownPercents.Name = "upDownPercents";
			this.upDownPercents.ValueChanged += new System.EventHandler(this.upDownPercents_ValueChanged);
			// 
			// linkEditSchedule
			// 
			resources.ApplyResources(this.linkEditSchedule, "linkEditSchedule");
			this.linkEditSchedule.Name = "linkEditSchedule";
			this.linkEditSchedule.TabStop = true;
			this.linkEditSchedule.UseCompatibleTextRendering = true;
			this.linkEditSchedule.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEditSchedule_LinkClicked);
			// 
			// noteControl1
			// 
			this.noteControl1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.noteControl1, "noteControl1");
			this.noteControl1.Name = "noteControl1";
			this.noteControl1.TabStop = false;
			// 
			// txtSchedule
			// 
			resources.ApplyResources(this.txtSchedule, "txtSchedule");
			this.txtSchedule.Name = "txtSchedule";
			this.txtSchedule.ReadOnly = true;
			// 
			// checkDiffSizeCondition
			// 
			resources.ApplyResources(this.checkDiffSizeCondition, "checkDiffSizeCondition");
			this.checkDiffSizeCondition.Name = "checkDiffSizeCondition";
			this.checkDiffSizeCondition.UseVisualStyleBackColor = true;
			this.checkDiffSizeCondition.CheckedChanged += new System.EventHandler(this.checkDiffSizeCondition_CheckedChanged);
			// 
			// checkUseFullBackupSchedule
			// 
			resources.ApplyResources(this.checkUseFullBackupSchedule, "checkUseFullBackupSchedule");
			this.checkUseFullBackupSchedule.Name = "checkUseFullBackupSchedule";
			this.checkUseFullBackupSchedule.UseVisualStyleBackColor = true;
			this.checkUseFullBackupSchedule.CheckedChanged += new System.EventHandler(this.checkUseFullBackupSchedule_CheckedChanged);
			// 
			// stopAfterControl
			// 
			resources.ApplyResources(this.stopAfterControl, "stopAfterControl");
			this.stopAfterControl.CheckBoxEnabled = true;
			this.stopAfterControl.Checked = false;
			this.stopAfterControl.MaxHours = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.stopAfterControl.MaxMinutes = new decimal(new int[] {
            59,
            0,
            0,
            0});
			this.stopAfterControl.Name = "stopAfterControl";
			this.stopAfterControl.StopAfter = System.TimeSpan.Parse("10675199.02:48:05.4775807");
			this.stopAfterControl.Changed += new System.EventHandler(this.stopAfterControl_Changed);
			// 
			// ScheduleFullBackup
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lblDiffConditionLabel);
			this.Controls.Add(this.upDownPercents);
			this.Controls.Add(this.linkEditSchedule);
			this.Controls.Add(this.noteControl1);
			this.Controls.Add(this.txtSchedule);
			this.Controls.Add(this.checkDiffSizeCondition);
			this.Controls.Add(this.checkUseFullBackupSchedule);
			this.Controls.Add(this.stopAfterControl);
			this.Name = "ScheduleFullBackup";
			((System.ComponentModel.ISupportInitialize)(this.upDownPercents)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private Controls.Schedule.StopAfterControl stopAfterControl;
		private CheckBox checkUseFullBackupSchedule;
		private CheckBox checkDiffSizeCondition;
		private TextBox txtSchedule;
		private TorbeRo.Shared.Controls.NoteControl noteControl1;
		private LinkLabel linkEditSchedule;
		private NumericUpDown upDownPercents;
		private System.Windows.Forms.Label lblDiffConditionLabel;
	}
}
