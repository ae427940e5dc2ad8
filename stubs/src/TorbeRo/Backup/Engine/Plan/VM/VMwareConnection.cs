// Stand-in for the console's VMware ESXi/vCenter client (over TorbeRo.Backup.VM.VmInventory and the hosts of
// TorbeRo.Stubs.VmHost): the server kind, its hosts, their sockets and machines. Cancel tokens are not read.
using System;
using System.Collections.Generic;
using TorbeRo.Backup.VM;

namespace TorbeRo.Backup.Engine.Plan.VM
{
    public class VMwareConnection : IDisposable
    {
        private readonly VmInventory m_inventory;

        public VMwareConnection(string server, string login, string password)
        {
            m_inventory = new VmInventory(server, login, password);
        }

        public bool IsVCenter(object cancel)
        {
            return m_inventory.IsVCenter;
        }

        public List<HostInfo> GetHosts(object cancel)
        {
            List<HostInfo> hosts = new List<HostInfo>();
            foreach (string host in m_inventory.GetHostNames())
            {
                hosts.Add(new HostInfo { Name = host, FullPath = m_inventory.Server + "/" + host });
            }
            return hosts;
        }

        public List<VirtualMachineInfo2> GetMachines(string host, object cancel)
        {
            List<VirtualMachineInfo2> machines = new List<VirtualMachineInfo2>();
            foreach (VmInfo machine in m_inventory.GetHostMachines(host))
            {
                machines.Add(new VirtualMachineInfo2 { Name = machine.GetName() });
            }
            return machines;
        }

        public List<VmInfo> GetMachineList(object cancel)
        {
            return new List<VmInfo>(m_inventory.GetVirtualMachines(cancel));
        }

        public int GetSockets(string host, object cancel)
        {
            return m_inventory.GetSockets(host);
        }

        /// <summary>The sockets of the server's host: a standalone server is its own host.</summary>
        public int GetHostSocketCount(string server, object cancel)
        {
            List<string> hosts = m_inventory.GetHostNames();
            string host = hosts.Find(h => string.Equals(h, server, StringComparison.OrdinalIgnoreCase));
            return m_inventory.GetSockets(host ?? (hosts.Count == 1 ? hosts[0] : server));
        }

        public void Dispose()
        {
        }
    }

    public class HostInfo
    {
        public string Name { get; set; }
        public string FullPath { get; set; }
    }

    public class VirtualMachineInfo2
    {
        public string Name { get; set; }
    }
}
