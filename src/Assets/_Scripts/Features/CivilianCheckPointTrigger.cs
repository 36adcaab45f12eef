using UnityEngine;

// A check point of an escorted civilian (tag "Terrain"); the end point marks the civilian as arrived.
[AddComponentMenu("Troopers/Triggers/CivilianCheckPointTrigger")]
public class CivilianCheckPointTrigger : CheckPointTriggerBase
{
	public bool isEndPoint;
	
	protected override void CharacterReached(CharacterBase character)
	{
		CharacterCivilian civilian = character as CharacterCivilian;
		if(isEndPoint && civilian != null && !civilian.isDead)
		{
			civilian.isInEndPoint = true;
		}
		base.CharacterReached(character);
	}
}
