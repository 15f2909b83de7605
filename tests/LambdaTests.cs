/*
 * Checks the Lambda library's Church booleans, numerals and combinators. The arguments are Church
 * values built in C#, and the results are read back by applying them to ordinary strings or to
 * increment and 0.
 */
using System;
using Lambda;
using Xunit;

public class LambdaTests
{
    static readonly Func<dynamic, dynamic> increment = x => x + 1;

    // The Church numeral n: f => x => f applied n times to x.
    static Func<dynamic, dynamic> Church(int n) => f => (Func<dynamic, dynamic>)(x =>
    {
        for (int i = 0; i < n; i++) x = f(x);
        return x;
    });

    /// <summary>
    /// A Church boolean picks one of its two arguments, so T gives "T" and F gives "F".
    /// </summary>
    static string Read(object b) => (string)((dynamic)b)("T")("F");

    [Fact]
    public void BooleansAndOrXor()
    {
        var T = Booleans.T; var F = Booleans.F;
        // Each string lists the results for the operand pairs TT, TF, FT, FF in that order.
        Assert.Equal("TFFF", Read(Booleans.and(T)(T)) + Read(Booleans.and(T)(F)) + Read(Booleans.and(F)(T)) + Read(Booleans.and(F)(F)));
        Assert.Equal("TTTF", Read(Booleans.or(T)(T)) + Read(Booleans.or(T)(F)) + Read(Booleans.or(F)(T)) + Read(Booleans.or(F)(F)));
        Assert.Equal("FTTF", Read(Booleans.xor(T)(T)) + Read(Booleans.xor(T)(F)) + Read(Booleans.xor(F)(T)) + Read(Booleans.xor(F)(F)));
    }

    [Fact]
    public void SKKActsAsI()
    {
        var skk = (Func<object, object>)Combinators.S(Combinators.K)(Combinators.K);
        Assert.Equal(7, skk(7));
    }

    [Fact]
    public void NumeralsPlusMulExpPredZero()
    {
        Func<dynamic, dynamic> two = Church(2), three = Church(3);
        // plus 2 3 applied to increment and 0 counts up to 5; mul gives 6, exp 2 3 gives 2³ = 8,
        // and pred 3 gives 2.
        Assert.Equal(5, Numerals.plus(two)(three)(increment)(0));
        Assert.Equal(6, Numerals.mul(two)(three)(increment)(0));
        Assert.Equal(8, Numerals.exp(two)(three)(increment)(0));
        Assert.Equal(2, Numerals.pred(three)(increment)(0));
        // Same requires zero to return the library's own T and F instances, not merely equivalent
        // functions.
        Assert.Same(Booleans.T, Numerals.zero(Church(0)));
        Assert.Same(Booleans.F, Numerals.zero(two));
    }
}
