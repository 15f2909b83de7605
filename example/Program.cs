// The libraries' example: `dotnet run --project example -- prog.txt "1 2"` translates the program file, executes the
// expression on the arguments through reductor.exe, then shows a few calls of the Lambda library.
using System;
using System.Collections.Generic;
using System.IO;
using Domain;
using Lambda;

class Example
{
    // The Church numeral n, read back by applying it to an increment and 0.
    static Func<dynamic, dynamic> Church(int n) => f => (Func<dynamic, dynamic>)(x =>
    {
        for (int i = 0; i < n; i++) x = f(x);
        return x;
    });

    static readonly Func<dynamic, dynamic> increment = x => x + 1;

    static string Read(object b) => (string)((dynamic)b)("T")("F");

    static void Main(string[] args)
    {
        var translator = new Translator();
        var expression = translator.Translate(File.ReadAllText(args[0]));
        Console.WriteLine("expression: " + expression);
        var output = translator.Execute(new Dictionary<InputStrings, string> { [InputStrings.expresion] = expression, [InputStrings.args] = args[1] });
        Console.WriteLine("result: " + output[OutputStrings.result]);
        Console.Write("log:\n" + output[OutputStrings.log]);

        Func<dynamic, dynamic> two = Church(2), three = Church(3);
        Console.WriteLine("plus 2 3 = " + Numerals.plus(two)(three)(increment)(0));
        Console.WriteLine("mul 2 3 = " + Numerals.mul(two)(three)(increment)(0));
        Console.WriteLine("exp 2 3 = " + Numerals.exp(two)(three)(increment)(0));
        Console.WriteLine("pred 3 = " + Numerals.pred(three)(increment)(0));
        Console.WriteLine("zero 0 = " + Read(Numerals.zero(Church(0))) + ", zero 2 = " + Read(Numerals.zero(two)));
        var (T, F) = (Booleans.T, Booleans.F);
        Console.WriteLine("and T F = " + Read(Booleans.and(T)(F)) + ", or T F = " + Read(Booleans.or(T)(F)) + ", xor T F = " + Read(Booleans.xor(T)(F)));
        Console.WriteLine("S K K 7 = " + ((Func<object, object>)Combinators.S(Combinators.K)(Combinators.K))(7));
    }
}
