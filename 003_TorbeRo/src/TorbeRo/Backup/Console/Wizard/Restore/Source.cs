using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine.PlanHistory;

namespace TorbeRo.Backup.Console.Wizard.Restore
{
    /// <summary>
    /// What is restored, picked in a tree of the storage: folders and files (or, in Versions mode, their versions) under
    /// the data type's folder, the SQL Server databases, or the virtual machines.
    /// </summary>
    public class Source : Base.WizardStep
    {
        /// <summary>
        /// Items lists folders and files only. Versions also puts each file's versions under its
        /// node, where they can be picked one by one.
        /// </summary>
        public enum ControlMode { Items, Versions }

        private readonly TreeView tvSource = new TreeView { Name = "tvSource", Left = 12, Top = 10, Width = 440, Height = 260, CheckBoxes = true };
        /// <summary>
        /// These hold the selection while the tree has no nodes, before the first fill. Once the
        /// tree is filled, the Checked getters read the tree instead.
        /// </summary>
        private PlanItems m_items = new PlanItems();
        private List<RestoreVersion> m_versions = new List<RestoreVersion>();
        private List<RestoreDatabase> m_databases = new List<RestoreDatabase>();
        private List<RestoredVirtualMachine> m_machines = new List<RestoredVirtualMachine>();
        private DateTime m_pointInTime;
        /// <summary>
        /// This is true while the code sets check boxes itself, so AfterCheck does not cascade
        /// again and does not raise OnChanged for each node.
        /// </summary>
        private bool m_checking;

        public Source()
        {
            Title = "Restore source";
            Description = "Select what to restore.";
            Controls.Add(tvSource);
            tvSource.AfterCheck += (s, e) =>
            {
                // Setting a child's Checked in CheckChildren raises AfterCheck again. Without this
                // guard, every descendant would walk its own subtree again and raise OnChanged.
                if (m_checking)
                    return;
                m_checking = true;
                CheckChildren(e.Node, e.Node.Checked);
                m_checking = false;
                OnChanged();
            };
        }

        public ControlMode ControlType { get; set; }
        public BackupBrowser Browser { get; set; }
        public RestoreType RestoreType { get; set; }
        public RestorePlanType TypeOfData { get; set; }
        public string RestoreSourcePrefix { get; set; }

        public BackupContext GetBrowser()
        {
            return Browser;
        }

        /// <summary>
        /// The point in time of the versions picked (the newest of them); the one given when none is.
        /// </summary>
        public DateTime PointInTime
        {
            get
            {
                List<RestoreVersion> versions = CheckedPlanVersions;
                // For example, versions picked at 10:00 and at 12:00 give 12:00.
                return versions.Count > 0 ? versions.Max(v => v.ModifyDate) : m_pointInTime;
            }
            set { m_pointInTime = value; }
        }

        public PlanItems CheckedPlanItems
        {
            get
            {
                // The tree is not filled yet, so the value set earlier is returned.
                if (tvSource.Nodes.Count == 0)
                    return m_items;
                var items = new PlanItems();
                // Only path nodes (a string Tag) become items. Versions, databases and machines
                // are read by the other getters. A checked folder gives one item, not one per file
                // under it.
                items.AddRange(Checked(tvSource.Nodes).Where(n => n.Tag is string).Select(n => PlanItemFactory.Create(HistoryPathHelper.GetLocalPathFromHistory((string)n.Tag))));
                return items;
            }
            set { m_items = value ?? new PlanItems(); }
        }

        /// <summary>
        /// The versions picked one by one: those of a checked file or folder go with it, as an item.
        /// </summary>
        public List<RestoreVersion> CheckedPlanVersions
        {
            get
            {
                if (tvSource.Nodes.Count == 0)
                    return m_versions;
                // Version nodes only ever sit under a file node, so Parent is never null here. A
                // checked file's versions are left out because the file's item already covers
                // them.
                return All(tvSource.Nodes).Where(n => n.Checked && n.Tag is FileVersion && !n.Parent.Checked).Select(n => (FileVersion)n.Tag)
                    .Select(v => new RestoreVersion { Path = HistoryPathHelper.GetLocalPathFromHistory(v.HistoryPath), ModifyDate = v.ModifiedUtc }).ToList();
            }
            set { m_versions = value ?? new List<RestoreVersion>(); }
        }

