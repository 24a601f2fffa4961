// Stand-in for Boo.Lang.Runtime.RuntimeServices, the Boo runtime that UnityScript compiles against
// (not served by NuGet). Only the members that the game's scripts call; C#'s dynamic does the operators.
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static bool ToBool(object value)
		{
			return Convert.ToBoolean(value);
		}

		public static object InvokeBinaryOperator(string op, object a, object b)
		{
			dynamic x = a, y = b;
			switch (op)
			{
				case "op_Addition": return x + y;
				case "op_Multiply": return x * y;
				case "op_LessThan": return x < y;
				case "op_GreaterThan": return x > y;
			}
			// Other operators throw in this stub; Boo's runtime also handles subtraction, division
			// and others.
			throw new NotSupportedException(op);
		}

		public static string op_Addition(string a, object b)
		{
			return a + b;
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value);
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}

		public static bool EqualityOperator(object a, object b)
		{
			return (dynamic)a == (dynamic)b;
		}

		public static object Coerce(object value, Type type)
		{
			return value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
		}

		// Picks the method by name and argument count; numbers are converted to the parameter's type.
		public static object Invoke(object target, string name, object[] args)
		{
			MethodInfo method = target.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length == args.Length);
			ParameterInfo[] parameters = method.GetParameters();
			object[] values = args.Select((a, k) => a is IConvertible && parameters[k].ParameterType.IsPrimitive ? Convert.ChangeType(a, parameters[k].ParameterType) : a).ToArray();
			return method.Invoke(target, values);
		}
	}
}
