/*
 * Starts the viewer as a Windows Forms app and uses the OS version and the first command-line
 * argument to decide whether to run in this process or relaunch itself elevated. It runs
 * in-process when the NT major version is 5 and there are no arguments, or when an argument other
 * than "true" is given. Otherwise it starts a new copy through the shell "runas" verb with
 * argument "false", and that copy takes the in-process path. The in-process path first looks for
 * another process with the same name and shows an alert if one exists; if not, it shows a splash
 * for five seconds and then runs the main form.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

using SysFramework.Tools;
using CDRViewer.Classes;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace CDRViewer
{
    static class Program
    {
        [STAThread, MethodImpl(MethodImplOptions.NoInlining)]
        static void Main(string[] args)
        {
            // Any exception during startup ends the program; it is logged.
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Example: with major version 6 and no arguments this test fails, the next branch
                // relaunches elevated, and the child receives "false", so it reaches the last
                // branch.
                if (args.Count() == 0 && IsWinXP())
                {
                    if (CheckIfAppRunning())
                    {
                        AnotherInstance objAnother = new AnotherInstance();
                        objAnother.ShowAnotherInstance();
                    }
                    else
                    {
                        Splash SplashObj = new Splash();
                        SplashObj.Show(); // Show splash screen
                        // The sleep blocks the calling thread, so the main form starts only after
                        // the splash has been shown for the full five seconds and closed.
                        Thread.Sleep(5000); // Sleep 5 seconds.
                        SplashObj.Close(); // close the splashscreen

                        RunMainForm();
                    }
                }
                else if (args.Length == 0 || args[0].Equals("true"))
                {
                    ProcessStartInfo info = new ProcessStartInfo(Application.ExecutablePath);
                    info.UseShellExecute = true;
                    info.Verb = "runas";
                    info.Arguments = "false";
                    // After starting the copy, this process leaves Main and ends; the elevated
                    // copy does all remaining startup.
                    Process.Start(info);
                }
                else
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    if (CheckIfAppRunning())
                    {
                        AnotherInstance objAnother = new AnotherInstance();
                        objAnother.ShowAnotherInstance();
                    }
                    else
                    {
                        Splash SplashObj = new Splash();
                        SplashObj.Show(); // Show splash screen
                        Thread.Sleep(5000); // Sleep 5 seconds.
                        SplashObj.Close(); // close the splashscreen

                        RunMainForm();
                    }
                }
            }
            catch (Exception ex)
            {
                CommonMessageClass.ObjLogger.LogError("Program", "Main()", ex);
            }
            
        }

        /// <summary>
        /// Runs the main form. It is kept out of Main so that a failure to load the form's types
        /// (its preview host needs WPF) is thrown inside Main's try, not when Main is compiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void RunMainForm()
        {
            Application.Run(new MainForm());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsWinXP()
        {
            // Any major version other than 5 yields false; the branch for 6 only reassigns the
            // default.
            bool isXP = false;
            OperatingSystem os = Environment.OSVersion;
            if (os.Version.Major == 5)
            {
                isXP = true;
            }
            else if (os.Version.Major == 6)
            {
                isXP = false;
            }
            return isXP;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool IsWinVistaOrHigher()
        {
            OperatingSystem OSVersion = Environment.OSVersion;
            return (OSVersion.Platform == PlatformID.Win32NT) && (OSVersion.Version.Major >= 6);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool CheckIfAppRunning()
        {
            // Stays false when the process lookup throws, so a failure there lets startup continue
            // as a single instance.
            bool IsRunning = false;
            try
            {
                Thread.Sleep(8000);
                // Counts every process with this executable's process name, including the current
                // one, so a count above one means another copy exists. The count is taken only
                // after the eight-second wait.
                if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                {
                    IsRunning = true;
                }
            }
            catch (Exception)
            {
            }
            return IsRunning;
        }

        internal class AnotherInstance
        {

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ShowAnotherInstance()
            {
                try
                {
                    // The alert title joins the company and product names with a single space.
                    string AppTitleForMessageBox = CDRViewer.Classes.CommonMessageClass.CompanyName + " " + CDRViewer.Classes.CommonMessageClass.ProductName;
                    SysUtil.ShowAlert(AppTitleForMessageBox, "Another instance of application is already running.", Choice.ok, IconType.warning);
                }
                catch (Exception ex)
                {
                    // A failure to show the alert is logged rather than rethrown, so Main still
                    // returns normally.
                    CommonMessageClass.ObjLogger.LogError("Program", "ShowAnotherInstance() ", ex);
                }
            }
        }
    }
}