        public List<RestoreDatabase> CheckedMSSQLDatabases
        {
            get { return tvSource.Nodes.Count == 0 ? m_databases : All(tvSource.Nodes).Where(n => n.Checked && n.Tag is RestoreDatabase).Select(n => (RestoreDatabase)n.Tag).ToList(); }
            set { m_databases = value ?? new List<RestoreDatabase>(); }
        }

        public List<RestoredVirtualMachine> CheckedVirtualMachines
        {
            get { return tvSource.Nodes.Count == 0 ? m_machines : All(tvSource.Nodes).Where(n => n.Checked && n.Tag is RestoredVirtualMachine).Select(n => (RestoredVirtualMachine)n.Tag).ToList(); }
            set { m_machines = value ?? new List<RestoredVirtualMachine>(); }
        }

        /// <summary>
        /// Lists the storage for the data type and checks what was chosen before.
        /// </summary>
        public void FillTreeView()
        {
            // The selection must be read before Nodes.Clear. After it, the getters would return
            // the stored lists instead of what is checked now.
            m_items = CheckedPlanItems;
            m_versions = CheckedPlanVersions;
            m_databases = CheckedMSSQLDatabases;
            m_machines = CheckedVirtualMachines;
            tvSource.BeginUpdate();
            tvSource.Nodes.Clear();
            // Nodes get their final check state as they are built, so nothing may cascade and
            // OnChanged must not fire for each node.
            m_checking = true;
            if (TypeOfData == RestorePlanType.Database || TypeOfData == RestorePlanType.DatabaseFiles)
            {
                // Instance nodes have no Tag, and only database nodes carry a RestoreDatabase. A
                // database is checked when both its instance name and database name match.
                foreach (SqlInstanceItem instance in SqlDatabaseCatalog.Load(Browser.GetConnection(), Browser.GetPrefix()).Instances)
                {
                    TreeNode node = tvSource.Nodes.Add(instance.Name);
                    foreach (ComputerItem database in instance.Databases)
                        node.Nodes.Add(new TreeNode(database.Name) { Tag = new RestoreDatabase { InstanceName = instance.Name, DatabaseName = database.Name },
                            Checked = m_databases.Any(d => d.InstanceName == instance.Name && d.DatabaseName == database.Name) });
                }
            }
            else if (TypeOfData == RestorePlanType.VMware)
            {
                // Host nodes have no Tag. A machine is checked when both its host title and
                // display name match.
                foreach (CatalogItem host in VMwareHostProvider.Create(Browser.GetConnection(), Browser.GetPrefix()).GetHosts())
                {
                    TreeNode node = tvSource.Nodes.Add(host.GetTitle());
                    foreach (VirtualMachineInfo machine in host.GetVirtualMachines())
                        node.Nodes.Add(new TreeNode(machine.GetDisplayName()) { Tag = new RestoredVirtualMachine { HostName = host.GetTitle(), VMName = machine.GetDisplayName() },
                            Checked = m_machines.Any(m => m.HostName == host.GetTitle() && m.VMName == machine.GetDisplayName()) });
                }
            }
            else
            {
                string root = GetRootFolder();
                // An empty root lists every top-level folder. Adding "/" to both sides matches
                // whole segments: item "Docs/a" keeps top "Docs" because "Docs/a/" starts with
                // "Docs/", but item "Docs2" does not. If the type's folder is not in storage, the
                // tree stays empty and IsValid is false.
                if (root.Length == 0)
                {
                    // The file folders, and those that hold an item of the plan (a storage node's plan may name an
                    // Exchange folder, which the browser hides).
                    foreach (string top in Browser.GetChildren(string.Empty).Keys.Where(t => Browser.IsShown(t) || ItemPaths().Any(p => (p + "/").StartsWith(t + "/", StringComparison.Ordinal))))
                        AddFolder(tvSource.Nodes, top);
                }
                else if (Browser.GetChildren(string.Empty).ContainsKey(root))
                    AddFolder(tvSource.Nodes, root);
            }
            m_checking = false;
            // Each checked node under an unchecked parent is made visible, which expands its
            // ancestors.
            tvSource.EndUpdate();
            // What the plan names is shown checked, also deep in the tree.
            foreach (TreeNode node in All(tvSource.Nodes).Where(n => n.Checked && n.Parent != null && !n.Parent.Checked).ToList())
                node.EnsureVisible();
            OnChanged();
        }

