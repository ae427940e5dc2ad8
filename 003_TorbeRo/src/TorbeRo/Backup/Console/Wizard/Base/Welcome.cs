using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Wizard.Base
{
    /// <summary>
    /// The first page of a wizard: a picture beside the wizard's description.
    /// </summary>
    public class Welcome : WizardStep
    {
        private readonly PictureBox picture = new PictureBox();
        private readonly Label lblDescription = new Label();

        public Welcome()
        {
            picture.Dock = DockStyle.Left;
            picture.SizeMode = PictureBoxSizeMode.AutoSize;
            lblDescription.Dock = DockStyle.Fill;
            lblDescription.Padding = new Padding(12);
            // The fill label is added before the picture, so the picture is docked first on the
            // left and the label takes the remaining space.
            Controls.Add(lblDescription);
            Controls.Add(picture);
        }

        public Image Picture
        {
            get { return picture.Image; }
            set { picture.Image = value; }
        }

        public override void Selected()
        {
            // Copied each time the page is shown, so a Description set after construction appears.
            lblDescription.Text = Description;
            base.Selected();
        }
    }
}
