using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorbeRo.Shared.Controls
{
    /// <summary>
    /// A tree of storage folders and files.
    /// </summary>
    public class BrowserTree : TreeView
    {
        /// <summary>
        /// A new list each call, for the caller to add its own images after the tree's ten (0 item, 1 file, 3 folder,
        /// 4 virtual folder, 6 bucket, 7 encrypted bucket, 9 loading).
        /// </summary>
        public static ImageList GetTreeImages()
        {
            ImageList images = new ImageList { ImageSize = new Size(16, 16), ColorDepth = ColorDepth.Depth32Bit };
            for (int i = 0; i < 10; i++)
            {
                images.Images.Add(new Bitmap(16, 16));
            }
            return images;
        }

        /// <summary>
        /// True while no node of the tree is checked.
        /// </summary>
        public bool Empty
        {
            get { return !AnyChecked(Nodes); }
        }

        /// <summary>
        /// Calls the handler after each change of a node's check.
        /// </summary>
        public void AddCheckedHandler(EventHandler handler)
        {
            AfterCheck += handler.Invoke;
        }

        private static bool AnyChecked(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked || AnyChecked(node.Nodes))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
