// Stand-in for the VM client's connection to a VMware ESXi/vCenter server or Hyper-V host (the folder tree of
// TorbeRo.Stubs.VmHost): its hosts, sockets and machines, and the restore of a machine from a backup folder.
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Stubs;

namespace TorbeRo.Backup.VM
{
    public class VmInventory
    {
        private readonly VmServerData m_server;

        /// <summary>Logs in to the server; throws when there is no such server or the login is refused. A Hyper-V host
        /// (kind HyperV) takes the Windows login of the caller: login and password may be null.</summary>
        public VmInventory(string server, string login, string password)
        {
            m_server = StandInSettings.Load<VmServerData>(Path.Combine(VmHost.ServerFolder(server), "server.xml"));
            if (m_server == null)
            {
                throw new InvalidOperationException(string.Format("Cannot connect to the host '{0}'.", server));
            }
            if (m_server.Kind != VmHost.HyperV && !(string.Equals(m_server.Login, login, StringComparison.OrdinalIgnoreCase) && m_server.Password == password))
            {
                throw new UnauthorizedAccessException(string.Format("Cannot complete login due to an incorrect user name or password for '{0}'.", server));
            }
        }

        public string Server
        {
            get { return m_server.Name; }
        }

        public bool IsVCenter
        {
            get { return m_server.Kind == VmHost.VCenter; }
        }

        public string Version
        {
            get { return m_server.Version; }
        }

        public List<string> GetHostNames()
        {
            List<string> hosts = new List<string>();
            string folder = Path.Combine(VmHost.ServerFolder(m_server.Name), "hosts");
            if (Directory.Exists(folder))
            {
                foreach (string host in Directory.GetDirectories(folder))
                {
                    VmHostData data = StandInSettings.Load<VmHostData>(Path.Combine(host, "host.xml"));
                    if (data != null)
                    {
                        hosts.Add(data.Name);
                    }
                }
            }
            hosts.Sort(StringComparer.OrdinalIgnoreCase);
            return hosts;
        }

        public int GetSockets(string host)
        {
            VmHostData data = StandInSettings.Load<VmHostData>(Path.Combine(VmHost.HostFolder(m_server.Name, host), "host.xml"));
            if (data == null)
            {
                throw new InvalidOperationException(string.Format("There is no host '{0}' on '{1}'.", host, m_server.Name));
            }
            return data.Sockets;
        }

        /// <summary>The machines of every host. The cancel source is not read: the listing is local and short.</summary>
        public IEnumerable<VmInfo> GetVirtualMachines(object cancel)
        {
            List<VmInfo> machines = new List<VmInfo>();
            foreach (string host in GetHostNames())
            {
                machines.AddRange(GetHostMachines(host));
            }
            return machines;
        }

        public List<VmInfo> GetHostMachines(string host)
        {
            List<VmInfo> machines = new List<VmInfo>();
            string folder = Path.Combine(VmHost.HostFolder(m_server.Name, host), "vms");
            if (Directory.Exists(folder))
            {
                foreach (string machine in Directory.GetDirectories(folder))
                {
                    if (File.Exists(Path.Combine(machine, "vm.xml")))
                    {
                        machines.Add(new VmInfo(host, machine));
                    }
                }
            }
            machines.Sort((a, b) => string.Compare(a.GetName(), b.GetName(), StringComparison.OrdinalIgnoreCase));
            return machines;
        }

        /// <summary>
        /// Restores a machine from a folder that VmInfo.BackUp wrote (vm.xml and disks/) to a host under a name, on a
        /// datastore (may be null). An existing machine of that name is replaced only with overwrite.
        /// </summary>
        public VmInfo Restore(string backupFolder, string host, string name, string datastore, bool overwrite, bool powerOn)
        {
            GetSockets(host);
            VmMachineData data = StandInSettings.Load<VmMachineData>(Path.Combine(backupFolder, "vm.xml"));
            if (data == null)
            {
                throw new InvalidDataException(string.Format("'{0}' holds no machine backup.", backupFolder));
            }
            string folder = VmHost.MachineFolder(m_server.Name, host, name);
            if (Directory.Exists(folder))
            {
                if (!overwrite)
                {
                    throw new InvalidOperationException(string.Format("The machine '{0}' already exists on '{1}'.", name, host));
                }
                Directory.Delete(folder, true);
            }
            StandInSettings.CopyFolder(Path.Combine(backupFolder, "disks"), Path.Combine(folder, "disks"));
            data.Name = name;
            data.Datastore = datastore;
            data.PowerState = powerOn ? VMPowerStates.poweredOn : VMPowerStates.poweredOff;
            StandInSettings.Save(Path.Combine(folder, "vm.xml"), data);
            return new VmInfo(host, folder);
        }
    }
}
