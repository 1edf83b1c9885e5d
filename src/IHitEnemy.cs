using UnityEngine;

public class IHitEnemy : MonoBehaviour {

	// Cleared by PunchButtonScript on each accepted punch.
	public static bool isBatHit;
}
