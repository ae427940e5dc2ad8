// Stand-in for the Volume Shadow Copy Service (VSS) and its writers (e.g. the Exchange writer): a snapshot of a
// path is the live path itself; each snapshot set, its components and their completion are recorded under Vss/ in
// StandInSettings.DataFolder, and the completed components of a writer are kept in a list per writer.
using System;
using System.Collections.Generic;
using System.IO;

namespace TorbeRo.Stubs
{
    public static class VssHost
    {
        private static string SetPath(string setId)
        {
            return Path.Combine(StandInSettings.Folder("Vss"), StandInSettings.SafeName(setId) + ".xml");
        }

        /// <summary>Takes a snapshot set of the given paths and gives its id.</summary>
        public static string CreateSnapshotSet(IEnumerable<string> paths)
        {
            VssSnapshotSet set = new VssSnapshotSet { Id = Guid.NewGuid().ToString(), Created = DateTime.UtcNow };
            set.Paths.AddRange(paths);
            StandInSettings.Save(SetPath(set.Id), set);
            return set.Id;
        }

        /// <summary>The path of a live file or folder in the snapshot: the live path.</summary>
        public static string GetSnapshotPath(string setId, string livePath)
        {
            Load(setId);
            return livePath;
        }

        /// <summary>Adds a writer's component (e.g. an Exchange database) to the set.</summary>
        public static void AddComponent(string setId, string writer, string component)
        {
            VssSnapshotSet set = Load(setId);
            set.Components.Add(new VssComponent { Writer = writer, Name = component });
            StandInSettings.Save(SetPath(setId), set);
        }

        /// <summary>Records whether the backup of a component succeeded.</summary>
        public static void SetBackupSucceeded(string setId, string writer, string component, bool succeeded)
        {
            VssSnapshotSet set = Load(setId);
            VssComponent item = set.Components.Find(c => c.Writer == writer && c.Name == component);
            if (item == null)
            {
                throw new InvalidOperationException(string.Format("The component '{0}' of '{1}' is not in the snapshot set.", component, writer));
            }
            item.Completed = DateTime.UtcNow;
            item.Succeeded = succeeded;
            StandInSettings.Save(SetPath(setId), set);
        }

        /// <summary>Ends the set: the components that succeeded are added to their writer's completed list.</summary>
        public static void DeleteSnapshotSet(string setId)
        {
            VssSnapshotSet set = Load(setId);
            foreach (VssComponent component in set.Components)
            {
                if (component.Succeeded)
                {
                    string path = Path.Combine(StandInSettings.Folder("Vss"), "writer-" + StandInSettings.SafeName(component.Writer) + ".xml");
                    VssSnapshotSet done = StandInSettings.Load<VssSnapshotSet>(path) ?? new VssSnapshotSet { Id = component.Writer };
                    done.Components.Add(component);
                    StandInSettings.Save(path, done);
                }
            }
            File.Delete(SetPath(setId));
        }

        /// <summary>The components of a writer whose backups completed, oldest first.</summary>
        public static List<VssComponent> GetCompletedComponents(string writer)
        {
            VssSnapshotSet done = StandInSettings.Load<VssSnapshotSet>(Path.Combine(StandInSettings.Folder("Vss"), "writer-" + StandInSettings.SafeName(writer) + ".xml"));
            return done == null ? new List<VssComponent>() : done.Components;
        }

        private static VssSnapshotSet Load(string setId)
        {
            VssSnapshotSet set = StandInSettings.Load<VssSnapshotSet>(SetPath(setId));
            if (set == null)
            {
                throw new InvalidOperationException(string.Format("There is no snapshot set {0}.", setId));
            }
            return set;
        }
    }

    public class VssSnapshotSet
    {
        public string Id;
        public DateTime Created;
        public List<string> Paths = new List<string>();
        public List<VssComponent> Components = new List<VssComponent>();
    }

    public class VssComponent
    {
        public string Writer;
        public string Name;
        public bool Succeeded;
        public DateTime? Completed;
    }
}
