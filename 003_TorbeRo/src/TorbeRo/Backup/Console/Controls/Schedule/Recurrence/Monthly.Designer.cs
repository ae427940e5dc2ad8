namespace TorbeRo.Backup.Console.Controls.Schedule.Recurrence
{
	partial class Monthly
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lblOccurence;
		private System.Windows.Forms.ComboBox cmbOccurence;
		private System.Windows.Forms.Label lblDay;
		private System.Windows.Forms.ComboBox cmbWeekDay;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Monthly));
			this.lblOccurence = new System.Windows.Forms.Label();
			this.cmbOccurence = new System.Windows.Forms.ComboBox();
			this.lblDay = new System.Windows.Forms.Label();
			this.cmbWeekDay = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// lblOccurence
			// 
			resources.ApplyResources(this.lblOccurence, "lblOccurence");
			this.lblOccurence.Name = "lblOccurence";
			// 
			// cmbOccurence
			// 
			this.cmbOccurence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOccurence.FormattingEnabled = true;
			resources.ApplyResources(this.cmbOccurence, "cmbOccurence");
			this.cmbOccurence.Name = "cmbOccurence";
			this.cmbOccurence.SelectedIndexChanged += new System.EventHandler(this.OnChanged);
			// 
			// lblDay
			// 
			resources.ApplyResources(this.lblDay, "lblDay");
			this.lblDay.Name = "lblDay";
			// 
			// cmbWeekDay
			// 
			this.cmbWeekDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWeekDay.FormattingEnabled = true;
			resources.ApplyResources(this.cmbWeekDay, "cmbWeekDay");
			this.cmbWeekDay.Name = "cmbWeekDay";
			this.cmbWeekDay.SelectedIndexChanged += new System.EventHandler(this.OnChanged);
			// 
			// Monthly
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cmbWeekDay);
			this.Controls.Add(this.lblDay);
			this.Controls.Add(this.lblOccurence);
			this.Controls.Add(this.cmbOccurence);
			this.Name = "Monthly";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
