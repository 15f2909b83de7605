/*
 * Checks Domain.Translator. Each test either compares the lambda-notation text it produces for a
 * program, or translates a program and executes it through reductor.exe, then checks the result,
 * the log of intermediate states, or the exception.
 */
using System;
using System.Collections.Generic;
using Domain;
using Xunit;

public class TranslatorTests
{
    // Translates the program and executes it on the arguments through reductor.exe.
    static Dictionary<OutputStrings, string> Execute(string program, string arguments)
    {
        var translator = new Translator();
        var input = new Dictionary<InputStrings, string> { [InputStrings.expresion] = translator.Translate(program), [InputStrings.args] = arguments };
        return translator.Execute(input);
    }

    [Fact]
    public void TranslatesAProgram()
    {
        // Each statement becomes a function of the state m, i, o, and the statements are joined by
        // *. A read fails on empty inputs; otherwise it passes head i ahead of the state with tail
        // i. The assignment binds x to that value, and output appends m[x] after checking it is
        // bound.
        Assert.Equal("( ^ m => ^ i => ^ o => empty i then error else ( head i ! ( m ! tail i ! o ) ) ) * " +
            "( ^ v => ^ m => ^ i => ^ o => ( m[ x / v ] ! i ! o ) )*" +
            "( ^ m => ^ i => ^ o => m[x] = unbound then error else ( m[x] ! ( m ! i ! o ) ) ) * " +
            "( ^ v => ^ m => ^ i => ^ o => ( m ! i ! v & o ) )",
            new Translator().Translate("x := read;\noutput x;\n"));
    }

    [Fact]
    public void ExecutesAProgram()
    {
        var output = Execute("x := read;\ny := read;\noutput x + y;\noutput 1 + 2 + 3;\n" +
            "if (x = y) then begin output 5; end;\noutput nottrue;\n", "1 2");
        Assert.Equal("[3, 6, false]", output[OutputStrings.result]);
        // This logged tuple is memory, the now-empty inputs and the output list just after x + y
        // printed 3.
        Assert.Contains("{x = 1, y = 2} ! [] ! [3]\n", output[OutputStrings.log]);
    }

    [Fact]
    public void ReadingPastTheInputsIsAnError()
    {
        // One argument leaves nothing for the second read, so the whole result is error.
        Assert.Equal("error", Execute("x := read;\ny := read;\noutput x;\n", "1")[OutputStrings.result]);
    }

    [Fact]
    public void ExecutesABlockNestedInABlock()
    {
        var program = "x := read; y := read; if (x) then begin output 1; if (y) then begin output 2; end else begin output 3; end; end else begin output 4; end;";
        // With x true and y false, the inner if prints 3 after 1, and the outer else branch's 4 is
        // skipped.
        Assert.Equal("[1, 3]", Execute(program, "true false")[OutputStrings.result]);
    }

    [Fact]
    public void UnreadableArgumentsAreAnErrorWhileReading()
    {
        var e = Assert.Throws<Exception>(() => Execute("output 1;", "one"));
        // The word one is expected to make execution throw with this message.
        Assert.Equal("error while reading", e.Message);
    }
}
