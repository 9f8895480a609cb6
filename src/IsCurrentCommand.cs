/*
 * Looks up a testset by the ID in the second unnamed parameter and reports whether TestsetManager
 * marks it as default, printing True or False and returning 0. With three unnamed parameters, the
 * result goes through FileWriter to the results file instead. Any exception, such as a missing ID
 * argument or a null lookup result, is reported. A not-found message for the ID follows, with
 * return code 1.
 */
using System;
using System.Collections.Generic;
using CLI.Core;
using TestsetManagement.Core;
using System.Security.Principal;

namespace TestsMgr
{
    class IsCurrentCommand : CLICommand
    {
        public override string Alias
        {
            get { return "ic"; }
        }

        public override string HelpSummary
        {
            get { return "Returns true if specified testset is current, false otherwise."; }
        }

        public override string Name
        {
            get { return "IsCurrent"; }
        }

        public override string Usage
        {
            get { return "IsCurrent <Testset ID>"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> unNamedParams = new List<CLIUnnamedParameter>();
                unNamedParams.Add(new CLIUnnamedParameter("IsCurrent",
                    "The ID of the testset to be tested for being current."));
                unNamedParams.Add(new CLIUnnamedParameter("", ""));
                return unNamedParams.ToArray();
            }
        }

        static FileWriter fw;

        public override int Execute(List<string> unnamedParameters, Dictionary<string, string> namedParameters,
            List<string> flags)
        {
            bool isReqByBD = false;

            // Three unnamed parameters select file output; the testset ID is always read from
            // index 1.
            if (unnamedParameters.Count == 3)
            {
                isReqByBD = true;
                fw = new FileWriter();
            }

            // Declared before the try so the not-found message below can use it; it stays empty if
            // reading the parameter throws.
            string tsId = "";

            try
            {
                tsId = unnamedParameters[1];
                Testset ts = TestsetManager.GetTestset(tsId);
                if (isReqByBD)
                {
                    // bool.ToString produces "True" or "False".
                    fw.WriteOneLine(ts.IsDefault.ToString());
                    fw.WriteErrorCode(0);
                    fw.Close();
                }
                else
                {
                    Console.WriteLine(ts.IsDefault);
                }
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
                fw.WriteOneLine("Did not find testset with ID " + tsId);
                fw.WriteErrorCode(1);
                fw.Close();
            }
            else
            {
                Console.WriteLine("Did not find testset with ID {0}", tsId);
            }
            return 1;
        }
    }
    

}
