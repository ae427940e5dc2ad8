using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A Cloudian account.
    /// </summary>
    public class CloudianOptions : DunkelOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs from DunkelOptions; it must derive from
            // S3CommonConnection.
            get { return m_connection ?? (m_connection = new CloudianConnection()); }
            set { m_connection = value; }
        }
    }
}
