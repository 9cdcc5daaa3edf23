using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace SylaRio
{
    /// <summary>
    /// Installs SylaRio as the service "SylaRio", the name that /r, /s and Program's registry path use.
    /// </summary>
    [RunInstaller(true)]
    public class MyServiceInstaller : Installer
    {
        public MyServiceInstaller()
        {
            ServiceProcessInstaller oProcessInstaller = new ServiceProcessInstaller();
            oProcessInstaller.Account = ServiceAccount.LocalSystem;

            ServiceInstaller oServiceInstaller = new ServiceInstaller();
            oServiceInstaller.ServiceName = "SylaRio";
            oServiceInstaller.DisplayName = "SylaRio";
            oServiceInstaller.StartType = ServiceStartMode.Automatic;

            Installers.Add(oProcessInstaller);
            Installers.Add(oServiceInstaller);
        }
    }
}
