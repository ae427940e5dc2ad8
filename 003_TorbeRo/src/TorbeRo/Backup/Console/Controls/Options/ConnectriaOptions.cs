using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A Connectria account.
    /// </summary>
    public class ConnectriaOptions : DunkelOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs from DunkelOptions; it must derive from
            // S3CommonConnection.
            get { return m_connection ?? (m_connection = new ConnectriaConnection()); }
            set { m_connection = value; }
        }
    }
}
