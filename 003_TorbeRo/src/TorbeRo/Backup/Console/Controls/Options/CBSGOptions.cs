using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// A the product's storage gateway account.
    /// </summary>
    public class CBSGOptions : DunkelOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            // Only the connection type differs from DunkelOptions; it must derive from
            // S3CommonConnection, as the inherited service-point steps cast to it.
            get { return m_connection ?? (m_connection = new SGConnection()); }
            set { m_connection = value; }
        }
    }
}
