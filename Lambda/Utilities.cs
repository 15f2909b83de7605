using Domains;
using System.Linq;

namespace Lambda
{
    public static class Utilities
    {
        // ALGORITHM EVALUATION OF LAMBDA EXPRESSIONS

        // requires Expression<Function>, which is a pair <Expression, OutputState>
        // and a Function is ExprDomain -> [ExprDomain -> ValueDomain]
        // in this case returns the pair expr, output.
        public static System.Func<Domain, System.Func<Domain, Domain>> result =
            (v => s => new DomainPair(v, s));

        // needed do complete the abstraction of calling abstractAlgo
        // using the configuration language. Simply does noting, i.e.
        // return the state s.
        public static System.Func<Domain, Domain> donothing =
            s => s;

        // auxiliary functions used in the definition of the
        // algorithm evaluation of lambda expressions.
        public static System.Func<Domain, System.Func<Domain, Domain>> checkNum =
            v => s => v is Num ? new DomainPair(v, s) : new Error();
        public static System.Func<Domain, System.Func<Domain, Domain>> checkBool =
            v => s => v is Bool ? new DomainPair(v, s) : new Error();
        // auxiliary functions for handling memories.
        public static System.Func<State, Ide, Domain> IdentifierExpression =
            (s, i) => !Unbound(s, i) ?
                        new DomainPair(s.Memory.Value[getIdeByText(s, i)], s) :
                        new Error();
        /// <summary>
        /// Reading consumes the input through Input.head, so the returned pair carries the
        /// shortened input.
        /// </summary>
        public static System.Func<State, Domain> ReadExpression =
            s => !Null(s) ?
                    new DomainPair(Input.head(s.Input), s) :
                    new Error();
        /// <summary>
        /// The state is changed in place and returned as it is, not as a pair.
        /// </summary>
        public static System.Func<State, Value, Domain> OutputCommand =
            (s, v) => { s.Output.Value.Add(v); return s; };
        /// <summary>
        /// A new key is added only for an unbound name; otherwise the stored key's value is
        /// replaced. Each name thus keeps one entry, and Single in getIdeByText never finds two.
        /// </summary>
        public static System.Func<State, Ide, Value, Domain> bindingCommand =
            (s, i, v) => 
            {if (Unbound(s, i)) s.Memory.Value.Add(i, v);
             else s.Memory.Value[getIdeByText(s, i)] = v;
             return s;};
        // auxiliary functions for Memories evaluation.
        private static bool Unbound(State s, Ide i) =>
            s.Memory.Value.Count(elem => elem.Key.Value == i.Value) == 0;
        private static bool Null(State s) => s.Input.Value.Count == 0;
        private static Ide getIdeByText(State s, Ide i) =>
            s.Memory.Value.Single(elem => elem.Key.Value == i.Value).Key;
    }
}
