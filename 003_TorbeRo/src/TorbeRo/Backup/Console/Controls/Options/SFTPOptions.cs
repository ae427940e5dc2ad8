using System.ComponentModel;
using TorbeRo.Backup.Engine.Cloud.Connection;

namespace TorbeRo.Backup.Console.Controls.Options
{
    /// <summary>
    /// An SFTP server account: the FTP page on an SFTP connection.
    /// </summary>
    public class SFTPOptions : FTPOptions
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BaseConnection Connection
        {
            get
            {
                if (m_connection == null)
                {
                    m_connection = new SFTPConnection();
                    base.Connection = m_connection;
                }
                return base.Connection;
            }
            set { m_connection = value; base.Connection = value; }
        }
    }
}
