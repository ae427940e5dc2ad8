/*
 * Test dialog hosting a BrowserTree and a label that shows the tree's Empty value each time check
 * state changes. Its three buttons are wired to empty handlers; layout comes from the designer
 * method, and Dispose releases the components container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Shared.Controls;

namespace TorbeRo.Backup.Console
{
    public class TestForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        public TestForm()
        {
            InitializeComponent();
            // This handler is added after InitializeComponent, since browserTree1 only exists once
            // that method has created it.
            browserTree1.AddCheckedHandler(new EventHandler(browserTree1_CheckedChanged));
        }

		private void browserTree1_CheckedChanged(object o, EventArgs eventargs)
		{
            // Shows Empty through ToString after every checked change.
            label3.Text = browserTree1.Empty.ToString();
		}

		private void button1_Click(object sender, EventArgs e)
		{
		}
		private void button8_Click(object sender, EventArgs e)
		{
		}
		private void button10_Click(object sender, EventArgs e)
		{
		}
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
			this.browserTree1 = new BrowserTree();
			this.label3 = new System.Windows.Forms.Label();
			this.button8 = new System.Windows.Forms.Button();
			this.button10 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.Location = new System.Drawing.Point(518, 383);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// browserTree1
			// 
			this.browserTree1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.browserTree1.Location = new System.Drawing.Point(12, 12);
			this.browserTree1.Name = "browserTree1";
			this.browserTree1.Size = new System.Drawing.Size(581, 365);
			this.browserTree1.TabIndex = 0;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(12, 388);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(0, 13);
			this.label3.TabIndex = 2;
			// 
			// button8
			// 
			this.button8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.button8.Location = new System.Drawing.Point(401, 383);
			this.button8.Name = "button8";
			this.button8.Size = new System.Drawing.Size(111, 23);
			this.button8.TabIndex = 3;
			this.button8.Text = "SCConfigure";
			this.button8.UseVisualStyleBackColor = true;
			this.button8.Click += new System.EventHandler(this.button8_Click);
			// 
			// button10
			// 
			this.button10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))); 
			this.button10.Location = new System.Drawing.Point(293, 383);
			this.button10.Name = "button10";
			this.button10.Size = new System.Drawing.Size(102, 23);
			this.button10.TabIndex = 4;
			this.button10.Text = "backup test";
			this.button10.UseVisualStyleBackColor = true;
			this.button10.Click += new System.EventHandler(this.button10_Click);
			// 
			// TestForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(605, 418);
			this.Controls.Add(this.button10);
			this.Controls.Add(this.button8);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.browserTree1);
			this.Name = "TestForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "TestForm";
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

		BrowserTree browserTree1;
		private Button button1;
        private Label label3;
        private Button button8;
        private Button button10;
    }
}
