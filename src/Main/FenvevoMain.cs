/*
 * Entry point of the desktop application. Main configures log4net, subscribes the audit log
 * handler, relaunches from the long path if started through a short one, takes the named mutex,
 * parses the switches into a dictionary, and prepares culture and configuration. verifyExecution,
 * CheckDotNet and verifyUser can end the start early; before killing the process, the instance,
 * short-path and user checks fire a Failed launch record through LoggingMngr and unsubscribe the
 * handler. When the checks pass, the extension handler and add-ins are initialized and started, a
 * Success record is fired, and LaunchPad.BeginLaunch runs. Afterwards properties are saved and
 * add-ins ended. The process then restarts or kills its other same-name processes before exiting
 * with 0, or with 1 after a failed start.
 */
using log4net;
using System;
using System.Collections.Generic;

using ConfigurationManager = System.Configuration.ConfigurationManager;

using System.Diagnostics;
using System.Globalization;
using System.IO;

using System.Management;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using ICSharpCode.Core;
using Fenvevo.Core.Extension;
using Fenvevo.Core.Launcher;
using Fenvevo.Core.LoggingManager;
using Fenvevo.Core.Main.Resources;
using Fenvevo.Core.Security.Protection;
using Fenvevo.Core.Services.Configuration;
using Fenvevo.Core.Services.Splash;
using Fenvevo.Versioning;
using Microsoft.Win32;


namespace Fenvevo.Core.Main
{
    internal static class FenvevoMain
    {
        /// <summary>
        /// Shared by every method of this class; what it writes, and where, is set by the file
        /// InitLog loads.
        /// </summary>
        internal static ILog logger =
            LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Access rights for OpenProcessToken, of which GetProcessUserName passes only TOKEN_QUERY.
        /// The composite members OR 0x00020000 with basic rights, so TOKEN_READ is 0x00020008.
        /// </summary>
        [Flags]
        private enum TOKEN_ACCESS : uint
        {
            TOKEN_ASSIGN_PRIMARY = 0x00000001,
            TOKEN_DUPLICATE = 0x00000002,
            TOKEN_IMPERSONATE = 0x00000004,
            TOKEN_QUERY = 0x00000008,
            TOKEN_QUERY_SOURCE = 0x00000010,
            TOKEN_ADJUST_PRIVILEGES = 0x00000020,
            TOKEN_ADJUST_GROUPS = 0x00000040,
            TOKEN_ADJUST_DEFAULT = 0x00000080,
            TOKEN_ADJUST_SESSIONID = 0x00000100,
            TOKEN_READ = 0x00020000 | TOKEN_QUERY,
            TOKEN_WRITE = 0x00020000 | TOKEN_ADJUST_PRIVILEGES | TOKEN_ADJUST_GROUPS | TOKEN_ADJUST_DEFAULT,
            TOKEN_EXECUTE = 0x00020000
        }

        public const int TOKEN_QUERY = 0x00000008;
        public const int ERROR_NO_MORE_ITEMS = 259;

        /// <summary>
        /// Marks a switch in processArgs; its length is cut off the front to give the switch name,
        /// so "/uiculture" becomes "uiculture".
        /// </summary>
        private const string SWITCH_CH = "/";

        /// <summary>
        /// Retrieves a token associated with a specified user access token.
        /// </summary>
        /// <param name="ProcessHandle">A handle to the process with an access token of interest.</param>
        [DllImport("Advapi32.dll")]
        static extern bool OpenProcessToken(IntPtr ProcessHandle, TOKEN_ACCESS DesiredAccess, ref IntPtr TokenHandle);

        /// <summary>
        /// Closes an open object handle.
        /// </summary>
        /// <param name="handle">A valid handle to an open object.</param>
        [DllImport("kernel32.dll")]
        static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Takes the window handle as an int; verifyExecution passes the main window handle of
        /// another running instance.
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int SetForegroundWindow(int hWnd);

        /// <summary>
        /// Writes the long form of path into longPath, whose size is passed as longPathLength;
        /// verifyShortName compares the result with the assembly location.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetLongPathName(
        [MarshalAs(UnmanagedType.LPTStr)] string path,
         [MarshalAs(UnmanagedType.LPTStr)]StringBuilder longPath, int longPathLength);


