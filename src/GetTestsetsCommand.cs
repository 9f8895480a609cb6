/*
 * Lists the names of all installed testsets from TestsetManager. On the console each name gets its
 * own line. With exactly two unnamed parameters, the names are written through FileWriter to the
 * results file as a comma-separated quoted list, followed by error code 0. If fetching the list
 * throws, the exception message is reported with code 1 and the method returns 1. An empty list
 * still succeeds and writes no names.
 */
using System;
using System.Collections.Generic;
using CLI.Core;
using TestsetManagement.Core;
using System.Security.Principal;

namespace TestsMgr
{
    class GetTestsetsCommand : CLICommand
    {
        public override string Alias
        {
            get { return "gt"; }
        }

        public override string HelpSummary
        {
            get { return "Returns a list of installed Testset."; }
        }

        public override string Name
        {
            get { return "GetTestsets"; }
        }

        public override string Usage
        {
            get { return "GetTestsets"; }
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

        static FileWriter fw;

        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParameters,
            List<string> flags)
        {
            bool isReqByBD = false;

            // Exactly two unnamed parameters select file output.
            if (unnamedParameters.Count == 2)
            {
                isReqByBD = true;
                fw = new FileWriter();
            }

            try
            {
                Testset[] testsets = TestsetManager.GetTestsets();

                if (isReqByBD)
                {
                    foreach (Testset testset in testsets)
                    {
                        // Each name gets a trailing comma, and WriteErrorCode strips only the last
                        // one, so names a and b become Output:"a,b". With no names the section is
                        // just Output:"".
                        fw.WriteOneLine(testset.Name);
                    }
                    fw.WriteErrorCode(0);
                    fw.Close();
                }
                else
                {
                    foreach (Testset testset in testsets)
                    {
                        Console.WriteLine(testset.Name);
                    }
                }
                return 0;
            }
            catch (Exception e)
            {
                if (isReqByBD)
                {
                    fw.WriteOneLine(e.Message);
                    fw.WriteErrorCode(1);
                    fw.Close();
                }
                else
                {
                    Console.WriteLine(e.Message);                
                }
                return 1;
            }
        }
    }
    

}
