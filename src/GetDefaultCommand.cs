/*
 * Finds the first testset marked as default and reports its name with code 0 through OutputHelper.
 * The report goes to the results file when the OutputToFile flag, long or short form, is present,
 * and to the console otherwise. If no testset is default, it reports a failure message with code
 * -1 and returns -1. Exceptions from GetTestsets are not caught here.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

using TestsetManagement.Core;
using CLI.Core;

namespace TestsMgr
{
    class GetDefaultCommand : CLICommand
    {
        public override string Name
        {
            get { return "GetDefault"; }
        }

        public override string Alias
        {
            get { return "gd"; }
        }

        public override string HelpSummary
        {
            get { return "Writes the name of the default testset to the console."; }
        }

        public override string Usage
        {
            get { return "GetDefault"; }
        }

        /// <summary>
        /// Outputs the result to a file
        /// </summary>
        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> result = new List<CLIFlag>();
                result.Add(new CLIFlag("OutputToFile", "o",
                    "Outputs the results to a file results.txt in folder TK under user's application data folder."));
                return result.ToArray();
            }
        }

        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParameters,
            List<string> flags)
        {
            bool outputToFile = false;

            // Either the long or the short flag name switches on file output.
            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            bool foundDefault = false;

            Testset[] testsets = TestsetManager.GetTestsets();

            foreach (Testset testset in testsets)
            {
                if (testset.IsDefault)
                {
                    OutputHelper.WriteResults(testset.Name, 0, outputToFile);
                    foundDefault = true;
                    break;
                }
            }

            if (!foundDefault)
            {
                // OutputHelper turns the literal \n in this verbatim string into a real line break
                // for the console, but writes it to the file unchanged.
                OutputHelper.WriteResults(@"Failed to find default testset. \nPlease set a valid testset as the default.", -1, outputToFile);
                return -1;
            }
            return 0;
        }
    }
}