        /// <summary>
        /// The audit subscription precedes every check that can end the start, the mutex precedes
        /// verifyExecution, which reads createNewMutex, and the switch dictionary precedes the
        /// culture, configuration flag, splash and user checks that read it.
        /// </summary>
        [STAThread]
        static void Main(string[] argstr)
        {
            //log4net 초기값을 설정하기 위해 먼저 적용해야만 한다.
            InitLog();

            // Subscribed first, so the Failed record of a short-path relaunch is kept.
            LoggingMngr.SubscribeAuditLogHandler();

            //바로가기 링크가 아닌 실제 경로명으로 변경
            verifyShortName();

            logger.Debug("##### FenvevoMain.Main() start #####");

            Thread.Sleep(300);

            Mutex masterMutex;
            const bool initiallyOwned = true;

            // createNewMutex is false when another process already holds the name "FENVEVO";
            // verifyExecution then ends this start.
            masterMutex = new Mutex(initiallyOwned, "FENVEVO", out bool createNewMutex);

            // Later steps read their switches from this dictionary (uiculture, splashoff,
            // adminonly), and the add-in calls receive it whole.
            Dictionary<string, string[]> argDict = processArgs(argstr);

            // Runs before the culture setup below, which reads CurrentCulture into the UI culture
            // and ResourceService.Language.
            ChangeUICulture(argDict);

            CoreStartup coreStartup = Configuration.InitSharpDevelop();

            Configuration.Initialize(Application.StartupPath);

            // Any switch at all counts: "/uiculture de-DE" gives Count 1 and CommandLine true, and
            // showSplash then shows no splash.
            if (argDict.Count == 0)
            {
                Configuration.CommandLine = false;
            }
            else
            {
                Configuration.CommandLine = true;
            }

            logger.Debug("FenvevoMain.Main() OemVersion: " + Configuration.Oem.ToString());
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            ResourceService.Language = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();

            // Can warn and kill this process when another instance is running, unless this start
            // came from Application.Restart.
            verifyExecution(createNewMutex);


            // Ends the process when the registry reports no .NET Framework 4.8 or later.
            CheckDotNet();

            Application.EnableVisualStyles();
            // Mono sends every BackgroundWorker's events to the thread of the first WinForms
            // context: this one, not the splash thread, which ends when the splash fades.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            // Registered before showSplash and verifyUser, which take their texts from
            // ResourceService.GetString.
            ResourceService.RegisterNeutralStrings(new ResourceManager(typeof(StringResource)));

            logger.Debug("FenvevoMain.Main(): Version is " + (GetInformationalVersion() ?? "<null>"));

            // A splash that fails to show does not stop the start; verifyUser still runs.
            try
            {
                showSplash(argDict);
            }
            catch (Exception ex)
            {
            }

            // A refused user is written as Failed and the process killed; the return below is
            // reached only if that sequence throws.
            if (!verifyUser(argDict))
            {
                try
                {
                    LaunchOperation lo = LoggingMngr.GenerateLogOperation(
                            DateTime.Now, Guid.NewGuid(), OperationResult.Failed,
                            ApplicationAuth.Instance.IsLocalPasswordUsed());
                    LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, lo);

                    LoggingMngr.UnsubscribeAuditLogHandler();

                    Process.GetCurrentProcess().Kill();
                }
                catch (Exception ex)
                {
                    logger.Debug("FenvevoMain.Main() PropertyService." + ex.Message + " " + ex.StackTrace);
                }

                return;
            }

            // Stays 0 unless the start block below throws, and becomes the process exit code.
            int exitCode = 0;
            try
            {
                // PATH is extended before any extension is initialized.
                InitFirebirdPath();

                Splash.SetStatus(ResourceService.GetString("status_loading_extensions"));

                // Extensions start in three steps in this order: the extension handler, then
                // add-in initialization, then add-in start, the last two given the parsed
                // switches.
                ExtensionHandler.Initialize(coreStartup, Application.StartupPath, Configuration.Oem);


                ExtensionHandler.InitializeAddins(argDict);
                ExtensionHandler.StartAddins(argDict, new SplashUpdator());

                // The Success record is written only after every add-in has started. A throw
                // before this point skips it; the failure is logged below and ends the process
                // with exit code 1.
                LaunchOperation lo = LoggingMngr.GenerateLogOperation(
                        DateTime.Now, Guid.NewGuid(), OperationResult.Success,
                        ApplicationAuth.Instance.IsLocalPasswordUsed());
                LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, lo);

