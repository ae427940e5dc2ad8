using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A Mezeo account.
    /// </summary>
    public class MezeoOptions : DunkelOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs from DunkelOptions; the inherited steps cast it to
            // S3CommonConnection.
            get { return m_connection ?? (m_connection = new MezeoConnection()); }
            set { m_connection = value; }
        }
    }
}
