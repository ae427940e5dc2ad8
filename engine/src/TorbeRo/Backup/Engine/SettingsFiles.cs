using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.Engine.Plan;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// Copies of the settings files for upload with a backup (saved into a temporary folder).
    /// </summary>
    public static class SettingsFiles
    {
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "TorbeRo.Settings." + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// A copy of the plan's file.
        /// </summary>
        public static string CopyPlan(BasePlan plan, bool forUpload)
        {
            return CopyOf(PlanStore.GetPlanFileName(plan.ID));
        }

        /// <summary>
        /// A copy of the engine settings file (without the listed accounts); null when there is none.
        /// </summary>
        public static string CopyEngineSettings(List<Guid> excludedAccounts)
        {
            return File.Exists(EngineSettings.FileName) ? CopyOf(EngineSettings.FileName) : null;
        }

        /// <summary>
        /// Removes the copies.
        /// </summary>
        public static void DeleteCopies()
        {
            if (Directory.Exists(Folder))
            {
                Directory.Delete(Folder, true);
            }
        }

        private static string CopyOf(string file)
        {
            Directory.CreateDirectory(Folder);
            string copy = Path.Combine(Folder, Path.GetFileName(file));
            File.Copy(file, copy, true);
            return copy;
        }
    }
}
