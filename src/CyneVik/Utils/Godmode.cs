using UnityEngine;

namespace CyneVik.Utils
{
	public static class Godmode
	{
		/// <summary>
		/// True in a development build alone.
		/// </summary>
		public static bool AmIGod()
		{
			return Debug.isDebugBuild;
		}
	}
}
