namespace TorbeRo.Backup.Console.Controls.Schedule.Recurrence
{
	partial class Weekly
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.CheckBox cbMonday;
		private System.Windows.Forms.CheckBox cbTue;
		private System.Windows.Forms.CheckBox cbWe;
		private System.Windows.Forms.CheckBox cbThurs;
		private System.Windows.Forms.CheckBox cbFr;
		private System.Windows.Forms.CheckBox cbSa;
		private System.Windows.Forms.CheckBox cbSu;


		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Weekly));
			this.cbMonday = new System.Windows.Forms.CheckBox();
			this.cbTue = new System.Windows.Forms.CheckBox();
			this.cbWe = new System.Windows.Forms.CheckBox();
			this.cbThurs = new System.Windows.Forms.CheckBox();
			this.cbFr = new System.Windows.Forms.CheckBox();
			this.cbSa = new System.Windows.Forms.CheckBox();
			this.cbSu = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// cbMonday
			// 
			resources.ApplyResources(this.cbMonday, "cbMonday");
			this.cbMonday.Name = "cbMonday";
			this.cbMonday.UseVisualStyleBackColor = true;
			this.cbMonday.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// cbTue
			// 
			resources.ApplyResources(this.cbTue, "cbTue");
			this.cbTue.Name = "cbTue";
			this.cbTue.UseVisualStyleBackColor = true;
			this.cbTue.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// cbWe
			// 
			resources.ApplyResources(this.cbWe, "cbWe");
			this.cbWe.Name = "cbWe";
			this.cbWe.UseVisualStyleBackColor = true;
			this.cbWe.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// cbThurs
			// 
			resources.ApplyResources(this.cbThurs, "cbThurs");
			this.cbThurs.Name = "cbThurs";
			this.cbThurs.UseVisualStyleBackColor = true;
			this.cbThurs.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// cbFr
			// 
			resources.ApplyResources(this.cbFr, "cbFr");
			this.cbFr.Name = "cbFr";
			this.cbFr.UseVisualStyleBackColor = true;
			this.cbFr.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// cbSa
			// 
			resources.ApplyResources(this.cbSa, "cbSa");
			this.cbSa.Name = "cbSa";
			this.cbSa.UseVisualStyleBackColor = true;
			this.cbSa.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// cbSu
			// 
			resources.ApplyResources(this.cbSu, "cbSu");
			this.cbSu.Name = "cbSu";
			this.cbSu.UseVisualStyleBackColor = true;
			this.cbSu.CheckedChanged += new System.EventHandler(this.OnChanged);
			// 
			// Weekly
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.cbSu);
			this.Controls.Add(this.cbThurs);
			this.Controls.Add(this.cbTue);
			this.Controls.Add(this.cbSa);
			this.Controls.Add(this.cbFr);
			this.Controls.Add(this.cbWe);
			this.Controls.Add(this.cbMonday);
			this.Name = "Weekly";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
