// Stand-in for reductor.exe, the outside program that Domain.Executor starts and no registry serves.
// `reductor.exe expression.txt arguments.txt` reads the lambda-notation expression that Domain.Evaluator writes,
// applies it to the state (an empty memory, the inputs, an empty output list) and reduces it.
// It writes the output list of the final state (or error) to result.txt and each tuple handed on by * to log.txt;
// where the expression or the arguments cannot be read, it writes only log.txt, with the reason.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

// Values: int, bool, Constant (error, unbound), a memory (Dictionary<string, object>), a list (List<object>),
// a tuple (object[]), Function (^ x => e) and Compose (f * g).
class Constant
{
    public string Name;
}

class Function
{
    public string Param;
    public Func<Dictionary<string, object>, object> Body;
    public Dictionary<string, object> Env;
}

class Compose
{
    public object F, G;
}

static class Reductor
{
    public static readonly Constant error = new Constant { Name = "error" }, unbound = new Constant { Name = "unbound" };
    static readonly StringWriter log = new StringWriter();

    static int Main(string[] args)
    {
        Func<Dictionary<string, object>, object> expression;
        List<object> inputs;
        try
        {
            expression = new Reader(File.ReadAllText(args[0])).Whole();
            inputs = File.ReadAllText(args[1]).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(Argument).ToList();
        }
        catch (Exception e)
        {
            File.WriteAllText("log.txt", e.Message);
            return 1;
        }
        var state = new object[] { new Dictionary<string, object>(), inputs, new List<object>() };
        var result = Hand(expression(new Dictionary<string, object>()), state);
        File.WriteAllText("result.txt", result is object[] t && t.Length >= 3 ? Show(t[^1]) : "error");
        File.WriteAllText("log.txt", log.ToString());
        return 0;
    }

    static object Argument(string text) =>
        int.TryParse(text, out int n) ? n : text == "true" ? true : text == "false" ? false : throw new Exception("cannot read the argument " + text);

    // Hands the items to f one by one. A function that has taken every item and is still a function is applied
    // to the state, the last three items; items left over once f has given something else are dropped.
    static object Hand(object f, object[] items, bool toState = true)
    {
        for (int k = 0; k < items.Length; )
        {
            if (f is Function function)
            {
                // Inside a function, m, i and o stand for the state, unless its own ^ binds them.
                var env = new Dictionary<string, object>(function.Env);
                if (items.Length >= 3) (env["m"], env["i"], env["o"]) = (items[^3], items[^2], items[^1]);
                env[function.Param] = items[k++];
                f = function.Body(env);
            }
            else if (f is Compose compose)
            {
                var handed = Hand(compose.F, items[k..]);
                if (handed == error) return error;
                var tuple = handed as object[] ?? new[] { handed };
                log.WriteLine(Show(tuple));
                f = Hand(compose.G, tuple);
                k = items.Length;
            }
            else break;
        }
        return toState && items.Length >= 3 && (f is Function || f is Compose) ? Hand(f, items[^3..], false) : f;
    }

    public static object Operate(string op, object a, object b)
    {
        if (a == error || b == error) return error;
        switch (op)
        {
            case "*": return new Compose { F = a, G = b };
            case "!": return (a as object[] ?? new[] { a }).Concat(b as object[] ?? new[] { b }).ToArray();
            case "&": return b is List<object> list ? new List<object>(list) { a } : error;
            case "=": return a.Equals(b);
            case "+": return a is int x && b is int y ? x + y : error;
            case "not": return a is bool p ? !p : error;
            case "isNum": return a is int;
            case "isBool": return a is bool;
            case "empty": return a is List<object> e ? e.Count == 0 : error;
            case "head": return a is List<object> h && h.Count > 0 ? h[0] : error;
            case "tail": return a is List<object> l && l.Count > 0 ? l.Skip(1).ToList() : error;
            case "[]": return a is Dictionary<string, object> m ? (m.TryGetValue((string)b, out var v) ? v : unbound) : error;
            default: return error;
        }
    }

