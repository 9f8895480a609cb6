/*
 * Deletes every testset in the repository through TestsetManager.RemoveAll, first asking for
 * confirmation unless one of the short silent or output-to-file flags is given. Success is
 * reported with code 0 through OutputHelper, to the results file when OutputToFile or o is set. On
 * failure, file mode writes the exception to the file. The exception is then rethrown wrapped in a
 * CLIExecutionException, leaving console reporting to the caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CLI.Core;
using TestsetManagement.Core;
using System.Security.Principal;

namespace TestsMgr
{
    class RemoveAllTestsetsCommand : CLICommand
    {
        public override string Name
        {
            get { return "RemoveAll"; }
        }

        public override string HelpSummary
        {
            get { return "Removes all testsets in the repository"; }
        }

        public override string Usage
        {
            get { return "RemoveAll [-Silent]"; }
        }
        /// <summary>
        /// Outputs the result to a file
        /// </summary>
        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> result = new List<CLIFlag>();
                result.Add(new CLIFlag("Silent", "s", "Removes all testsets without prompting for confirmation."));
                result.Add(new CLIFlag("OutputToFile", "o",
                    "Outputs the results to a file results.txt in folder TestsMgr under user's application data folder."));

                return result.ToArray();
            }
        }

        public override string Notes
        {
            get
            {

                StringBuilder sb = new StringBuilder();
                sb.Append("Removing a testset permanently deletes all files within ");
                sb.Append("the testset. The only way to restore the testset is to ");
                sb.Append("reinstall it.");
                return sb.ToString();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get
            {
                return WindowsBuiltInRole.Administrator;
            }
        }

        public override int Execute(List<string> unnamedArgs, Dictionary<string, string> namedArgs,
            List<string> flags)
        {
            bool outputToFile = false;

            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            // Only the short forms s, S, o and O are checked here, so file-mode runs never prompt.
            if (!flags.Contains("s") && !flags.Contains("S") && !flags.Contains("o") && !flags.Contains("O"))
            {
                Console.WriteLine("Are you sure you want to remove all testsets?");
                Console.Write("[Y/N]:");
                string response = Console.ReadLine();
                // A closed input stream makes ReadLine return null, which cancels like any other
                // answer.
                if (response == null || response.ToLower() != "y")
                {
                    Console.WriteLine("Operation cancelled.");
                    // Cancelling returns 0, the same code as a successful removal.
                    return 0;
                }
            }

            try
            {
                TestsetManager.RemoveAll();
            }
            catch (Exception e)
            {
                // e.ToString puts the exception type and stack trace into the file, not just the
                // message.
                OutputHelper.WriteException("Unable to remove testsets.", e.ToString(),outputToFile);
                // In console mode nothing has been printed yet; the wrapped exception carries the
                // message and the original cause.
                throw new CLIExecutionException("Unable to remove testsets.", e);
            }

            OutputHelper.WriteResults("All testsets were successfully removed.", 0, outputToFile);
            return 0;

        }
    }
}
