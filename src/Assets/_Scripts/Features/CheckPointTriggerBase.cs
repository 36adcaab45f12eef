using UnityEngine;

// A check point (a trigger) of the characters that walk check points: when the character it belongs to
// reaches it while it's the character's active check point, the character waits there and goes on to the next one.
[AddComponentMenu("Troopers/Triggers/CheckPointTriggerBase")]
public class CheckPointTriggerBase : MonoBehaviour
{
	public float waitTime = 0.0f;
	
	protected Transform targetCharacter;
	protected bool isActivated;
	
	public void SetTargetCharacter(Transform character)
	{
		targetCharacter = character;
	}
	
	public void ActivateCheckPoint()
	{
		isActivated = true;
	}
	
	protected virtual void OnTriggerEnter(Collider other)
	{
		if(isActivated && targetCharacter != null && other.transform == targetCharacter)
		{
			isActivated = false;
			CharacterReached(targetCharacter.GetComponent<CharacterBase>());
		}
	}
	
	protected virtual void CharacterReached(CharacterBase character)
	{
		if(character != null && !character.isDead)
		{
			character.SetWaitTime(waitTime);
			character.TriggerCharacterInCheckPoint();
		}
	}
}
