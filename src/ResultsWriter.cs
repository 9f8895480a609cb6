/*
 * Writes one three-line record (time stamp, quoted output, error code) to the results file in the
 * application-data folder that FileWriter also uses, replacing any earlier file. The file is
 * opened in the constructor and closed inside WriteResults, so each instance holds a single
 * record.
 */
using System;
using System.IO;

namespace TestsMgr
{
    class ResultsWriter
    {
        string _fileToWrite = "Results.txt";
        string _pathToWrite;
        string _fullPath;

        TextWriter tw;

        public ResultsWriter()
        {
            GetPathToWrite();
            tw = new StreamWriter(_fullPath);
        }

        private void GetPathToWrite()
        {
            // The folder is built with Path.Combine; a failure to create it is only printed, and
            // the constructor still opens the file.
            _pathToWrite = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Talvavan\Brew MP\TK");
            _fullPath = Path.Combine(_pathToWrite, _fileToWrite);
            try
            {
                if (!Directory.Exists(_pathToWrite))
                {
                    Directory.CreateDirectory(_pathToWrite);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void WriteResults(string output, int code)
        {
            tw.WriteLine("Time stamp:{0}", DateTime.Now);
            tw.WriteLine(@"Output:""{0}""", output);

            tw.WriteLine("Error code:{0}", code.ToString());
            // WriteResults closes the writer itself, so nothing more can be written through this
            // instance.
            Close();
        }

        public void Close()
        {
            tw.Close();
        }
    }
}
