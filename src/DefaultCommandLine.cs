/*
 * Runs commands through cmd.exe at a fixed Windows path. Run captures the command's standard
 * output as a string, and RunAs asks the shell to start it elevated and returns nothing. Both
 * methods build a ProcessStartInfo and pass it to Execute, which starts the process, reads any
 * redirected output, waits for exit and then closes the process.
 */
using System.Diagnostics;

namespace Telravio.Common.Abstractions
{
    internal class DefaultCommandLine : ICommandLine
    {
        protected virtual string Execute(ProcessStartInfo startInfo)
        {
            var process = new Process { StartInfo = startInfo };
            
            process.Start();

            // Output is read to the end before WaitForExit so a full output pipe cannot stall the
            // child; without redirection the result is an empty string.
            var output = startInfo.RedirectStandardOutput ? process.StandardOutput.ReadToEnd() : string.Empty;

            process.WaitForExit();

            process.Close();

            return output;
        }

        /// <summary>
        /// The cmd string becomes cmd.exe's whole argument list, unchanged.
        /// </summary>
        public string Run(string cmd)
        {
            var startInfo = new ProcessStartInfo
            {
                UseShellExecute = false,
                RedirectStandardOutput = true, 
                CreateNoWindow = true, 
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = "C:\\WINDOWS\\system32\\cmd.exe",
                Arguments = cmd
            };
            return Execute(startInfo);
        }

        /// <summary>
        /// The runas verb only works with shell execution, and redirection cannot be combined with
        /// shell execution, so no output is captured here.
        /// </summary>
        public void RunAs(string cmd)
        {
            var startInfo = new ProcessStartInfo
            {
                UseShellExecute = true,
                RedirectStandardOutput = false,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = "C:\\WINDOWS\\system32\\cmd.exe",
                Arguments = cmd,
                Verb = "runas"
            };
            Execute(startInfo);
        }
    }
}
