// Stand-in for CN Controls, a touch joystick: each axis reads the value that the host last set in
// axes, 0 when none.
using System.Collections.Generic;

namespace CnControls {
	public static class CnInputManager {
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxis (string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;
	}
}
