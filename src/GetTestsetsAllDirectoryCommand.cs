/*
 * Reports the testset repository directory held by TestsetManager. It prints to the console, or
 * writes through FileWriter to the results file when exactly two unnamed parameters are passed. A
 * null or empty directory is reported as unset and returns 1; otherwise the path is written and 0
 * is returned.
 */
using System;
using System.Collections.Generic;
using CLI.Core;
using System.Security.Principal;
using TestsetManagement.Core;

namespace TestsMgr
{
    class GetTestsetsAllDirectoryCommand : CLICommand
    {
        public override string Alias
        {
            get { return "gta"; }
        }

        public override string HelpSummary
        {
            get { return "Displays the BREWMP_TESTSETS_ALL env."; }
        }

        public override string Name
        {
            get { return "GetTestsetsAllDirectory"; }
        }

        public override string Usage
        {
            get { return "GetTestsetsAllDirectory"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> unNamedParams = new List<CLIUnnamedParameter>();
                unNamedParams.Add(new CLIUnnamedParameter("", ""));
                return unNamedParams.ToArray();
            }
        }

        /// <summary>
        /// The field is static and shared across instances; it is assigned only in file mode and
        /// used only under the same condition.
        /// </summary>
        static FileWriter fw;

        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParameters,
            List<string> flags)
        {
            // The directory is read once before the output mode is chosen, so both branches report
            // the same value.
            string path = TestsetManager.RepositoryDirectory;
            bool isReqByBD = false;

            if (unnamedParameters.Count == 2)
            {
                isReqByBD = true;
                fw = new FileWriter();
            }

            if (string.IsNullOrEmpty(path))
            {
                if (isReqByBD)
                {
                    fw.WriteOneLine("BREWMP_TESTSETS_ALL env has not been set");
                    fw.WriteErrorCode(1);
                    fw.Close();
                }
                else
                {
                    Console.WriteLine("BREWMP_TESTSETS_ALL env has not been set");
                }
                return 1;
            }

            if (isReqByBD)
            {
                fw.WriteOneLine(path);
                fw.WriteErrorCode(0);
                fw.Close();
            }
            else
            {
                // Written without a trailing newline, so the console output is the bare path.
                Console.Write("{0}", path);
            }

            return 0;
        }
    }
}
