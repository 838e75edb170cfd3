// Small replacement for the Standard Assets' CrossPlatformInputManager: reads the engine's input
// axes, which the host sets as a stick or keys would.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) { return Input.GetAxis(name); }
	}
}
