using System;

namespace Lambda
{
    public static class Combinators
    {
        /// <summary>
        /// S(K)(K) behaves like I, since K(z)(y(z)) returns z.
        /// </summary>
        public static Func<object, Func<object, Func<object, object>>> S = (dynamic x) => (dynamic y) => z => x(z)(y(z));
        public static Func<object, Func<object, object>> K = x => y => x;
        public static Func<object, object> I = x => x;
    }
}
