/*
 * Reports the name of the first testset that TestsetManager marks as default, returning 0 if one
 * is found and 1 otherwise. Output goes to the console, or to the results file through FileWriter
 * when there are exactly two unnamed parameters. An exception while listing testsets is also
 * treated as not found. In file mode, the exception message is written ahead of the not-found
 * message and error code 1.
 */
using System;
using System.Collections.Generic;
using CLI.Core;
using TestsetManagement.Core;
using System.Security.Principal;

namespace TestsMgr
{
    class GetCurrentCommand : CLICommand
    {
        public override string Alias
        {
            get { return "gcu"; }
        }

        public override string HelpSummary
        {
            get { return "Returns the name of the current testset."; }
        }

        public override string Name
        {
            get { return "GetCurrent"; }
        }

        public override string Usage
        {
            get { return "GetCurrent"; }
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

        public override WindowsBuiltInRole RequiredExecutionLevel
        {
            get { return WindowsBuiltInRole.Administrator; }
        }
        /// <summary>
        /// The field is static, so all instances share it; Execute assigns a new writer on each
        /// file-mode run before using it.
        /// </summary>
        static FileWriter fw;

        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParameters,
            List<string> flags)
        {
            bool isReqByBD = false;

            // Exactly two unnamed parameters select file output; any other count prints to the
            // console.
            if (unnamedParameters.Count == 2)
            {
                isReqByBD = true;
                fw = new FileWriter();
            }

            try
            {
                Testset[] testsets = TestsetManager.GetTestsets();
                foreach (Testset testset in testsets)
                {
                    if (testset.IsDefault)
                    {
                        if (isReqByBD)
                        {
                            fw.WriteOneLine(testset.Name);
                            fw.WriteErrorCode(0);
                            fw.Close();
                        }
                        else
                        {
                            Console.WriteLine(testset.Name);
                        }
                        // Returns at the first default testset; any later ones are not checked.
                        return 0;
                    }
                }

            }
            catch (Exception e)
            {
                // The catch does not return, so control falls through to the not-found report
                // below, which adds its message and code 1.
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
                fw.WriteOneLine("Did not find a current testset.");
                fw.WriteErrorCode(1);
                fw.Close();
            }
            else
            {
                Console.WriteLine("Did not find a current testset.");
            }
            return 1;
        }
    }
    

}
