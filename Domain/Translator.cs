/*
 * Translate parses source text with Grammar.Program and turns the tree into expression text
 * through one reused Evaluator, while Execute hands its input straight to an Executor.
 */
using System.Collections.Generic;

namespace Domain
{
    public class Translator
    {
        private Evaluator evaluator;
        private Executor executor;
        public Translator()
        {
            evaluator = new Evaluator();
            executor = new Executor();
            }

        public string Translate(string program)
        {
            var parsedTree = Grammar.Program.Parse(program);
            // The evaluator is reused across calls, so its builders are cleared first to keep
            // earlier programs out of the result.
            evaluator.builder.Clear();
            evaluator.blockBuilder.Clear();
            return evaluator.Evaluate(parsedTree[0]);      
        }

        public Dictionary<OutputStrings, string> Execute(Dictionary<InputStrings,string> input)
        {
            return executor.Execute(input);
        }
    }
    public enum InputStrings
    {
        expresion,
        args
    }
    public enum OutputStrings
    {
        result,
        log
    }
}
