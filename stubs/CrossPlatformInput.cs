// Stand-in for Unity's Standard Assets cross-platform input (not its code): as on a standalone
// build, the axes come from the keyboard.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) => Input.GetAxis(name);
	}
}
