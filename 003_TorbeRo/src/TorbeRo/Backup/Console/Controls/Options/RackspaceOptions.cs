using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A Rackspace account.
    /// </summary>
    public class RackspaceOptions : OpenStackOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            get { return m_connection ?? (m_connection = new RackspaceConnection()); }
            set { m_connection = value; }
        }
    }
}
