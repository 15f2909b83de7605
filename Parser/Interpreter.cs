/*
 * Runs a program file by converting the command-line words to input values and parsing the file's
 * text. The root node is then evaluated against a fresh state whose input holds those values, with
 * empty output and memory. Each collected output value is printed, a Num as its number and a Bool
 * as True or False.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Domains;
using Diggins.Jigsaw;

namespace Parser
{
    public class Interpreter
    {
        public Interpreter(string path, string[] args)
        {

     
            var argConversion = new List<Value>();
            foreach (string arg in args)
            {
                // Only these four words are accepted; any other argument throws before the file is
                // read. Each continue ends its case and moves to the next argument.
                switch (arg)
                {
                    case "false":
                        argConversion.Add(new Bool(false));
                        continue;
                    case "true":
                        argConversion.Add(new Bool(true));
                        continue;
                    case "0":
                        argConversion.Add(new Num(0));
                        continue;
                    case "1":
                        argConversion.Add(new Num(1));
                        continue;

                    default:

                        throw new Exception("unsupported argument");

                }
            }





            // Read a file  
            StreamReader reader = new StreamReader(path);
            string code = reader.ReadToEnd();
            reader.Close();


            // The first node of the parse result is used as the Program root.
            List<Node> ns = Grammar.Program.Parse(code);
            var state = new State() { Input = new Input(argConversion), Output = new Output(), Memory = new Memory() };

            //Eval
            var evaluator = new Evaluator();
            evaluator.Evaluate(ns[0], state);

            // Values that are neither Num nor Bool are skipped.
            foreach (Value val in state.Output.Value)
            {
                if (val is Num) Console.WriteLine((val as Num).Value);
                if (val is Bool) Console.WriteLine((val as Bool).Value);
            }

        }
    }
}
