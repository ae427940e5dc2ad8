using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console
{
    /// <summary>
    /// Diagnostic window whose only action is forcing a full garbage collection on demand.
    /// </summary>
    public class DebugForm : Form
    {
        private System.ComponentModel.IContainer components;
        private Button button1;

        public DebugForm()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Runs a blocking collection on the UI thread; the window freezes until it finishes.
            GC.Collect();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is created only when designer components need it, so it can be null
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // button1
            this.button1.Location = new System.Drawing.Point(35, 39);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "GC";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // DebugForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(614, 306);
            this.Controls.Add(this.button1);
            this.Name = "DebugForm";
            this.Text = "DebugForm";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
