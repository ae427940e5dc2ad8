/*
 * The final wizard page shows a read-only text that the caller fills through the write-only
 * SummaryText property. The caret is reset when the page is entered, and Ctrl+A selects all of the
 * text.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace TorbeRo.Backup.Console.Wizard.CreateBackupPlan {
	/// <summary>
	/// Summary of the backup plan creation process.
	/// </summary>
	public class Summary : Base.WizardStep {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private Label lblSummary;
		private TextBox txtSummary;
		private Label lblComment;

		/// <summary>
		/// Summary text.
		/// </summary>
		public string SummaryText {
			set {
				txtSummary.Text = value;
			}
		}

		/// <summary>
		/// Creates a new instance of the Summary.
		/// </summary>
		public Summary() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			Title = Properties.Resources.strSummaryTitle;
			Description = Properties.Resources.strSummaryDescription;




			// object.Equals matches only a boxed int of 120, so a string value "120" does not
			// trigger the resize.
			var srvDef = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\TorbeRo\\GMSrv");
		    if (srvDef != null && object.Equals(srvDef.GetValue("console"), 120))
		    {
		        // The text box is anchored to Left alone while it is resized, so the later full
		        // anchor records the new height. For example, lblComment.Top 300 and
		        // txtSummary.Top 40 give a height of 254.
		        txtSummary.Anchor = AnchorStyles.Left;
                txtSummary.Height = lblComment.Top - 6 - txtSummary.Top;
                txtSummary.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;
		    }
		}

		public override void Selected() {
			base.Selected();

			// Places the caret at the start with nothing selected when the page is shown.
			txtSummary.Select(0, 0);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Summary));
            this.lblSummary = new System.Windows.Forms.Label();
            this.txtSummary = new System.Windows.Forms.TextBox();
            this.lblComment = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblSummary
            // 
            resources.ApplyResources(this.lblSummary, "lblSummary");
            this.lblSummary.Name = "lblSummary";
            // 
            // txtSummary
            // 
            resources.ApplyResources(this.txtSummary, "txtSummary");
            this.txtSummary.BackColor = System.Drawing.SystemColors.Window;
            this.txtSummary.Name = "txtSummary";
            this.txtSummary.ReadOnly = true;
            this.txtSummary.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSummary_KeyDown);
            // 
            // lblComment
            // 
            resources.ApplyResources(this.lblComment, "lblComment");
            this.lblComment.Name = "lblComment";
            // 
            // Summary
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.txtSummary);
            this.Controls.Add(this.lblSummary);
            this.Name = "Summary";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSummary_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void txtSummary_KeyDown(object sender, KeyEventArgs e) {
          // This handler is attached to both the text box and the page, so Ctrl+A selects all
          // summary text from either; Handled stops further processing.
          if (e.Control && e.KeyCode == System.Windows.Forms.Keys.A) {
            e.Handled = true;
            txtSummary.SelectAll();
          }
        }

	    protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
