using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// Client of the vendor's notification service: sends the notification of a run, which the
    /// service mails to the user.
    /// </summary>
    public class Notification2
    {
        /// <summary>
        /// A const: its value is compiled into callers in other assemblies.
        /// </summary>
        public const string ServiceName = "Notification";

        public void BackupFilesNotification(BackupNotificationFiles notification)
        {
            Send(notification);
        }

        /// <summary>
        /// Serialized by runtime type, so a derived notification's own fields go into the XML as
        /// well.
        /// </summary>
        internal static void Send(BackupNotificationBase notification)
        {
            StringWriter text = new StringWriter();
            new XmlSerializer(notification.GetType()).Serialize(text, notification);
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // Email and subject also go as separate fields beside the full XML.
            fields.Add("email", notification.UserEmail);
            fields.Add("subject", notification.Subject);
            fields.Add("notification", text.ToString());
            VendorWebService.Submit(ServiceName, fields);
        }

        public void BackupVMWareNotification(BackupNotificationVMWare notification)
        {
            Send(notification);
        }

        public void BackupSQLNotification(BackupNotificationSQLServer notification)
        {
            Send(notification);
        }
    }
}
