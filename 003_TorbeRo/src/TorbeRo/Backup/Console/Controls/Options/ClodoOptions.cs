using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A Clodo account.
    /// </summary>
    public class ClodoOptions : OpenStackOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs; it must be an OpenStackConnection, since every
            // inherited handler casts to one.
            get { return m_connection ?? (m_connection = new ClodoConnection()); }
            set { m_connection = value; }
        }
    }
}
