/*
 * Registers the CEAppMgr stub in a private Mono registry with a shell script, then runs
 * SetupAPTG.exe. The test expects SetupAPTG to start that stub with the shipped Setup.ini, whose
 * report lines are checked.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class SetupAPTGTests
    {
        static string Run(string file, string arguments, string registry, out int exitCode)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, arguments);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            // Both child processes see the same throwaway registry directory, so the registration
            // is visible to SetupAPTG and stays out of the user's registry.
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (Process p = Process.Start(psi))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot block the
                // child while the parent waits.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                exitCode = p.ExitCode;
                return output;
            }
        }

        [Fact]
        public void StartsRegisteredAppManagerWithShippedSetupIni()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string registry = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // Four levels up from the test output directory reach the folder that holds stubs.
            string script = Path.GetFullPath(Path.Combine(bin, "../../../../stubs/register-ceappmgr.sh"));
            int exitCode;
            Run("bash", string.Format("\"{0}\" \"{1}\"", script, Path.Combine(bin, "CEAppMgr.exe")), registry, out exitCode);
            Assert.Equal(0, exitCode);

            // SetupAPTG gets no arguments; the asserted lines come from the stub's report of the
            // [CEAppManager] components.
            string output = Run("mono", string.Format("\"{0}\"", Path.Combine(bin, "SetupAPTG.exe")), registry, out exitCode);

            Assert.Equal(0, exitCode);
            Assert.Contains("Component: APTG", output);
            Assert.Contains("CabFiles: APTG.cab", output);
            Directory.Delete(registry, true);
        }
    }
}
