// Stand-in for Boo.Lang.Runtime: the runtime members that the converted UnityScript files call.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string a, string b) => a + b;
		public static string op_Addition(string a, object b) => a + b;

		// Numbers (and booleans, as 0 and 1) compare by value, anything else by Equals.
		public static bool EqualityOperator(object a, object b)
		{
			if (a == null || b == null) return a == b;
			if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string))
				return Convert.ToDouble(a) == Convert.ToDouble(b);
			return a.Equals(b);
		}
	}
}
