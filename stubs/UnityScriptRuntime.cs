// Stand-in for UnityScript.Lang.UnityRuntimeServices, UnityScript's runtime (not served by NuGet):
// the two members that the game's scripts call, handing on to Boo's RuntimeServices.
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static object GetProperty(object target, string name)
		{
			var field = target.GetType().GetField(name);
			return field != null ? field.GetValue(target) : target.GetType().GetProperty(name).GetValue(target);
		}

		public static object Invoke(object target, string name, object[] args, Type type)
		{
			return RuntimeServices.Invoke(target, name, args);
		}
	}
}
