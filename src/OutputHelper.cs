using System;

namespace TestsMgr
{
    /// <summary>
    /// This helper class is provided to help unify the process of writing the result
    /// of a command to either a file (for use by TestBuilder) or the console (if a command
    /// is used manually on the command line).
    /// 
    /// File output is handled by a ResultsWriter, which is used by this object automatically.
    /// 
    /// </summary>
    static class OutputHelper
    {
        /// <summary>
        /// Call this routine to write result output to a file or the console.
        /// </summary>
        /// <param name="outputMessage">This string generally contains the result or outcome of the operation</param>
        /// <param name="errorCode">zero = OK, Non-zero = Error</param>
        /// <param name="outputToFile">A flag used to switch between console and file output</param>
        internal static void WriteResults(string outputMessage, int errorCode, bool outputToFile)
        {
            if (outputToFile)
            {
                ResultsWriter resultsWriter = new ResultsWriter();
                resultsWriter.WriteResults(outputMessage, errorCode);
                resultsWriter.Close();
            }
            else
            {
                // Turns the two-character sequence \n into a real newline for the console only;
                // file output keeps it as written.
                outputMessage = outputMessage.Replace(@"\n", "\n");
                Console.WriteLine(outputMessage);
            }
        }

        /// <summary>
        /// Call this method to write a failures to a file. Failures are indicated by a result code
        /// of -1. If the output to file flag is not set, nothing happens. The caller is responsible
        /// for writing the results to the console.
        /// </summary>
        /// <param name="message">The first part of the message to be output</param>
        /// <param name="innerMessage">The second part of the message (usually the from the exception thrown)</param>
        /// <param name="outputToFile">A flag used to enable file output</param>
        internal static void WriteException(string message, string innerMessage, bool outputToFile)
        {
            // With file output off this does nothing, so the caller must report the failure on the
            // console itself.
            if (outputToFile)
            {
                ResultsWriter resultsWriter = new ResultsWriter();
                // A null innerMessage joins as an empty string, leaving a trailing space.
                string outputMessage = message + " " + innerMessage;
                resultsWriter.WriteResults(outputMessage, -1);
                resultsWriter.Close();
            }
        }

    }
}
