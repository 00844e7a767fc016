// Stand-in for the UnityScript runtime (UnityScript.Lang): the JavaScript-style Array and builtins.
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang
{
	public class Array : ArrayList
	{
		public int length { get { return Count; } }
		public void Push(object value) { Add(value); }

		public object Shift()
		{
			object first = this[0];
			RemoveAt(0);
			return first;
		}

		public System.Array ToBuiltin(Type type) { return ToArray(type); }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
		public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
	}
}
