// Stand-in for UnitySteer, a steering library: the components and members that the scripts use.
// Steering itself is not rebuilt; the behaviours are only switched on and off.
using UnityEngine;

namespace UnitySteer.Behaviors {
	public class DetectableObject : MonoBehaviour {
		public float Radius = 1;
	}

	public class AutonomousVehicle : DetectableObject {
	}

	public class SteerForWander : MonoBehaviour {
	}

	public class SteerForCharacterEvasion : MonoBehaviour {
	}

	public class SteerForPursuit : MonoBehaviour {
	}
}
