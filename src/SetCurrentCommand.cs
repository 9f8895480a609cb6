/*
 * Makes the testset named by the second unnamed parameter current through
 * TestsetManager.MakeCurrent, returning 0 on success and 1 on any exception. With the Verbose or v
 * flag, the command subscribes to TestsetManager's MessageAvailable event for the call so its
 * messages are echoed to the console. Three unnamed parameters send reporting through FileWriter
 * to the results file; on success that file holds only an empty output section and code 0. On
 * failure it writes the exception message, then each semicolon-separated part of any inner
 * exception message, indented by a tab.
 */
using System;
using System.Collections.Generic;
using CLI.Core;
using TestsetManagement.Core;
using System.Security.Principal;


namespace TestsMgr
{
    class SetCurrentCommand : CLICommand
    {
        public override string Name
        {
            get { return "SetCurrent"; }
        }

        public override string Alias
        {
            get { return "sc"; }
        }

        public override string HelpSummary
        {
            get { return "Sets the specified Testset to be current."; }
        }

        public override string Usage
        {
            get { return "SetCurrent <Testset ID>"; }
        }

        public override CLIUnnamedParameter[] UnNamedParameters
        {
            get
            {
                List<CLIUnnamedParameter> unNamedParams = new List<CLIUnnamedParameter>();
                unNamedParams.Add(new CLIUnnamedParameter("TestsetID",
                    "The name of the testset to set as current."));
                unNamedParams.Add(new CLIUnnamedParameter("", ""));
                return unNamedParams.ToArray();
            }
        }

        public override CLIFlag[] Flags
        {
            get
            {
                List<CLIFlag> result = new List<CLIFlag>();
                result.Add(new CLIFlag("Verbose", "v", "Outputs detailed messages during execution."));
                return result.ToArray();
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

            // Three unnamed parameters select file output; the testset ID is read from index 1.
            if (unnamedParameters.Count == 3)
            {
                isReqByBD = true;
                fw = new FileWriter();                
            }

            try
            {
                bool verbose = false;
                if (flags.Contains("Verbose") || flags.Contains("v"))
                {
                    verbose = true;
                }

                if (verbose)
                {
                    // A new delegate is created for both subscribing and removing; delegates
                    // compare equal by target and method, so the later removal matches this one.
                    TestsetManager.MessageAvailable += new GenericStaticMessageEventHandler(TestsetManager_MessageAvailable);
                }

                // If MakeCurrent throws, the detach below is skipped and the catch block detaches
                // the handler.
                TestsetManager.MakeCurrent(unnamedParameters[1]);

                if (verbose)
                {
                    TestsetManager.MessageAvailable -= new GenericStaticMessageEventHandler(TestsetManager_MessageAvailable);
                }
                if (isReqByBD)
                {
                    fw.WriteErrorCode(0);
                    fw.Close();
                }

                return 0;
            }
            catch (Exception e)
            {
                // This removal runs whether or not the handler was attached, for example when
                // verbose was off.
                TestsetManager.MessageAvailable -= new GenericStaticMessageEventHandler(TestsetManager_MessageAvailable);

                if (isReqByBD)
                {
                    fw.WriteOneLine(e.Message);
                }
                else
                {
                    Console.WriteLine(e.Message);
                }

                if (e.InnerException != null)
                {
                    // Example: an inner message "a;b" produces two entries, a tab then a, and a
                    // tab then b.
                    string[] messageParts = e.InnerException.Message.Split(';');
                    for (int i = 0; i < messageParts.Length; i++)
                    {
                        if (isReqByBD)
                        {
                            fw.WriteOneLine("\t" + messageParts[i]);
                        }
                        else
                        {
                            Console.WriteLine("\t{0}", messageParts[i]);
                        }
                    }
                }
            }
            // Reached only after the catch, because the try block returns on success.
            if (isReqByBD)
            {
                fw.WriteErrorCode(1);
                fw.Close();
            }
            return 1;
        }

        /// <summary>
        /// An instance method, so the handler is bound to this command object; it only prints the
        /// message text.
        /// </summary>
        void TestsetManager_MessageAvailable(GenericMessageEventArgs e)
        {
            Console.WriteLine(e.Message);
        }
    }
}
