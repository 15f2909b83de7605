/*
 * Runs an external reducer through files: the expression and arguments are written to fixed files
 * in the working directory, reductor.exe is started with both names and awaited, then result.txt
 * and log.txt are read back and all four files deleted. Because the names are fixed, overlapping
 * calls would share the same files.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Domain
{
    public class Executor
    {
        const string expressionFileName = "expression.txt";
        const string argumentsFileName = "arguments.txt";
        const string reductorFileName = "reductor.exe";
        const string logsFileName = "log.txt";
        const string resultFileName = "result.txt";

        public Dictionary<OutputStrings,string> Execute(Dictionary<InputStrings, string> input)
        {
            // Both keys must be present in input, or the dictionary indexer throws before any file
            // is written.
            writeToFile(input[InputStrings.expresion], expressionFileName);
            writeToFile(input[InputStrings.args], argumentsFileName);
            var processInfo = new ProcessStartInfo();
            processInfo.FileName = reductorFileName;
            processInfo.Arguments = expressionFileName+" "+argumentsFileName;
            var process = Process.Start(processInfo);
            process.WaitForExit();
            var output = new Dictionary<OutputStrings, string>();
            try
            {
               output.Add(OutputStrings.result, readResultFromFIle(resultFileName));
               output.Add(OutputStrings.log, readResultFromFIle(logsFileName));
            }catch (Exception)
            {
                // On a read failure only the input files are removed, and the original exception
                // is replaced by a generic one.
                File.Delete(expressionFileName);
                File.Delete(argumentsFileName);
                throw new Exception("error while reading");
            }
            File.Delete(expressionFileName);
            File.Delete(argumentsFileName);
            File.Delete(logsFileName);
            File.Delete(resultFileName);
            return output;
        }

        private void writeToFile(string toWrite, string fileName)
        {
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                sw.Write(toWrite);
            }
        }

        private string readResultFromFIle(string filename)
        {
            var stringBuilder = new StringBuilder();
            using (StreamReader sr = new StreamReader(filename))
            {
                stringBuilder.Append(sr.ReadToEnd());
            }
            return stringBuilder.ToString();
        }
    }
}
