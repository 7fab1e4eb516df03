// Stand-in for Standard Assets' cross-platform input: axes and buttons read from values that the start sets.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		internal static readonly Dictionary<string, float> entradas = new Dictionary<string, float>();
		public static void SetAxis(string name, float value) => entradas[name] = value;
		public static float GetAxis(string name) => entradas.GetValueOrDefault(name);
		// A button is held while its value is not 0.
		public static bool GetButton(string name) => GetAxis(name) != 0;
	}
}