                LaunchPad launchPad = new LaunchPad();

                // The shutdown block below runs once BeginLaunch returns or once any step of this
                // block throws.
                launchPad.BeginLaunch(argDict);
            }
            catch (Exception ex)
            {
                logger.Error("FenvevoMain.Main()", ex);
                exitCode = 1;
            }

            // Properties are saved before the add-ins end, then the process either restarts or
            // exits.
            try
            {
                logger.Debug("FenvevoMain.Main() PropertyService.Save() before EndAddins()...");

                PropertyService.Save();

                logger.Debug("FenvevoMain.Main() ExtensionHandler.EndAddins()...");

                // WaitToStopAddinTimeout falls back to 5000 when the property is not set.
                ExtensionHandler.EndAddins(argDict, PropertyService.Get("WaitToStopAddinTimeout", 5000));

                logger.Debug("FenvevoMain.Main() PropertyService.Save() after EndAddins()...");

                // The list is taken before Application.Restart, so a process started by the
                // restart is not in it and killProcesses leaves it running.
                Process[] pName = Process.GetProcessesByName(Assembly.GetEntryAssembly().GetName().Name);

                // When this flag is still set at the next start, verifyExecution skips the
                // duplicate-instance check and clears it.
                if (PropertyService.Get("RestartApplication", false))
                {
                    logger.Debug("Application.Restart()...");

                    Application.Restart();
                }

                // Kills the other same-name processes listed above; this process ends through
                // Environment.Exit instead.
                killProcesses(pName);

                LoggingMngr.UnsubscribeAuditLogHandler();

                logger.Debug("FenvevoMain.Main() System.Environment.Exit(" + exitCode + ")...");

                System.Environment.Exit(exitCode);
            }
            catch (Exception ex)
            {
                logger.Debug("FenvevoMain.Main()", ex);
            }

            // Keeps masterMutex referenced, and so owned, for the whole run; without it the
            // collector could reclaim the mutex early and a second start would see createNewMutex
            // true.
            GC.KeepAlive(masterMutex);
        }


        /// <summary>
        /// Appends the lib\firebird folder under the assembly's folder to this process's PATH: with
        /// PATH "C:\Windows" and assembly folder "C:\App\bin" it becomes
        /// "C:\Windows;C:\App\bin\lib\firebird\". Each call appends again, and Main calls it once.
        /// </summary>
        private static void InitFirebirdPath() {
            Splash.SetStatus(ResourceService.GetString("status_init_db"));
            string str = Environment.GetEnvironmentVariable("PATH");
            str += ";" + CurrentDirectory() + @"\lib\firebird\";
            Environment.SetEnvironmentVariable("PATH", str);
        }
        private static string CurrentDirectory() {
            Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
            return Path.GetDirectoryName(uri.LocalPath);
        }

        /// <summary>
        /// The config path is relative to the assembly folder: for C:\App\bin\Main.exe it resolves
        /// to C:\App\conf\log4net.config.
        /// </summary>
        static private void InitLog()
        {
            FileInfo appAssemblyPath = new FileInfo(Assembly.GetExecutingAssembly().Location);

            log4net.Config.XmlConfigurator.Configure(new FileInfo(appAssemblyPath.DirectoryName + @"\..\conf\log4net.config"));
        }



        /// <summary>
        /// Uses the informational version attribute if present, else the assembly version, then
        /// appends a space and the subversion app setting when it exists: "2.1.0" with subversion
        /// "b7" gives "2.1.0 b7".
        /// </summary>
        private static string GetInformationalVersion()
        {
            string versionString;

            object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);

            if (attributes.Length == 0)
            {
                versionString = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            else
            {
                versionString = (attributes[0] as AssemblyInformationalVersionAttribute).InformationalVersion;
            }

            if (ConfigurationManager.AppSettings != null && ConfigurationManager.AppSettings["subversion"] != null)
            {
                versionString += " " + ConfigurationManager.AppSettings["subversion"];
            }

            if (logger.IsDebugEnabled)
            {
                logger.Debug("Application.Version: " + versionString);
            }

            return versionString;
        }

        /// <summary>
        /// Returns the account name of the process owner, or an empty string when the token cannot
        /// be opened or anything throws. For a process other than this one, a missing advapi32
        /// falls to the general catch, so verifyExecution's same-user check fails and no window is
        /// brought forward.
        /// </summary>
        private static String GetProcessUserName(IntPtr hProcess)
        {
            IntPtr tokenHandle = IntPtr.Zero;

            try
            {
                // WindowsIdentity needs an unmanaged token, so get one
                if (OpenProcessToken(hProcess, TOKEN_ACCESS.TOKEN_QUERY, ref tokenHandle))
                {
                    using (WindowsIdentity identity = new WindowsIdentity(tokenHandle))
                    {
                        return identity.Name;
                    }
                }

                return string.Empty;
            }
            catch (DllNotFoundException) when (hProcess == Process.GetCurrentProcess().Handle)
            {
                // No advapi32 (Mono on Linux): this process runs under the current account.
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    return identity.Name;
                }
            }
            catch (Exception ex)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("FenvevoMain.GetProcessUserName()", ex);
                }

                return string.Empty;
            }
            finally
            {
                // The token is closed on every path, including the returns inside the try.
                if (tokenHandle != IntPtr.Zero) CloseHandle(tokenHandle);
            }
        }

        /// <summary>
        /// 운영체제 정보를 얻어옴
        /// </summary>
        private static void getOperatingSystemInfo()
        {
            // Logs caption, architecture and service pack of each operating system entry WMI
            // returns, skipping properties that are null.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(
           "select * from Win32_OperatingSystem");

            foreach (ManagementObject operatingSystem in searcher.Get())
            {
                if (operatingSystem["Caption"] != null)
                {
                    logger.Debug("Operating System Name  :  " + operatingSystem["Caption"].ToString());
                }
                if (operatingSystem["OSArchitecture"] != null)
                {
                    logger.Debug("Operating System Architecture  :  " + operatingSystem["OSArchitecture"].ToString());
                }
                if (operatingSystem["CSDVersion"] != null)
                {
                    logger.Debug("Operating System Service Pack   :  " + operatingSystem["CSDVersion"].ToString());
                }
            }
        }

        /// <summary>
        /// Capacity is in bytes, and each step is integer division by 1024: 8589934592 bytes logs
        /// 8388608 KB, 8192 MB and 8 GB, while a 512 MB module logs 0 GB.
        /// </summary>
        public static void getRAMCapacity()
        {
            ManagementObjectSearcher search = new ManagementObjectSearcher("SELECT Capacity FROM Win32_PhysicalMemory");
            foreach (ManagementObject memoryModule in search.Get())
            {
                ulong Capacity = Convert.ToUInt64(memoryModule.Properties["Capacity"].Value) / (1024);  //KB
                ulong CapacityMB = Capacity / 1024; //MB
                ulong CapacityGB = CapacityMB / 1024; //GB

                logger.Debug("FenvevoMain.Main getRAMCapacity Size in KB: " + Capacity.ToString() + ", Size in MB: " + CapacityMB.ToString() + " ,Size in GB: " + CapacityGB.ToString());
            }
        }

        private static void getProcessorInfo()
        {
            RegistryKey key = null;

            // Reads only the first processor's key; a missing key is logged, while a missing name
            // value logs nothing.
            key = Registry.LocalMachine.OpenSubKey(@"Hardware\Description\System\CentralProcessor\0", RegistryKeyPermissionCheck.ReadSubTree);
            if (key != null)
            {
                if (key.GetValue("ProcessorNameString") != null)
                {
                    logger.Debug("FenvevoMain.Main getProcessorInfo -> " + key.GetValue("ProcessorNameString").ToString());
                }
            }
            else
            {
                logger.Debug("FenvevoMain.Main getProcessorInfo -> returned NULL");
            }
        }

        /// <summary>
        /// If the long path differs from the assembly location, the program is relaunched from the
        /// long path with the same switches, and this start is written as Failed and killed. Any
        /// exception is logged and the start goes on from the current path.
        /// </summary>
        private static void verifyShortName()
        {
            StringBuilder pathName = new StringBuilder(255);
            Assembly assem = Assembly.GetEntryAssembly();

            try
            {
                GetLongPathName(assem.Location, pathName, pathName.Capacity);
                if (!pathName.ToString().Equals(assem.Location))
                {
                    //바로가기 링크 인경우
                    logger.Debug(String.Format("FenvevoMain.Main() ShortPath convertion: {0} to {1}", Application.ExecutablePath, pathName));
                    // The switches go along, each quoted as the command line is read back.
                    string[] args = Array.ConvertAll(Environment.GetCommandLineArgs(), arg =>
                        "\"" + Regex.Replace(Regex.Replace(arg, "(\\\\*)\"", "$1$1\\\""), "(\\\\+)$", "$1$1") + "\"");
                    // Element 0 of GetCommandLineArgs is the program itself, so the join starts at
                    // index 1.
                    Process.Start(pathName.ToString(), String.Join(" ", args, 1, args.Length - 1));

                    LaunchOperation lo = LoggingMngr.GenerateLogOperation(
                            DateTime.Now, Guid.NewGuid(), OperationResult.Failed,
                            ApplicationAuth.Instance.IsLocalPasswordUsed());
                    LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, lo);

                    LoggingMngr.UnsubscribeAuditLogHandler();

                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception ex)
            {
                logger.Debug("FenvevoMain.Main()", ex);
            }
        }


        /// <summary>
        /// Stores the current user as LoginUser and logs machine details. Unless this start follows
        /// Application.Restart, it ends the process when another instance exists.
        /// </summary>
        private static void verifyExecution(bool createNewMutex)
        {
            string sCurUserName = GetProcessUserName(Process.GetCurrentProcess().Handle);

            // WMI is not implemented under Mono; the start goes on without these log lines.
            try
            {
                getOperatingSystemInfo();
                getRAMCapacity();
            }
            catch (NotImplementedException ex)
            {
                logger.Debug("FenvevoMain.verifyExecution()", ex);
            }
            getProcessorInfo();

            PropertyService.Set("LoginUser", sCurUserName);

            //Application.Restart()로 재시작한 경우
            if (PropertyService.Get("RestartApplication", false))
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("FenvevoMain.Main() start by Application.Restart");
                }

                // Cleared and saved at once, so only the one start right after a restart skips the
                // instance check.
                PropertyService.Set("RestartApplication", false);
                PropertyService.Save();
            }
            else
            {
                logger.Debug("FenvevoMain.Main() checking process...");
                logger.Debug("FenvevoMain.Main() sCurUserName = " + sCurUserName);

                Assembly assem = Assembly.GetEntryAssembly();

                // The list includes this process, so Length > 1 means at least one other instance;
                // a mutex held elsewhere ends the start even when no other same-name process is
                // found.
                Process[] pName = Process.GetProcessesByName(assem.GetName().Name);

                //같은 이름의 프로세스가 이미 실행된 상태면 실행을 취소한다.
                if ((pName != null && pName.Length > 1) || !createNewMutex)
                {
                    logger.Debug("FenvevoMain.Main() found at least one '" + assem.ManifestModule.Name + "' exists. activate it.");

                    if (pName.Length == 2 || !createNewMutex)
                    {
                        string strAppName = Configuration.Oem ? "Network Print Monitor" : "Contoso Net Viewer";

                        // Right-to-left UI cultures get right-aligned RTL reading, as in
                        // verifyUser's messages.
                        if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(StringResource.one_instance, strAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, (MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading));
                        }
                        else
                        {
                            MessageBox.Show(StringResource.one_instance, strAppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    try
                    {
                        //같은 사용자인지 체크
                        if (pName != null && pName.Length > 1 && GetProcessUserName(pName[0].Handle).Equals(sCurUserName))
                        {
                            int hWind = pName[0].MainWindowHandle.ToInt32();

                            // A process with no main window has handle 0; the second entry's
                            // window is tried instead.
                            if (hWind == 0)
                            {
                                hWind = pName[1].MainWindowHandle.ToInt32();
                            }

                            SetForegroundWindow(hWind);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Debug("FenvevoMain.Main()", ex);
                    }
                    finally
                    {
                        // Runs whether or not a window was brought forward: the start is written
                        // as Failed and this process killed.
                        try
                        {
                            LaunchOperation lo = LoggingMngr.GenerateLogOperation(
                                    DateTime.Now, Guid.NewGuid(), OperationResult.Failed,
                                    ApplicationAuth.Instance.IsLocalPasswordUsed());
                            LoggingMngr.FireAuditLogEvent(ActionType.AddRecord, lo);

                            LoggingMngr.UnsubscribeAuditLogHandler();

                            Process.GetCurrentProcess().Kill();
                        }
                        catch (Exception ex)
                        {
                            logger.Debug("FenvevoMain.Main()", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Kills every listed process except this one. One try covers the whole loop, so a Kill
        /// that throws ends the loop and the remaining processes keep running.
        /// </summary>
        private static void killProcesses(IEnumerable<Process> processes)
        {
            try
            {
                foreach (Process process in processes)
                {
                    if (process.Id != Process.GetCurrentProcess().Id)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("FenvevoMain.killProcesses()", ex);
                }
            }
        }

        /// <summary>
        /// Main sets CommandLine from argDict.Count, so the splash shows only for a start without
        /// switches.
        /// </summary>
        private static void showSplash(Dictionary<string, string[]> args)
        {
            if (Configuration.CommandLine)
            {
                return;
            }

            string[] optionValues;
            if (args != null && args.TryGetValue("splashoff", out optionValues))
            {
                return;
            }

            string version = VersionProvider.AssemblyInformationalVersion;
            string copyright = ResourceService.GetString("copyright");
            string allRightsReserved = ResourceService.GetString("all_rights_reserved");
            Splash.ShowSplash(version, copyright, allRightsReserved);
        }

        /// <summary>
        /// Closes the splash and returns false when the user may not start. Without /adminonly,
        /// that is on PasswordNotSet or Failed, each with an error box, or on Cancelled; with
        /// /adminonly, it is when the user is not an admin. Any exception also returns false, and
        /// every other result returns true.
        /// </summary>
        private static bool verifyUser(Dictionary<string, string[]> args)
        {
            try
            {
                Splash.SetStatus(ResourceService.GetString("status_verify_user_permission"));

                string[] optionValues = null;
                if (args == null || !args.TryGetValue("adminonly", out optionValues))
                {
                    ApplicationAuth.AuthResult result = ApplicationAuth.Instance.AuthCurrentUser(Splash.Instance);
                    if (result == ApplicationAuth.AuthResult.PasswordNotSet)
                    {
                        if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(Splash.Instance, ResourceService.GetString("error_fenvevo_start_denied_local_password_disabled"), ResourceService.GetString("error_access_denied"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading));
                        }
                        else
                        {
                            MessageBox.Show(Splash.Instance, ResourceService.GetString("error_fenvevo_start_denied_local_password_disabled"), ResourceService.GetString("error_access_denied"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        Splash.CloseForm();

                        return false;
                    }
                    else if (result == ApplicationAuth.AuthResult.Failed)
                    {
                        if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                        {
                            MessageBox.Show(Splash.Instance, ResourceService.GetString("error_fenvevo_start_denied_wrong_password"), ResourceService.GetString("error_access_denied"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading));
                        }
                        else
                        {
                            MessageBox.Show(Splash.Instance, ResourceService.GetString("error_fenvevo_start_denied_wrong_password"), ResourceService.GetString("error_access_denied"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        Splash.CloseForm();

                        return false;
                    }
                    else if (result == ApplicationAuth.AuthResult.Cancelled)
                    {
                        Splash.CloseForm();

                        return false;
                    }
                }
                else 
                {
                    // With /adminonly no password is asked; only IsAdminUser decides.
                    if (!ApplicationAuth.IsAdminUser)
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.Debug("FenvevoMain.Main(): User not authorized to launch fenvevo, /adminonly specified.");
                        }

                        Splash.CloseForm();
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as refusal; the splash is closed if that still works.
                logger.Debug("FenvevoMain.verifyUser()", ex);

                try
                {
                    Splash.CloseForm();
                }
                catch (Exception)
                {
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the first /uiculture value, trimmed, as Application.CurrentCulture, so "/uiculture
        /// ko-KR" gives ko-KR; an unknown culture name or a switch with no values leaves the
        /// culture unchanged.
        /// </summary>
        private static void ChangeUICulture(Dictionary<string, string[]> args)
        {
            if (args.ContainsKey("uiculture"))
            {
                string[] uiCultures = args["uiculture"];

                try
                {
                    Application.CurrentCulture = new CultureInfo(uiCultures[0].Trim());
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Groups each switch with the values after it; names keep their case. For "/a x y /b /a z"
        /// it builds a = [z, x, y] and b = []: each new switch stores the run so far, and a
        /// repeated switch puts its new values before the old ones. Values before the first switch
        /// are dropped, and any exception yields the dictionary built so far.
        /// </summary>
        private static Dictionary<string, string[]> processArgs(string[] args)
        {
            Dictionary<string, string[]> argDict = new Dictionary<string, string[]>();

            try
            {
                if (args != null)
                {
                    if (args.Length > 0)
                    {
                        List<string> newArgList = new List<string>();

                        string name = null;

                        foreach (string currentArg in args)
                        {
                            // Where absolute paths begin with the switch character (Mono on Linux), an
                            // argument holding a further one, such as "/tmp/ws", is a value.
                            if (currentArg.StartsWith(SWITCH_CH) && currentArg.IndexOf(SWITCH_CH, SWITCH_CH.Length) < 0)
                            {
                                if (!string.IsNullOrEmpty(name))
                                {
                                    if (argDict.ContainsKey(name))
                                    {
                                        string[] tempValues = argDict[name];
                                        newArgList.AddRange(tempValues);
                                    }
                                    argDict[name] = newArgList.ToArray();
                                }
                                name = currentArg.Substring(SWITCH_CH.Length);

                                newArgList.Clear();
                            }
                            else
                            {
                                // Duplicates are dropped only within one run; "/a x /a x" still
                                // gives a = [x, x], because runs are merged without checking.
                                if (!newArgList.Contains(currentArg))
                                {
                                    newArgList.Add(currentArg);
                                }
                            }
                        }

                        // Stores the values of the last switch, which no later switch in the loop
                        // flushes.
                        if (!string.IsNullOrEmpty(name))
                        {
                            if (argDict.ContainsKey(name))
                            {
                                string[] tempValues = argDict[name];
                                newArgList.AddRange(tempValues);
                            }
                            argDict[name] = newArgList.ToArray();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return argDict;
        }

        /// <summary>
        /// Shows an error and exits when the registry reports no .NET Framework 4.8 or later; if
        /// reading the registry throws, the error is logged and the start goes on.
        /// </summary>
        private static void CheckDotNet()
        {
            #region CheckDotNetAvailability

            try
            {
                string strAppName = Configuration.Oem ? "Network Print Monitor" : "Contoso Net Viewer";

                bool isFourPointEightOrLater = false;

                Get48FromRegistry(out isFourPointEightOrLater);
                if (isFourPointEightOrLater == false)
                {
                    MessageBox.Show(StringResource.ERR_DOTNETREQUIRED, strAppName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    logger.Info("############# Shutting down GARVEZO/NPM #############");

                    Environment.Exit(Environment.ExitCode);
                }
            }
            catch (Exception ex)
            {
                logger.Error("############# Shutting down GARVEZO/NPM #############");
                logger.Error(ex);
            }
            #endregion
        }

        private static void Get48FromRegistry(out bool fourPointEightOrLater)
        {
            // Reads the 32-bit registry view; a missing Release value converts to 0, which counts
            // as older than 4.8.
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                int releaseKey = Convert.ToInt32(ndpKey.GetValue("Release"));
                logger.Info(".NET Framework Version: " + CheckFor48DotVersion(releaseKey, out fourPointEightOrLater));
            }
        }

        /// <summary>
        /// Release 528040 itself counts as 4.8 or later; 528039 does not.
        /// </summary>
        private static string CheckFor48DotVersion(int releaseKey, out bool fourPointEightOrLater)
        {
            if (releaseKey >= 528040)
            {
                fourPointEightOrLater = true;
                return "4.8 or later";
            }
            else
            {
                fourPointEightOrLater = false;
                return "No 4.8 or later version detected";
            }
        }

    }
}
