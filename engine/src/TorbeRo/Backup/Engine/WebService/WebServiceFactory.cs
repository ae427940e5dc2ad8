namespace TorbeRo.Backup.Engine.WebService
{
    /// <summary>
    /// Hands out the clients of the vendor's web services.
    /// </summary>
    public static class WebServiceFactory
    {
        public static ReportIssue GetReportIssue()
        {
            return new ReportIssue();
        }

        public static Notification2 GetNotification()
        {
            return new Notification2();
        }
    }
}
