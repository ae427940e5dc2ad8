// Stand-in for the VM client's virtual machine (a machine folder of TorbeRo.Stubs.VmHost): name, power state,
// disks, and its backup (a copy of its settings and disk files into a folder).
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.VM
{
    public class VmInfo
    {
        private readonly string m_host;
        private readonly string m_folder;

        internal VmInfo(string host, string folder)
        {
            m_host = host;
            m_folder = folder;
        }

        private VmMachineData Data()
        {
            return StandInSettings.Load<VmMachineData>(Path.Combine(m_folder, "vm.xml"));
        }

        public string GetName()
        {
            return Data().Name;
        }

        public string GetHostName()
        {
            return m_host;
        }

        public VMPowerStates GetPowerState()
        {
            return Data().PowerState;
        }

        public void SetPowerState(VMPowerStates state)
        {
            VmMachineData data = Data();
            data.PowerState = state;
            StandInSettings.Save(Path.Combine(m_folder, "vm.xml"), data);
        }

        public string[] GetDiskFiles()
        {
            return Directory.GetFiles(Path.Combine(m_folder, "disks"), "*", SearchOption.AllDirectories);
        }

        /// <summary>
        /// Copies the machine's settings (vm.xml) and disk files (disks/) into targetFolder. A running machine is
        /// copied as it stands, as from a snapshot. A failure gives a failed result with its message.
        /// </summary>
        public VmBackupResult BackUp(string targetFolder)
        {
            string name = GetName();
            try
            {
                if (Directory.Exists(targetFolder))
                {
                    Directory.Delete(targetFolder, true);
                }
                StandInSettings.CopyFolder(Path.Combine(m_folder, "disks"), Path.Combine(targetFolder, "disks"));
                File.Copy(Path.Combine(m_folder, "vm.xml"), Path.Combine(targetFolder, "vm.xml"), true);
                long size = 0;
                foreach (string file in Directory.GetFiles(targetFolder, "*", SearchOption.AllDirectories))
                {
                    size += new FileInfo(file).Length;
                }
                return new VmBackupResult(true, string.Format("The machine '{0}' was backed up ({1} bytes).", name, size), name, size);
            }
            catch (Exception e)
            {
                return new VmBackupResult(false, string.Format("The machine '{0}' was not backed up: {1}", name, e.Message), name, 0);
            }
        }
    }

    public enum VMPowerStates
    {
        poweredOff,
        poweredOn,
        suspended
    }
}
