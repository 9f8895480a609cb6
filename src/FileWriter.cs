/*
 * Builds a results file in a fixed folder under the user's application-data directory, and stamps
 * it with the time as soon as an instance is created. Callers add values with WriteOneLine or
 * Write, each followed by a comma, then call WriteErrorCode, which closes the quoted output
 * section, and finally Close, which writes all the buffered text at once and releases the file.
 * Until Close, the file holds only the time stamp.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TestsMgr
{
    class FileWriter
    {
        string fileToWrite = "Results.txt";
        string pathToWrite;
        string TextToWrite = "";

        string fullPath;

        TextWriter tw;

        public FileWriter()
        {
            GetPathToWrite();

            // StreamWriter opened on a path overwrites any existing file, so each new instance
            // replaces the previous results.
            tw = new StreamWriter(fullPath);
            tw.WriteLine("Time stamp:{0}", DateTime.Now);
            WriteTextStart();
        }

        private void GetPathToWrite()
        {
            // If the folder cannot be created, the error is only printed to the console; the
            // constructor still goes on to open the file.
            pathToWrite = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + Path.DirectorySeparatorChar + @"Talvavan\Brew MP\TK";
            fullPath = Path.Combine(pathToWrite, fileToWrite);
            try
            {
                if (!Directory.Exists(pathToWrite))
                {
                    Directory.CreateDirectory(pathToWrite);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private void WriteTextStart()
        {
            TextToWrite = TextToWrite + "Output:\"";
        }

        private void WriteTextEnd()
        {
            // The buffer always starts with the output prefix added in the constructor, so it is
            // never empty here. A trailing comma from the last value is dropped: Output:"a,b,
            // becomes Output:"a,b" followed by a newline.
            if (TextToWrite[TextToWrite.Length - 1].Equals(','))
            {
                TextToWrite = TextToWrite.Remove(TextToWrite.Length - 1, 1);
            }
            TextToWrite = TextToWrite + "\"" + Environment.NewLine;
        }

        public void WriteOneLine(string text)
        {
            TextToWrite = TextToWrite + text + ",";
        }

        public void WriteErrorCode(int code)
        {
            WriteTextEnd();
            TextToWrite = TextToWrite + "\nError code:" + code.ToString();

        }

        public void Write(String formatStr, String text)
        {
            TextToWrite = TextToWrite + String.Format(formatStr, text) + ",";
        }

        public void Close()
        {
            tw.WriteLine(TextToWrite);
            tw.Close();
        }

    }
}
