using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A HP Cloud account.
    /// </summary>
    public class HPCloudOptions : OpenStackOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs; it must be an OpenStackConnection, as the
            // inherited handlers cast to one.
            get { return m_connection ?? (m_connection = new HPCloudConnection()); }
            set { m_connection = value; }
        }
    }
}
