/*
 * Entry point for the SylaRio executable. A recognised switch installs, uninstalls, starts or
 * stops the Windows service, or shows the settings or help dialog, and then exits. With no
 * recognised switch the process runs as the service itself. Switches are compared without regard
 * to case, and only the first recognised one is acted on because every branch returns. Results and
 * failures of service operations go to the event log.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.ServiceProcess;
using System.Configuration.Install;

namespace SylaRio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [MTAThread]
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                // Unrecognised arguments are skipped, so "foo /u" uninstalls while "foo" alone
                // falls through to ServiceBase.Run.
                foreach (string sArg in args)
                {
                    if (sArg.ToLower() == "/i")
                    {
                        // TransactedInstaller rolls back its installers if Install fails. The
                        // /assemblypath argument tells the service installer which executable the
                        // service runs, here this one.
                        TransactedInstaller ti = new TransactedInstaller();
                        MyServiceInstaller mi = new MyServiceInstaller();
                        ti.Installers.Add(mi);
                        string path = String.Format("/assemblypath={0}",
                                   System.Reflection.Assembly.GetExecutingAssembly().Location);
                        String[] cmdline = { path };
                        InstallContext ctx = new InstallContext("", cmdline);
                        ti.Context = ctx;
                        try
                        {
                            // The empty Hashtable is the saved state the installers record into
                            // during installation.
                            ti.Install(new System.Collections.Hashtable());
                        }
                        catch (Exception oExc)
                        {
                            EventViewer.EventLogger.LogEvent("Exception while installing service: " + oExc.Message,
                                EventLogEntryType.Error);
                            return;
                        }
                        try
                        {
                            // Adding the description is best effort. If the key cannot be opened
                            // (OpenSubKey returns null) or written, the exception is swallowed and
                            // installation still counts as done.
                            Microsoft.Win32.RegistryKey oRegKey =
                                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                                    @"System\CurrentControlSet\Services\SylaRio", true);
                            oRegKey.SetValue("Description",
                                "Service to look in Windows folders to add files to Alchemy databases.");
                            oRegKey.Close();
                        }
                        catch
                        {
                        }

                        EventViewer.EventLogger.LogEvent("Service installed", EventLogEntryType.Information);
                        return;
                    }

                    if (sArg.ToLower() == "/u")
                    {
                        TransactedInstaller ti = new TransactedInstaller();
                        MyServiceInstaller mi = new MyServiceInstaller();
                        ti.Installers.Add(mi);
                        string path = String.Format("/assemblypath={0}",
                                   System.Reflection.Assembly.GetExecutingAssembly().Location);
                        String[] cmdline = { path };
                        InstallContext ctx = new InstallContext("", cmdline);
                        ti.Context = ctx;
                        try
                        {
                            // Uninstall gets no saved state. On failure the error is logged and
                            // the method returns without the success entry.
                            ti.Uninstall(null);
                        }
                        catch (Exception oExc)
                        {
                            EventViewer.EventLogger.LogEvent("Exception while uninstalling service: " + oExc.Message,
                                EventLogEntryType.Error);
                            return;
                        }

                        EventViewer.EventLogger.LogEvent("Service is uninstalled", EventLogEntryType.Information);
                        return;
                    }
                    if (sArg.ToLower() == "/r")
                    {
                        try
                        {
                            // The name "SylaRio" here and in the registry path must match the
                            // name the installer registers.
                            ServiceController oService = new ServiceController();
                            oService.ServiceName = "SylaRio";
                            // Start only asks the service control manager to start the service and
                            // does not wait for it, so the event entry records the request, not a
                            // confirmed running state.
                            oService.Start();
                            EventViewer.EventLogger.LogEvent("SylaRio service started", EventLogEntryType.Information);
                        }
                        catch (Exception oExc)
                        {
                            EventViewer.EventLogger.LogEvent("Exception while trying to start the SylaRio service: " + oExc.Message,
                                EventLogEntryType.Error);
                        }
                        return;
                    }
                    if (sArg.ToLower() == "/s")
                    {
                        try
                        {
                            ServiceController oService = new ServiceController();
                            oService.ServiceName = "SylaRio";
                            // As with Start, Stop does not wait for the service to reach the
                            // stopped state.
                            oService.Stop();
                            EventViewer.EventLogger.LogEvent("SylaRio service stopped", EventLogEntryType.Information);
                        }
                        catch (Exception oExc)
                        {
                            EventViewer.EventLogger.LogEvent("Exception while trying to stop the SylaRio service: " + oExc.Message,
                                EventLogEntryType.Error);
                        }
                        return;
                    }
                    if (sArg.ToLower() == "/setup")
                    {
                        // /setup shows the settings dialog modally and exits when it closes,
                        // without touching the service.
                        Application.EnableVisualStyles();
                        Application.DoEvents();
                        SettingsForm oDialogSettings = new SettingsForm();
                        oDialogSettings.ShowDialog();
                        return;
                    }

                    if (sArg.ToLower() == "/?")
                    {
                        MessageBox.Show(null, "SylaRio options:\n\n" +
                                              "Usage: SylaRio.exe [/?|/i|/u|/r|/s|/setup]\n\n" +
                                              "/?\tShow this help\n" +
                                              "/i\tInstall Windows service\n" +
                                              "/u\tUninstall Windows service\n" +
                                              "/r\tRun/start Windows service\n" +
                                              "/s\tStop Windows service\n" +
                                              "/setup\tShow settings dialog",
                                              "SylaRio", MessageBoxButtons.OK, MessageBoxIcon.Question);
                        return;
                    }
                }
            }

            // Without a recognised switch, control passes to the service control manager.
            // ServiceBase.Run blocks while the service runs and works only when the service
            // control manager started the process.
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new SylaRioService() };
            ServiceBase.Run(ServicesToRun);

        }
    }
}
