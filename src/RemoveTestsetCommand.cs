/*
 * Removes one named testset from the repository. The name comes from the second unnamed parameter
 * and must exactly match a name that TestsetManager reports. A missing argument or an unknown name
 * is written to the results file in file mode and then thrown as a CLI exception. Unless a short
 * silent or output-to-file flag is given, the user must answer y to continue. Removal failures are
 * also written to the file and rethrown wrapped; success is reported with code 0 through
 * OutputHelper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CLI.Core;
using TestsetManagement.Core;
using System.Security.Principal;

namespace TestsMgr
{
    class RemoveTestsetCommand : CLICommand
    {
        public override string Name
        {
            get { return "RemoveTestset"; }
        }

        public override string Alias
        {
            get { return "rt"; }
        }

        public override string HelpSummary
        {
            get { return "Removes a testset from the repository."; }
        }

        public override string Usage
        {
            get { return "RemoveTestset Testset [-Silent]"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> result = new List<CLIUnnamedParameter>();
                result.Add(new CLIUnnamedParameter("Testset", "The name of the testset to delete."));
                return result.ToArray();
            }
        }
        /// <summary>
        /// Outputs the result to a file
        /// </summary>
        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> result = new List<CLIFlag>();
                result.Add(new CLIFlag("Silent", "s", "Removes the testset without prompting for confirmation."));
                result.Add(new CLIFlag("OutputToFile", "o",
                    "Outputs the results to a file results.txt in folder TK under user's application data folder."));

                return result.ToArray();
            }
        }

        public override string Notes
        {
            get
            {

                StringBuilder sb = new StringBuilder();
                sb.Append("Removing a testset from the repository permanently ");
                sb.Append("deletes all files within the testset. The only way to ");
                sb.Append("restore the testset is to reinstall it.");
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

            // The testset name is read from index 1, so fewer than two entries means no name was
            // given.
            if (unnamedArgs.Count < 2)
            {
                // Concatenating the null inner message adds nothing, so the file text is the
                // message followed by a single space.
                OutputHelper.WriteException("A testset must be specified.", null, outputToFile);
                throw new CLIParameterException("A testset must be specified.");
            }

            string testsetToRemove = unnamedArgs[1];
            Testset found = null;

            // String == is an ordinal, case-sensitive match. The loop has no break, so if several
            // testsets share the name, the last one listed is chosen.
            foreach (Testset testset in TestsetManager.GetTestsets())
            {
                if (testset.Name == testsetToRemove)
                {
                    found = testset;
                }
            }

            if (found == null)
            {
                string message = string.Format("Testset \"{0}\" does not exist.", testsetToRemove);

                OutputHelper.WriteException(message, null, outputToFile);
                throw new CLIExecutionException(message);
            }

            // Only the short flags s, S, o and O skip the prompt; an output-to-file run never
            // waits for input.
            if (!flags.Contains("s") && !flags.Contains("S") && !flags.Contains("o") && !flags.Contains("O"))
            {
                Console.WriteLine("Are you sure you want to remove testset \"{0}\"?", testsetToRemove);
                Console.Write("[Y/N]:");
                string response = Console.ReadLine();
                // ReadLine returns null when input is closed, which cancels like any answer other
                // than y or Y.
                if (response == null || response.ToLower() != "y")
                {
                    Console.WriteLine("Operation cancelled.");
                    return 0;
                }
            }

            try
            {
                TestsetManager.Remove(found);
            }
            catch (Exception e)
            {
                // found.Name equals the requested name here, because the lookup above required an
                // exact match.
                string message = string.Format("Unable to remove testset \"{0}\"", found.Name);
                OutputHelper.WriteException(message, e.ToString(), outputToFile);
                throw new CLIExecutionException(message, e);
            }

            string outMessage = string.Format("Testset \"{0}\" was successfully removed.", testsetToRemove);
            OutputHelper.WriteResults(outMessage, 0, outputToFile);
            return 0;
        }
    }
}
