// Stand-in for Christopher Diggins' Jigsaw parsing library (namespace Diggins.Jigsaw), which no registry serves:
// a small PEG parser with only the members that Domain and Parser call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Diggins.Jigsaw
{
    public class Node
    {
        public string Label { get; internal set; }
        public string Text { get; internal set; }
        internal List<Node> Nodes = new List<Node>();
        public int Count => Nodes.Count;
        public Node this[int i] => Nodes[i];
    }

    public class Rule
    {
        internal string Name;
        private readonly Func<string, int, List<Node>, int> match; // the position after the match, or -1

        internal Rule(Func<string, int, List<Node>, int> match) { this.match = match; }

        // A failed match leaves the nodes as they were before it.
        internal int Match(string input, int position, List<Node> nodes)
        {
            int count = nodes.Count;
            int end = match(input, position, nodes);
            if (end < 0) nodes.RemoveRange(count, nodes.Count - count);
            return end;
        }

        public static Rule operator +(Rule a, Rule b) =>
            new Rule((s, p, ns) => { int q = a.Match(s, p, ns); return q < 0 ? q : b.Match(s, q, ns); });

        public static Rule operator |(Rule a, Rule b) =>
            new Rule((s, p, ns) => { int q = a.Match(s, p, ns); return q < 0 ? b.Match(s, p, ns) : q; });

        public List<Node> Parse(string input)
        {
            var nodes = new List<Node>();
            int end = Match(input, 0, nodes);
            if (end != input.Length)
                throw new Exception("parse error at position " + Math.Max(end, 0));
            return nodes;
        }
    }

    public class SharedGrammar
    {
        public static Rule Node(Rule r)
        {
            Rule node = null;
            node = new Rule((s, p, ns) =>
            {
                var n = new Node { Label = node.Name };
                int q = r.Match(s, p, n.Nodes);
                if (q >= 0) { n.Text = s.Substring(p, q - p); ns.Add(n); }
                return q;
            });
            return node;
        }

        public static Rule MatchString(string text) =>
            new Rule((s, p, ns) => s.Length - p >= text.Length && string.CompareOrdinal(s, p, text, 0, text.Length) == 0 ? p + text.Length : -1);

        public static Rule MatchStringSet(string texts) =>
            texts.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(MatchString).Aggregate((a, b) => a | b);

        public static Rule CharToken(char c) => MatchString(c.ToString()) + WS;

        public static Rule Keyword(string word) => MatchString(word) + Not(MatchChars(char.IsLetterOrDigit, 1)) + WS;

        public static Rule Recursive(Func<Rule> rule) => new Rule((s, p, ns) => rule().Match(s, p, ns));

        public static Rule ZeroOrMore(Rule r) => new Rule((s, p, ns) =>
        {
            for (int q; (q = r.Match(s, p, ns)) > p; ) p = q;
            return p;
        });

        public static Rule OneOrMore(Rule r) => r + ZeroOrMore(r);

        public static Rule Opt(Rule r) => new Rule((s, p, ns) => Math.Max(r.Match(s, p, ns), p));

        public static Rule WS = MatchChars(char.IsWhiteSpace, 0);
        public static Rule Eos = CharToken(';');
        public static Rule Integer = MatchChars(char.IsDigit, 1);
        public static Rule Identifier = MatchChars(c => char.IsLetter(c) || c == '_', 1, 1) + MatchChars(c => char.IsLetterOrDigit(c) || c == '_', 0);

        // Names each node rule after the public static field it is assigned to.
        public static void InitGrammar(Type grammar)
        {
            foreach (var field in grammar.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                if (field.GetValue(null) is Rule rule) rule.Name = field.Name;
        }

        // At least min (and at most max) characters for which test holds.
        private static Rule MatchChars(Func<char, bool> test, int min, int max = int.MaxValue) => new Rule((s, p, ns) =>
        {
            int q = p;
            while (q < s.Length && q - p < max && test(s[q])) q++;
            return q - p >= min ? q : -1;
        });

        private static Rule Not(Rule r) => new Rule((s, p, ns) => r.Match(s, p, new List<Node>()) < 0 ? p : -1);
    }
}
