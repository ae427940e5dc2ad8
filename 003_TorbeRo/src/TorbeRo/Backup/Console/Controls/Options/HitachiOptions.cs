using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A Hitachi account.
    /// </summary>
    public class HitachiOptions : DunkelOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs from DunkelOptions; the inherited steps cast it to
            // S3CommonConnection.
            get { return m_connection ?? (m_connection = new HitachiConnection()); }
            set { m_connection = value; }
        }
    }
}