    public static object Bind(object memory, string name, object value) =>
        memory is Dictionary<string, object> m && value != error ? new Dictionary<string, object>(m) { [name] = value } : error;

    static string Show(object value) => value switch
    {
        bool b => b ? "true" : "false",
        Constant c => c.Name,
        object[] tuple => string.Join(" ! ", tuple.Select(Show)),
        List<object> list => "[" + string.Join(", ", list.Select(Show)) + "]",
        Dictionary<string, object> m => "{" + string.Join(", ", m.Select(p => p.Key + " = " + Show(p.Value))) + "}",
        _ => value.ToString(),
    };
}

// Reads the notation into functions of the environment. Binding from loosest: ^ => and then/else, then *, !, &, =, +,
// the prefix operators, [ ].
class Reader
{
    static readonly string[] binary = { "*", "!", "&", "=", "+" };
    static readonly string[] prefix = { "not", "isNum", "isBool", "empty", "head", "tail" };
    readonly List<string> tokens;
    int at;

    public Reader(string text)
    {
        tokens = Regex.Matches(text, @"\d+|\w+|=>|\S").Select(m => m.Value).ToList();
    }

    public Func<Dictionary<string, object>, object> Whole()
    {
        var whole = Expression();
        if (at < tokens.Count) throw new Exception("unexpected " + tokens[at] + " at token " + at);
        return whole;
    }

    string Peek => at < tokens.Count ? tokens[at] : "";

    string Next() => at < tokens.Count ? tokens[at++] : throw new Exception("unexpected end of the expression");

    void Expect(string token)
    {
        if (Next() != token) throw new Exception(token + " expected at token " + (at - 1));
    }

    Func<Dictionary<string, object>, object> Expression()
    {
        if (Peek == "^")
        {
            Next();
            var param = Next();
            Expect("=>");
            var body = Expression();
            return env => new Function { Param = param, Body = body, Env = env };
        }
        var condition = Binary(0);
        if (Peek != "then") return condition;
        Next();
        var then = Expression();
        Expect("else");
        var otherwise = Expression();
        return env => condition(env) is bool c ? (c ? then(env) : otherwise(env)) : Reductor.error;
    }

    Func<Dictionary<string, object>, object> Binary(int level)
    {
        if (level == binary.Length) return Prefix();
        var left = Binary(level + 1);
        while (Peek == binary[level])
        {
            var op = Next();
            var (a, b) = (left, Binary(level + 1));
            left = env => Reductor.Operate(op, a(env), b(env));
        }
        return left;
    }

    Func<Dictionary<string, object>, object> Prefix()
    {
        if (!prefix.Contains(Peek)) return Postfix();
        var op = Next();
        var operand = Prefix();
        return env => Reductor.Operate(op, operand(env), null);
    }

    // m[x] looks x up in the memory m; m[ x / v ] is m with x bound to v.
    Func<Dictionary<string, object>, object> Postfix()
    {
        var primary = Primary();
        while (Peek == "[")
        {
            Next();
            var (memory, name) = (primary, Next());
            if (Peek == "/")
            {
                Next();
                var value = Expression();
                primary = env => Reductor.Bind(memory(env), name, value(env));
            }
            else primary = env => Reductor.Operate("[]", memory(env), name);
            Expect("]");
        }
        return primary;
    }

    Func<Dictionary<string, object>, object> Primary()
    {
        var token = Peek;
        if (token == "^") return Expression();
        Next();
        if (token == "(")
        {
            var inner = Expression();
            Expect(")");
            return inner;
        }
        if (int.TryParse(token, out int n)) return env => n;
        switch (token)
        {
            case "true": return env => true;
            case "false": return env => false;
            case "error": return env => Reductor.error;
            case "unbound": return env => Reductor.unbound;
        }
        if (!Regex.IsMatch(token, @"^\w+$")) throw new Exception("unexpected " + token + " at token " + (at - 1));
        return env => env.TryGetValue(token, out var value) ? value : Reductor.error;
    }
}
