/*
 * Runs the interpreter end to end. Each test writes a program to a temporary file, runs it on
 * string inputs while the console is captured, and compares the printed lines or the exception
 * thrown.
 */
using System;
using System.IO;
using Parser;
using Xunit;

public class InterpreterTests
{
    // Runs the program through the interpreter and gives its printed lines.
    static string[] Run(string program, params string[] inputs)
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, program);
        var console = Console.Out;
        var printed = new StringWriter();
        // The console is swapped only for the run and restored in the finally block. The temporary
        // file is deleted there too, even when the interpreter throws.
        Console.SetOut(printed);
        try { new Interpreter(file, inputs); }
        finally { Console.SetOut(console); File.Delete(file); }
        // Removing empty entries keeps the final newline from adding a blank last line.
        return printed.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void InterpretsAProgram()
    {
        var program = "x := read;\ny := read;\ns := x + y;\noutput s;\nc := s = 1;\n" +
            "if (c) then begin output true; end else begin output false; end;\n" +
            "if (not(c)) then begin output 7; end;\n" +
            "n := 0;\nwhile (not(n = 3)) begin n := n + 1; output n; end;\noutput s + 1 + 1;\noutput nottrue;\n";
        // With inputs 1 and 0, s is 1, so c is true. The run prints 1 and True and skips the 7,
        // then the loop prints 1, 2, 3, then s + 1 + 1 = 3, then False for nottrue. With inputs 0
        // and 0, s is 0 and c is false, so False and 7 appear, and s + 1 + 1 gives 2.
        Assert.Equal(new[] { "1", "True", "1", "2", "3", "3", "False" }, Run(program, "1", "0"));
        Assert.Equal(new[] { "0", "False", "7", "1", "2", "3", "2", "False" }, Run(program, "0", "0"));
    }

    [Fact]
    public void RejectsAnUnsupportedArgument()
    {
        // The input 2 is expected to be refused, though 1 and 0 are accepted above.
        var e = Assert.Throws<Exception>(() => Run("output 1;", "2"));
        Assert.Equal("unsupported argument", e.Message);
    }

    [Fact]
    public void ALiteralStartsABinaryExpression()
    {
        Assert.Equal(new[] { "3", "True" }, Run("output 1 + 2;\nc := true = true;\noutput c;\n"));
    }
}
