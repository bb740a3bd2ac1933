/*
 * Finds Setup.ini beside the running executable and passes it to the Windows CE Application
 * Manager, whose path comes from the registry, then waits for it to exit.
 */
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Diagnostics;

namespace SetupAPTG
{
    public class ActivePrintTGInstall
    {
        static void Main()
        {
            string setupini = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Setup.ini");

            RunAppManager(setupini);     
        }
       
        static void RunAppManager(string arg)
        {
            RegistryKey hklm = Registry.LocalMachine;
            RegistryKey appmgr = hklm.OpenSubKey(
              @"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAppMgr.exe");
            // The key's default value holds the executable path; a missing key or a non-string
            // value both leave path null and lead to the message.
            string path = appmgr == null ? null : appmgr.GetValue("") as string;

            if (path != null)
            {
                // The file name is passed as it is; quoting keeps spaces in Setup.ini's path within one argument.
                Process p = Process.Start(path, arg == null ? "" : string.Format("\"{0}\"", arg));
                // Blocks so the setup ends only after the Application Manager closes.
                p.WaitForExit();
            }           
            else
                MessageBox.Show("Could not launch the WinCE Application Manager.");     
        }
    }
}
