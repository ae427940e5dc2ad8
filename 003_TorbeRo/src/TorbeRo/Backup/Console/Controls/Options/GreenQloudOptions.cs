using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A GreenQloud account.
    /// </summary>
    public class GreenQloudOptions : DunkelOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs from DunkelOptions; it must derive from
            // S3CommonConnection.
            get { return m_connection ?? (m_connection = new GreenQloudConnection()); }
            set { m_connection = value; }
        }
    }
}
