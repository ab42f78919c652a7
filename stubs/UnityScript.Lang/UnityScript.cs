// Stand-in for UnityScript.Lang: the runtime members that the converted UnityScript files call.
using System;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		public static int get_length(Array a) => a.Length;
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string s) => int.Parse(s);
	}
}
