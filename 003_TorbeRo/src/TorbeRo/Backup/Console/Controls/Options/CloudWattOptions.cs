using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A CloudWatt account.
    /// </summary>
    public class CloudWattOptions : OpenStackOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs; the inherited OpenStack handlers cast it to
            // OpenStackConnection.
            get { return m_connection ?? (m_connection = new CloudWattConnection()); }
            set { m_connection = value; }
        }
    }
}
