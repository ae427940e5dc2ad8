using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A DreamObjects account.
    /// </summary>
    public class DreamObjectsOptions : DunkelOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs from DunkelOptions; it must derive from
            // S3CommonConnection for the service point.
            get { return m_connection ?? (m_connection = new DreamObjectsConnection()); }
            set { m_connection = value; }
        }
    }
}
