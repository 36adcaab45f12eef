using UnityEngine;

/// <summary>
/// This component has an empty Start, so it does nothing when attached.
/// </summary>
public class RateChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
}
