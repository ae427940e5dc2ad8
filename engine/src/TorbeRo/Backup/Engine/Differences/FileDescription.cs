using System;

namespace TorbeRo.Backup.Engine
{
    /// <summary>
    /// What the plan recorded of the file at its last backup.
    /// </summary>
    public class FileDescription
    {
        public DateTime ModifyDateUTC { get; set; }
    }
}
