using System.Collections.Generic;

namespace TorbeRo.Backup.Engine.Plan
{
    /// <summary>
    /// A List of PlanItem under another name, adding no members.
    /// </summary>
    public class PlanItems : List<PlanItem>
    {
    }
}
