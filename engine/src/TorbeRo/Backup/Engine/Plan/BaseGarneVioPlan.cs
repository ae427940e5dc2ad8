using System;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A copy plan: the files of another account (SourceConnectionID) are copied into the plan's account.
    /// </summary>
    public class BaseGarneVioPlan : Plan
    {
        public Guid SourceConnectionID { get; set; }
        public string DecryptionPassword { get; set; }
    }
}
