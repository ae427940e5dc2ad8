using System.Windows.Forms;

namespace TorbeRo.Backup.Console.Dialogs
{
    /// <summary>
    /// Picks a folder in a bucket of a storage account; SelectedPath is "bucket/folder".
    /// </summary>
    public class BrowseFolder : Form
    {
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, Name = "tree" };

        public BrowseFolder()
        {
            Text = "Browse for folder";
            Size = new System.Drawing.Size(400, 450);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(tree);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // Folders load only when expanded. Each expansion clears and re-queries the node,
            // replacing the blank placeholder child added by Fill.
            tree.BeforeExpand += (s, e) => Fill(e.Node);
        }

        public string SelectedPath
        {
            // FullPath joins node texts with the tree's backslash separator. For example, root "b"
            // and child "f" give "b/f".
            get { return tree.SelectedNode == null ? null : tree.SelectedNode.FullPath.Replace('\\', '/'); }
        }

        public void SetCloudInstance(CloudServer server, CloudBucket bucket, string path)
        {
            tree.Nodes.Clear();
            TreeNode root = tree.Nodes.Add(bucket.Path);
            root.Tag = bucket;
            Fill(root);
            // The bucket root is selected, so OK without a click returns the bucket's own path.
            tree.SelectedNode = root;
        }

        private static void Fill(TreeNode node)
        {
            node.Nodes.Clear();
            foreach (CloudBucket child in ((CloudBucket)node.Tag).GetSubDirectoriesAndFiles())
            {
                // Files are skipped; only folders and virtual folders become nodes.
                if (child.ObjectType != TorbeRo.Client.IO.ObjectType.Folder && child.ObjectType != TorbeRo.Client.IO.ObjectType.VirtualFolder)
                    continue;
                TreeNode folder = node.Nodes.Add(child.Path);
                folder.Tag = child;
                // The placeholder makes the node show an expand glyph before its children are
                // known.
                folder.Nodes.Add(string.Empty);
            }
        }
    }
}
