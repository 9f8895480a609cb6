/*
 * Makes one testset the default through Testset.MakeDefault and reports the outcome through
 * OutputHelper, to the results file when OutputToFile or o is given. With a name argument, it
 * looks the testset up through TestsetManager.GetTestset. Without one, it keeps an existing
 * default, or otherwise promotes the first testset listed. Return code 0 means success or an
 * existing default. -1 covers an unknown name, an empty repository and a MakeDefault failure, all
 * reported rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Principal;
using CLI.Core;
using TestsetManagement.Core;

namespace TestsMgr
{
    class SetDefaultCommand : CLICommand
    {
        public override string Name
        {
            get { return "SetDefault"; }
        }

        public override string Alias
        {
            get { return "sd"; }
        }

        public override string HelpSummary
        {
            get { return "Sets the default testkit to be used by tools."; }
        }

        public override string Usage
        {
            get { return "SetDefault [Test Kit Name|Directory]"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> unNamedParams = new List<CLIUnnamedParameter>();
                unNamedParams.Add(new CLIUnnamedParameter("Test Kit Name",
                    "The name of the test kit to set as the default."));
                unNamedParams.Add(new CLIUnnamedParameter("Test Kit Directory",
                    "The directory name of a test kit to set as the default."));
                return unNamedParams.ToArray();
            }
        }

        public override string Notes
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("If no test kit is specified AND no existing default ");
                sb.Append("exists, the first test kit found will become the new ");
                sb.Append("default. If a default does exist and no test kit is ");
                sb.Append("specified, the default is left unchanged.");
                sb.AppendLine();
                sb.Append("If a test kit  is specified, a match is first attempted ");
                sb.Append("based on test kit name. If no matching test kit is found ");
                sb.Append("the value supplied is treated as a directory name. If the ");
                sb.Append("specified value does not correspond with a valid test kit, ");
                sb.Append("the operation fails.");
                return sb.ToString();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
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

        public override int Execute(List<string> unnamedArgs, Dictionary<string, string> namedArgs,
            List<string> flags)
        {
            bool outputToFile = false;

            if (flags.Contains("OutputToFile") || flags.Contains("o"))
            {
                outputToFile = true;
            }

            Testset foundTestset = null;

            // The name is at index 1, so more than one entry means a name was given; entries after
            // it are ignored.
            if (unnamedArgs.Count > 1)
            {
                string tsName = unnamedArgs[1];

                // GetTestset matches the name first, then the directory; a null result is treated
                // as not found.
                foundTestset = TestsetManager.GetTestset(tsName);

                // An unknown name changes nothing and returns -1 after reporting.
                if (foundTestset == null)
                {
                    string message = string.Format("Unable to find testset \"{0}\"", tsName);
                    OutputHelper.WriteResults(message, -1, outputToFile);
                    return (-1);
                }
                
            }
            else
            {
                // Without an argument, an existing default is kept and reported with code 0;
                // MakeDefault is not called.
                Testset defaultSet = FindDefaultTestset();
                if (defaultSet != null)
                {
                    string message = string.Format("The default Testset is already configured to \"{0}\"", defaultSet.Name);
                    OutputHelper.WriteResults(message, 0, outputToFile);
                    return (0);
                }
                else
                {
                    Testset[] sets = TestsetManager.GetTestsets();
                    // An empty repository leaves nothing to promote, so the command reports the
                    // fact and returns -1.
                    if (sets.Length < 1)
                    {
                        OutputHelper.WriteResults("There are no available testset to set as the default.", -1, outputToFile);
                        return -1;
                    }                                
                    // The first testset in the order GetTestsets returns becomes the default.
                    foundTestset = sets[0];
                }
            }

            // foundTestset is non-null here, because every branch that could leave it null has
            // already returned.
            try
            {
                foundTestset.MakeDefault();
            }
            catch (Exception e)
            {
                // Only the exception message is reported, with no stack trace, and the method
                // returns instead of throwing.
                OutputHelper.WriteResults(e.Message, -1, outputToFile);
                return -1;
            }

            string outMessage = string.Format("Successfully changed default to \"{0}\"", foundTestset.Name);
            OutputHelper.WriteResults(outMessage, 0, outputToFile);

            return 0;
        }
        #region Helper methods

        /// <summary>
        /// Returns the first testset with IsDefault set, or null if none is; this is the same
        /// first-match rule GetDefaultCommand uses.
        /// </summary>
        private Testset FindDefaultTestset()
        {
            Testset result = null;
            foreach (Testset testset in TestsetManager.GetTestsets())
            {
                if (testset.IsDefault)
                {
                    result = testset;
                    break;
                }
            }
            return result;
        }
        #endregion
    }
}
