/*
 * Stores the path from the second unnamed parameter as the testset repository directory through
 * TestsetManager.SetRepositoryDirectory, returning 0 on success and 1 on failure. A third unnamed
 * parameter sends the report through FileWriter to the results file. On any exception, including a
 * missing path argument, the exception message is followed by a could-not-set message naming the
 * path, with code 1.
 */
using System;
using System.Collections.Generic;
using CLI.Core;
using System.IO;
using System.Security.Principal;
using TestsetManagement.Core;

namespace TestsMgr
{
    class SetTestsetsAllDirectoryCommand : CLICommand
    {
        public override string Alias
        {
            get { return "sta"; }
        }

        public override string HelpSummary
        {
            get { return "Creates the BREWMP_TESTSETS_ALL env using the full path passed in on the command line."; }
        }

        public override string Name
        {
            get { return "SetTestsetsAllDirectory"; }
        }

        public override string Usage
        {
            get { return "SetTestsetsAllDirectory <full path>"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> unNamedParams = new List<CLIUnnamedParameter>();
                unNamedParams.Add(new CLIUnnamedParameter(
                    "Path", "The full path to assign to BREWMP_TESTSETS_ALL."));
                unNamedParams.Add(new CLIUnnamedParameter("", ""));
                return unNamedParams.ToArray();
            }
        }

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
        }

        static FileWriter fw;
        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParameters,
            List<string> flags)
        {
            bool isReqByBD = false;

            // Three unnamed parameters select file output; the path is read from index 1.
            if (unnamedParameters.Count == 3)
            {
                isReqByBD = true;
                fw = new FileWriter();
            }

            // Declared before the try so the failure message can name the path; it stays empty if
            // reading the argument throws.
            string path = "";

            try
            {
                path = unnamedParameters[1];
                TestsetManager.SetRepositoryDirectory(path);
                if (isReqByBD)
                {
                    fw.WriteOneLine("BREWMP_TESTSETS_ALL has been set to " + path);
                    fw.WriteErrorCode(0);
                    fw.Close();
                }
                else
                {
                    Console.WriteLine("BREWMP_TESTSETS_ALL has been set to {0}", path);
                }
                // Success returns from inside the try, so the code after the catch runs only on
                // failure.
                return 0;
            }
            catch (Exception e)
            {
                if (isReqByBD)
                {
                    fw.WriteOneLine(e.Message);
                }
                else
                {
                    Console.WriteLine(e.Message);
                }
            }

            if (isReqByBD)
            {
                // In file mode this follows the exception text already buffered. The two messages
                // are joined by a comma before error code 1 closes the output section.
                fw.WriteOneLine("Could not set BREWMP_TESTSETS_ALL to " + path);
                fw.WriteErrorCode(1);
                fw.Close();
            }
            else
            {
                Console.WriteLine("Could not set BREWMP_TESTSETS_ALL to {0}", path);
            }
            return 1;
        }
    }
}
