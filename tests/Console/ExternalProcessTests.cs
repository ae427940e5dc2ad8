using System;
using System.IO;
using Xunit;

namespace TorbeRo.Tests.Console
{
    public class ExternalProcessTests
    {
        [UiFact]
        public void RestartsTheServiceThroughASecondConsoleAndReadsItsExitCode()
        {
            Assert.True(ExternalProcess.RunByThreadId(IntPtr.Zero));

            string record = File.ReadAllText(Path.Combine(Path.GetTempPath(), "TorbeRo.StandIns", "Services", "BackupService.xml"));
            // Only the text before "</Requests>" is checked, so the last request recorded for the
            // service must be "restart".
            Assert.EndsWith("<string>restart</string>", record.Substring(0, record.IndexOf("</Requests>")).TrimEnd());
        }
    }
}
