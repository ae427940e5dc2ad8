using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Console.Wizard.Base;
using TorbeRo.Backup.Engine.Cloud;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Console.Wizard.GarneVio
{
    /// <summary>
    /// What a cloud copy plan copies: the tree of the files backed up in the source account, by the paths they came
    /// from. A ticked folder takes everything under it except what is unticked there (the excluded items).
    /// </summary>
    public class GarneVioSource : WizardStep
    {
        private readonly TreeView tree = new TreeView { Name = "tree", CheckBoxes = true, Left = 12, Top = 12, Width = 440, Height = 240 };
        private PlanItems m_selected = new PlanItems(), m_excluded = new PlanItems();
        private bool m_filling;

        public GarneVioSource()
        {
            Title = "Source";
            Description = "Select the backed-up files and folders to copy.";
            Controls.Add(tree);
            tree.AfterCheck += (s, e) =>
            {
                // Setting a child's Checked raises AfterCheck again for every node. The flag makes
                // those nested events return at once, so the cascade runs once and OnChanged fires
                // once. During Fill the flag also stops restored ticks from spreading to children,
                // which would undo the excluded items.
                if (m_filling)
                    return;
                m_filling = true;
                SetChildren(e.Node.Nodes, e.Node.Checked);
                m_filling = false;
                OnChanged();
            };
        }

        public BaseConnection CloudConnection { get; set; }

        /// <summary>
        /// Lists the source account's files again, ticking the plan's items.
        /// </summary>
        public void Fill()
        {
            // Keep the current ticks before the tree is cleared, so a refill keeps the user's
            // choice. With an empty tree, the properties return the stored lists.
            if (tree.Nodes.Count > 0)
            {
                m_selected = SelectedItems;
                m_excluded = ExcludedItems;
            }
            m_filling = true;
            tree.Nodes.Clear();
            foreach (string key in new StorageAccess(CloudConnection).List())
            {
                string historyPath; DateTime modified; bool compressed, encrypted;
                // Keys that do not parse, or that carry no history path, are left out of the tree.
                if (!StoredObjectFormat.TryParseKey(key, out historyPath, out modified, out compressed, out encrypted) || historyPath == null)
                    continue;
                TreeNodeCollection nodes = tree.Nodes;
                string path = null;
                // Every prefix of the path gets a node keyed by that prefix. For example, "a/b/c"
                // gives nodes "a", "a/b" and "a/b/c". Keys that share a prefix reuse the same
                // node.
                foreach (string part in historyPath.Split('/'))
                {
                    path = path == null ? part : path + "/" + part;
                    TreeNode node = nodes[path] ?? nodes.Add(path, part);
                    node.Tag = HistoryPathHelper.GetLocalPathFromHistory(path);
                    // Parents are set before children, so the parent's tick is already known here.
                    // && binds before ||: a node is ticked if its parent is ticked and it is not
                    // excluded, or if it is itself selected.
                    node.Checked = node.Parent != null && node.Parent.Checked && !Contains(m_excluded, node) || Contains(m_selected, node);
                    nodes = node.Nodes;
                }
            }
            m_filling = false;
            OnChanged();
        }

        private static bool Contains(PlanItems items, TreeNode node)
        {
            // Items match on the local path, ignoring case.
            return items != null && items.Any(i => string.Equals(i.Path, (string)node.Tag, StringComparison.OrdinalIgnoreCase));
        }

        private static void SetChildren(TreeNodeCollection nodes, bool check)
        {
            foreach (TreeNode node in nodes)
            {
                node.Checked = check;
                SetChildren(node.Nodes, check);
            }
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        public PlanItems SelectedItems
        {
            get
            {
                if (tree.Nodes.Count == 0)
                    return m_selected;
                var items = new PlanItems();
                // Only the topmost ticked nodes are stored, because a ticked parent already covers
                // everything under it.
                items.AddRange(All(tree.Nodes).Where(n => n.Checked && (n.Parent == null || !n.Parent.Checked)).Select(n => PlanItemFactory.Create((string)n.Tag)));
                return items;
            }
            set { m_selected = value; }
        }

        public PlanItems ExcludedItems
        {
            get
            {
                if (tree.Nodes.Count == 0)
                    return m_excluded;
                var items = new PlanItems();
                // Only unticked nodes directly under a ticked parent are exclusions. Deeper
                // unticked nodes sit under one of them and are covered by it.
                items.AddRange(All(tree.Nodes).Where(n => !n.Checked && n.Parent != null && n.Parent.Checked).Select(n => PlanItemFactory.Create((string)n.Tag)));
                return items;
            }
            set { m_excluded = value; }
        }

        /// <summary>
        /// Something must be ticked.
        /// </summary>
        public override bool IsValid
        {
            get { return SelectedItems != null && SelectedItems.Count > 0; }
        }
    }
}
