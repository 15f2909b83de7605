using System;

namespace Lambda
{
	public static class Numerals
	{
		/// <summary>
		/// Applies numeral x to Combinators.K(Booleans.F), starting from Booleans.T.
		/// </summary>
		public static Func<dynamic, dynamic> zero = x => x(Combinators.K(Booleans.F))(Booleans.T);

		public static Func<dynamic, Func<dynamic, Func<dynamic, Func<dynamic, dynamic>>>> plus =
			m => n => f => x =>
				m(f)(n(f)(x));

		public static Func<dynamic, Func<dynamic, Func<dynamic, dynamic>>> mul =
			m => n => f =>
				n(m(f));

		public static Func<dynamic, Func<dynamic, dynamic>> exp =
			m => n =>
				n(m);

		public static Func<dynamic, Func<dynamic, Func<dynamic, dynamic>>> pred = n =>
		   f => x =>
			   n(new Func<dynamic, Func<dynamic, dynamic>>(g => h => h(g(f))))(Combinators.K(x))(Combinators.I);
	}
}
