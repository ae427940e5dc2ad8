using System;
using System.IO;
using System.Linq;
using TorbeRo.Backup.Engine;
using TorbeRo.Backup.Engine.BackupBrowser.VM;
using TorbeRo.Backup.Engine.Cloud.Connection;
using TorbeRo.Backup.Engine.Plan;
using TorbeRo.Backup.Engine.Plan.VM;
using TorbeRo.Backup.Engine.Properties;
using TorbeRo.Backup.Engine.Status;
using TorbeRo.Backup.Engine.Status.Error;
using TorbeRo.Backup.Engine.WindowsServer;
using TorbeRo.Backup.VM;
using TorbeRo.Stubs;
using Xunit;

namespace TorbeRo.Tests.Runner
{
    /// <summary>
    /// VM and system image backups and the VMware restore, on stand-in hosts and volumes. A backup
    /// plan needs a licence, so its engine is driven from behind the gate: the steps of Run2 after CheckLicense.
    /// </summary>
    public class VmAndImageTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "vm-" + Guid.NewGuid());
        private readonly BaseConnection account;

        public VmAndImageTests()
        {
            EngineSettings.DefaultSettingsFolder = folder;
            StandInSettings.UseSettingsFolder(folder);
            account = new FileSystemConnection { DisplayName = "Local", Bucket = Path.Combine(folder, "store") };
            EngineSettings.Instance.Accounts.Add(account);
            EngineSettings.Save();
            VmHost.CreateServer("esx1", VmHost.ESXi, "6.7", "root", "pw");
            VmHost.AddHost("esx1", "esx1", 2);
            File.WriteAllText(Path.Combine(VmHost.AddMachine("esx1", "esx1", "web", VMPowerStates.poweredOn), "web.vmdk"), "web disk");
            File.WriteAllText(Path.Combine(VmHost.AddMachine("esx1", "esx1", "db", VMPowerStates.poweredOff), "db.vmdk"), "db disk");
        }

        public void Dispose()
        {
            TempFolder.Delete(folder);
        }

        internal class Esxi : BackupVirtualMachinesESXi
        {
            public Esxi(BackupVirtualMachinesESXiPlan plan) : base(plan) { }
            public ExecutionStatus RunBehindGate(out BaseError error) { Initialize(); Execute(); statusTimer.Dispose(); return ComputeExecutionStatus(false, out error); }
        }

        internal class HyperV : BackupVirtualMachinesHyperV
        {
            public HyperV(BackupVirtualMachinesHyperVPlan plan) : base(plan) { }
            public ExecutionStatus RunBehindGate(out BaseError error) { Initialize(); Execute(); statusTimer.Dispose(); return ComputeExecutionStatus(false, out error); }
        }

        internal class Image : BackupSystemImage
        {
            public Image(BackupSystemImagePlan plan) : base(plan) { }
            public ExecutionStatus RunBehindGate(out BaseError error) { Initialize(); Execute(); statusTimer.Dispose(); return ComputeExecutionStatus(false, out error); }
        }

        private T Saved<T>(T plan) where T : BasePlan
        {
            plan.Name = typeof(T).Name;
            plan.ConnectionID = account.ID;
            PlanStore.Save(plan);
            return plan;
        }

        private string[] StoredMachines(string server)
        {
            VMEspBackup backup = VMEspBackupManager.Create(account, new FileScanner(account, false, true).PlanHistory).Backups.Single(b => b.HistoryPath == "$VM$/" + server);
            return backup.Machines.Select(m => m.RelativePath).OrderBy(m => m).ToArray();
        }

        [Fact]
        public void EsxiBackupStoresTheSelectedMachinesAndReportsAMissingOne()
        {
            var plan = Saved(new BackupVirtualMachinesESXiPlan { ConnectionHost = "esx1", Login = "root", Password = "pw", VMBackupType = VMBackupTypes.Selected });
            plan.VirtualMachines.AddRange(new[] { "web", "db", "gone" });
            BaseError error;
            using (var engine = new Esxi(plan))
            {
                Assert.Equal(ExecutionStatus.Error, engine.RunBehindGate(out error));
            }
            Assert.Equal(Resources.strErrorOneOrMoreVMwareNotFound, error.Message);
            Assert.Equal(new[] { "db", "web" }, StoredMachines("esx1"));
        }

        [Fact]
        public void HyperVBackupStoresThePoweredOnMachines()
        {
            VmHost.CreateServer(Environment.MachineName, VmHost.HyperV, "10.0", null, null);
            VmHost.AddHost(Environment.MachineName, Environment.MachineName, 1);
            File.WriteAllText(Path.Combine(VmHost.AddMachine(Environment.MachineName, Environment.MachineName, "dc", VMPowerStates.poweredOn), "dc.vhdx"), "dc");
            VmHost.AddMachine(Environment.MachineName, Environment.MachineName, "lab", VMPowerStates.poweredOff);
            var plan = Saved(new BackupVirtualMachinesHyperVPlan { VMBackupType = VMBackupTypes.AllPowerdOn });
            BaseError error;
            using (var engine = new HyperV(plan))
            {
                Assert.Equal(ExecutionStatus.Success, engine.RunBehindGate(out error));
            }
            Assert.Equal(new[] { "dc" }, StoredMachines(Environment.MachineName));
        }

        [Fact]
        public void SystemImageIsStoredAndFoundForASystemStateRestore()
        {
            WindowsServerBackupHost.InstallFeature();
            string c = WindowsServerBackupHost.AddVolume("C:", "System", true, true);
            Directory.CreateDirectory(Path.Combine(c, "Windows"));
            File.WriteAllText(Path.Combine(c, "Windows", "kernel.sys"), "kernel");
            File.WriteAllText(Path.Combine(WindowsServerBackupHost.AddVolume("D:", "Data", false, false), "data.txt"), "data");
            var plan = Saved(new BackupSystemImagePlan());
            plan.BackupSubjects.AddRange(new[] { "C:", "D:" });
            BaseError error;
            using (var engine = new Image(plan))
            {
                Assert.Equal(ExecutionStatus.Success, engine.RunBehindGate(out error));
            }
            SystemImageManager images = SystemImageManager.Create(account, new FileScanner(account, false, true).PlanHistory);
            Assert.Equal(3, images.GetSystemImageBackupFileList(SystemImageBackupKinds.LocalSystemImage, DateTime.MinValue).Files.Count);
            SystemImageFileList system = images.GetSystemImageBackupFileList(SystemImageBackupKinds.OSDriverOnly, DateTime.UtcNow.AddMinutes(1));
            Assert.EndsWith("/Windows/kernel.sys", system.Files.Single().HistoryPath);
            Assert.Null(images.GetSystemImageBackupFileList(SystemImageBackupKinds.LocalSystemImage, DateTime.UtcNow.AddDays(-1)));
        }

        [Fact]
        public void ASecondImageRunWithBlockLevelStoresTheChangedPagesThatASystemStateRestoreRebuilds()
        {
            WindowsServerBackupHost.InstallFeature();
            byte[] data = new byte[16 * 4096];
            new Random(1).NextBytes(data);
            string disk = Path.Combine(WindowsServerBackupHost.AddVolume("D:", "Data", false, false), "data.bin");
            var plan = Saved(new BackupSystemImagePlan { UseDifferentialUpload = true });
            plan.BackupSubjects.Add("D:");
            BaseError error;
            for (int run = 0; run < 2; run++)
            {
                data[run * 4096]++;
                File.WriteAllBytes(disk, data);
                System.Threading.Thread.Sleep(1100 * run);
                using (var engine = new Image(plan))
                {
                    Assert.Equal(ExecutionStatus.Success, engine.RunBehindGate(out error));
                }
            }
            var stored = new UsageSnapshot(account).GetFiles().Where(f => f.Path.EndsWith("/data.bin")).OrderBy(f => f.Path).Select(f => f.LastVersion).ToList();
            Assert.Equal(new[] { false, true }, stored.Select(v => TorbeRo.Backup.Engine.Cloud.StoredObjectFormat.IsDifferential(v.Key)));
            Assert.InRange(stored[1].CompressedSize, 4096, 2 * 4096);
            var restore = Saved(new RestorePlan { RestorePlanType = RestorePlanType.SystemStateOnly, Destination = Path.Combine(folder, "restored") });
            using (RestoreTask task = new RestoreTask(restore))
            {
                Assert.True(task.Run2());
            }
            Assert.Equal(data, File.ReadAllBytes(Directory.GetFiles(Path.Combine(folder, "restored"), "data.bin", SearchOption.AllDirectories).Single()));
        }

        [Fact]
        public void VmwareRestorePutsABackedUpMachineOnAHost()
        {
            var backupPlan = Saved(new BackupVirtualMachinesESXiPlan { ConnectionHost = "esx1", Login = "root", Password = "pw", VMBackupType = VMBackupTypes.AllVms });
            BaseError error;
            using (var engine = new Esxi(backupPlan))
            {
                engine.RunBehindGate(out error);
            }
            var plan = Saved(new RestoreVirtualMachinesESXiPlan { ConnectionHost = "esx1", User = "root", Password = "pw", PowerOn = true });
            plan.VirtualMachines.Add(new RestoredVirtualMachine { HostName = "esx1", VMName = "db", NewVMName = "db2" });
            using (var engine = new RestoreVirtualMachinesESXi(plan))
            {
                Assert.True(engine.Run2());
            }
            VmInfo restored = new VmInventory("esx1", "root", "pw").GetVirtualMachines(null).Single(vm => vm.GetName() == "db2");
            Assert.Equal(VMPowerStates.poweredOn, restored.GetPowerState());
            Assert.Equal("db disk", File.ReadAllText(restored.GetDiskFiles().Single()));
        }

        [Fact]
        public void VmBackupOverTheLicensedMachineCountStops()
        {
            var plan = Saved(new BackupVirtualMachinesESXiPlan { ConnectionHost = "esx1", Login = "root", Password = "pw", VMBackupType = VMBackupTypes.AllVms });
            using (var engine = new BackupVirtualMachinesESXi(plan))
            {
                Assert.False(engine.Run2());
                Assert.Equal(ExecutionStatus.FatalError, engine.GetStatus().Mode);
                Assert.Equal(string.Format(Resources.VMware_LicenseLimit_Error, 0, 2), engine.GetStatus().Error.Message);
                engine.statusTimer.Dispose();
            }
            Assert.Empty(new FileScanner(account, false, true).PlanHistory.GetFiles());
        }
    
        [Fact]
        public void TheRunnerStartsAndALicensedPlanEndsAtTheGate()
        {
            string events = Path.Combine(folder, "EventLog");
            Func<string[], string> run = args =>
            {
                var info = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BackupPlanRunner.exe") + "\" " + string.Join(" ", args));
                info.UseShellExecute = false;
                info.RedirectStandardOutput = true;
                info.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + events;
                using (var process = System.Diagnostics.Process.Start(info))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    return process.ExitCode + " " + output;
                }
            };
            Assert.StartsWith("1 Switch for backup plan ID was not provided", run(new string[0]));

            var plan = Saved(new BackupVirtualMachinesESXiPlan { ConnectionHost = "esx1", Login = "root", Password = "pw" });
            Assert.StartsWith("1 ERRORS, please see log", run(new[] { plan.ID.ToString(), "\"" + folder + "\"" }));
            Assert.Contains("message: License", string.Join("", Directory.GetFiles(events, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText)));
            Assert.Empty(new FileScanner(account, false, true).PlanHistory.GetFiles());
        }

        [Fact]
        public void ASecondVmRunStoresDifferentialVersions()
        {
            var plan = Saved(new BackupVirtualMachinesESXiPlan { ConnectionHost = "esx1", Login = "root", Password = "pw", VMBackupType = VMBackupTypes.AllVms });
            BaseError error;
            for (int run = 0; run < 2; run++)
            {
                System.Threading.Thread.Sleep(1100 * run);
                using (var engine = new Esxi(plan))
                {
                    Assert.Equal(ExecutionStatus.Success, engine.RunBehindGate(out error));
                }
            }
            Assert.Contains(Directory.GetFiles(account.Bucket, "*.diff", SearchOption.AllDirectories), f => f.Contains("/web.vmdk/"));
        }
}
}
