using UnityEngine;

// The root of the uniform selection; keeps the squad menu that opened it.
public class UniformsRootScript : MonoBehaviour
{
	public SquadLogic squadLogic;
}
