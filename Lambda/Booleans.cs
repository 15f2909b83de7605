/*
 * Booleans as curried selectors: T returns the first of two arguments, F the second, and the
 * operators use one boolean to pick between others.
 */
using System;

namespace Lambda
{
    public static class Booleans
    {
        public static Func<object, Func<object, object>>
            F = a => b => b;
        public static Func<object, Func<object, object>>
            T = a => b => a;
        public static Func<object, Func<object, object>>
            and = (dynamic m) => (dynamic n) => m(n)(m);
        public static Func<object, Func<object, object>>
            or = (dynamic m) => (dynamic n) => m(m)(n);
        /// <summary>
        /// Takes the two results directly, so xor applied to T, F, a, b yields a.
        /// </summary>
        public static Func<object, Func<object, Func<object, Func<object, object>>>>
            xor = (dynamic m) => (dynamic n) => a => b => m(n(b)(a))(n(a)(b));
    }
}
