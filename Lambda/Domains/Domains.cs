using System.Collections.Generic;

namespace Domains
{
    // The semantic domains of the language, as Utilities and the interpreter's evaluators use them.
    public class Domain { }

    public class Value : Domain { }

    public class Num : Value
    {
        public int Value { get; }
        public Num(int value) { Value = value; }
    }

    public class Bool : Value
    {
        public bool Value { get; }
        public Bool(bool value) { Value = value; }
    }

    public class Error : Domain { }

    /// <summary>
    /// Ide keeps reference equality, so two Ides with the same text are different keys; Utilities
    /// therefore looks names up by Value.
    /// </summary>
    public class Ide
    {
        public string Value { get; }
        public Ide(string value) { Value = value; }
    }

    public class DomainPair : Domain
    {
        public Domain Fst { get; }
        public Domain Snd { get; }
        public DomainPair(Domain fst, Domain snd) { Fst = fst; Snd = snd; }
    }

    /// <summary>
    /// Commands change a State in place and return that same instance.
    /// </summary>
    public class State : Domain
    {
        public Input Input { get; set; }
        public Output Output { get; set; }
        public Memory Memory { get; set; }
    }

    public class Input
    {
        public List<Value> Value { get; }
        public Input(List<Value> value) { Value = value; }

        // The first input; it is taken off the list, so that the next read gives the next one.
        public static Value head(Input input)
        {
            // An empty list throws here; ReadExpression checks for that first.
            var first = input.Value[0];
            input.Value.RemoveAt(0);
            return first;
        }
    }

    public class Output
    {
        public List<Value> Value { get; } = new List<Value>();
    }

    public class Memory
    {
        public Dictionary<Ide, Value> Value { get; } = new Dictionary<Ide, Value>();
    }
}