        private string GetRootFolder()
        {
            switch (TypeOfData)
            {
                // BareMetal and SystemState both read the system image folder. The default empty
                // string means all top-level folders.
                case RestorePlanType.BareMetal:
                case RestorePlanType.SystemState: return HistoryPathHelper.SystemImageFolderName;
                case RestorePlanType.Exchange: return HistoryPathHelper.ExchangeFolderName;
                case RestorePlanType.HyperV: return HistoryPathHelper.HVFolderName;
                case RestorePlanType.PostgreSQL: return TorbeRo.Backup.Engine.PostgreSQL.CloudLocationProvider.RootFolder;
                default: return string.Empty;
            }
        }

        private void AddFolder(TreeNodeCollection nodes, string path)
        {
            // The label is the last segment: "Docs/Reports" gives "Reports". A path without '/' is
            // kept whole, since -1 + 1 is 0.
            TreeNode node = nodes.Add(path.Substring(path.LastIndexOf('/') + 1));
            node.Tag = path;
            // The node is added to the collection first so that Parent is known here. A checked
            // folder shows everything below it as checked.
            node.Checked = ItemPaths().Contains(path) || (node.Parent != null && node.Parent.Checked);
            foreach (var child in Browser.GetChildren(path))
            {
                string childPath = BackupContext.Combine(path, child.Key);
                // A child is a file when every version has the child's own path; otherwise it is a
                // folder and is walked. A child with no versions also counts as a file, since All
                // is true on an empty sequence.
                if (child.Value.All(v => v.HistoryPath == childPath))
                {
                    TreeNode file = node.Nodes.Add(child.Key);
                    file.Tag = childPath;
                    file.Checked = node.Checked || ItemPaths().Contains(childPath);
                    if (ControlType == ControlMode.Versions)
                    {
                        // The label shows local time, but the match with the stored versions
                        // compares UTC dates and local paths.
                        foreach (FileVersion version in child.Value)
                            file.Nodes.Add(new TreeNode(version.ModifiedUtc.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss")) { Tag = version,
                                Checked = m_versions.Any(v => v.ModifyDate == version.ModifiedUtc && v.Path == HistoryPathHelper.GetLocalPathFromHistory(childPath)) });
                    }
                }
                else
                    AddFolder(node.Nodes, childPath);
            }
        }

        /// <summary>
        /// The history paths of the plan's items (a storage node's plan may give an item in a form of its own, "Exchange\host").
        /// </summary>
        private IEnumerable<string> ItemPaths()
        {
            // This is computed anew on each call, so it always follows the current m_items.
            return m_items.Select(i => HistoryPathHelper.GetHistoryPathFromLocal(i.Path, null, null));
        }

        private static void CheckChildren(TreeNode node, bool check)
        {
            foreach (TreeNode child in node.Nodes)
            {
                // AfterCheck fires for each of these, and the m_checking guard or the caller keeps
                // it from cascading again.
                child.Checked = check;
                CheckChildren(child, check);
            }
        }

        /// <summary>
        /// The walk is depth-first, each parent before its children.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in All(node.Nodes))
                    yield return child;
            }
        }

        /// <summary>
        /// The checked nodes whose parent is not checked (a checked folder stands for all it holds).
        /// </summary>
        private static IEnumerable<TreeNode> Checked(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // A checked node stands for its whole subtree, so the walk does not go below it.
                if (node.Checked)
                    yield return node;
                else
                    foreach (TreeNode child in Checked(node.Nodes))
                        yield return child;
            }
        }

        public override bool IsValid
        {
            // Group nodes such as SQL instances and hosts have no Tag, so checking one counts only
            // through its checked children.
            get { return All(tvSource.Nodes).Any(n => n.Checked && n.Tag != null); }
        }

        public override string SummaryText
        {
            // FullPath joins the labels with the TreeView's PathSeparator.
            get { return "Restore source: " + string.Join(", ", Checked(tvSource.Nodes).Select(n => n.FullPath)); }
        }
    }
}
