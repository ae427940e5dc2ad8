using System.IO;
using System.Text;

namespace TorbeRo.Backup.Engine.Utils.Report
{
    /// <summary>
    /// Writes a history report as a CSV file, one line per record after a header line.
    /// </summary>
    public static class ReportCsvExporter
    {
        public static void Export(ReportSet<ReportItem> report, string path)
        {
            // Size and Duration are written bare as numbers. Every text cell is quoted, so commas
            // and line breaks inside it stay in one cell.
            StringBuilder csv = new StringBuilder("Operation,File,Size,Finish,Duration,Modification,Message\r\n");
            foreach (ReportItem item in report)
            {
                csv.Append(string.Join(",", Quote(DisplayFormatter.GetOperationTypeName(item.GetOperationType())), Quote(item.GetFileName()),
                    item.GetSize(), Quote(item.GetFinishTime().ToString("s")), item.GetTotalSeconds(),
                    Quote(item.GetModificationDate().ToString("s")), Quote(item.GetMessage()))).Append("\r\n");
            }
            // Encoding.UTF8 writes a byte order mark at the start of the file.
            File.WriteAllText(path, csv.ToString(), Encoding.UTF8);
        }

        private static string Quote(string value)
        {
            // Inner quotes are doubled as CSV requires: a"b becomes "a""b".
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
