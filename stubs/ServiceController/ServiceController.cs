// Stand-in for System.ServiceProcess.ServiceController (Mono's GetServices throws
// NotImplementedException). Like Windows, it keeps the services in the registry (Mono's here):
// HKLM\SYSTEM\CurrentControlSet\Services\<name> with the values DisplayName and Status
// (a ServiceControllerStatus number; Stopped when absent). Start sets the service running.
using System.Linq;
using Microsoft.Win32;

namespace System.ServiceProcess
{
    /// <summary>State of a service.</summary>
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    /// <summary>A service of this machine, named by its service name or its display name.</summary>
    public class ServiceController
    {
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";

        private readonly string _name;

        public ServiceController(string name)
        {
            _name = name;
        }

        public string DisplayName
        {
            get { return (string)OpenKey(false).GetValue("DisplayName", _name); }
        }

        public ServiceControllerStatus Status
        {
            get { return (ServiceControllerStatus)(int)OpenKey(false).GetValue("Status", (int)ServiceControllerStatus.Stopped); }
        }

        public void Start()
        {
            OpenKey(true).SetValue("Status", (int)ServiceControllerStatus.Running, RegistryValueKind.DWord);
        }

        public static ServiceController[] GetServices()
        {
            using (RegistryKey services = Registry.LocalMachine.OpenSubKey(ServicesKey))
            {
                if (services == null)
                    return new ServiceController[0];
                return services.GetSubKeyNames().Select(n => new ServiceController(n)).ToArray();
            }
        }

        private RegistryKey OpenKey(bool writable)
        {
            RegistryKey services = Registry.LocalMachine.OpenSubKey(ServicesKey);
            string key = services == null ? null : services.GetSubKeyNames().FirstOrDefault(n =>
                string.Equals(n, _name, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(services.OpenSubKey(n).GetValue("DisplayName") as string, _name, StringComparison.OrdinalIgnoreCase));
            if (key == null)
                throw new InvalidOperationException("Service " + _name + " was not found on computer '.'.");
            return services.OpenSubKey(key, writable);
        }
    }
}
