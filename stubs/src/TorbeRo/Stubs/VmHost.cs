// Stand-in for VMware ESXi/vCenter servers and Hyper-V hosts: a folder tree under VMHosts/ in
// StandInSettings.DataFolder. A server is a folder with server.xml (name, kind, version, login); its hosts are
// folders under hosts/ with host.xml (CPU sockets); a host's machines are folders under vms/ with vm.xml (name,
// power state, datastore) and their disk files in disks/.
using System;
using System.Collections.Generic;
using System.IO;
using TorbeRo.Backup.VM;

namespace TorbeRo.Stubs
{
    public static class VmHost
    {
        public const string ESXi = "ESXi";
        public const string VCenter = "vCenter";
        public const string HyperV = "HyperV";

        internal static string ServerFolder(string server)
        {
            return Path.Combine(StandInSettings.Folder("VMHosts"), StandInSettings.SafeName((server ?? string.Empty).ToUpperInvariant()));
        }

        internal static string HostFolder(string server, string host)
        {
            return Path.Combine(ServerFolder(server), "hosts", StandInSettings.SafeName((host ?? string.Empty).ToUpperInvariant()));
        }

        internal static string MachineFolder(string server, string host, string machine)
        {
            return Path.Combine(HostFolder(server, host), "vms", StandInSettings.SafeName(machine));
        }

        /// <summary>Creates a server of a kind (ESXi, vCenter or HyperV) that accepts the given login.</summary>
        public static void CreateServer(string server, string kind, string version, string login, string password)
        {
            VmServerData data = new VmServerData { Name = server, Kind = kind, Version = version, Login = login, Password = password };
            StandInSettings.Save(Path.Combine(ServerFolder(server), "server.xml"), data);
        }

        /// <summary>Adds a host to a server (a standalone ESXi or Hyper-V server is its own one host).</summary>
        public static void AddHost(string server, string host, int sockets)
        {
            StandInSettings.Save(Path.Combine(HostFolder(server, host), "host.xml"), new VmHostData { Name = host, Sockets = sockets });
        }

        /// <summary>Adds a machine to a host and gives its disks folder, into which its disk files may be written.</summary>
        public static string AddMachine(string server, string host, string machine, VMPowerStates powerState)
        {
            string folder = MachineFolder(server, host, machine);
            Directory.CreateDirectory(Path.Combine(folder, "disks"));
            StandInSettings.Save(Path.Combine(folder, "vm.xml"), new VmMachineData { Name = machine, PowerState = powerState });
            return Path.Combine(folder, "disks");
        }
    }

    public class VmServerData
    {
        public string Name;
        public string Kind;
        public string Version;
        public string Login;
        public string Password;
    }

    public class VmHostData
    {
        public string Name;
        public int Sockets;
    }

    public class VmMachineData
    {
        public string Name;
        public VMPowerStates PowerState;
        public string Datastore;
    }
}
