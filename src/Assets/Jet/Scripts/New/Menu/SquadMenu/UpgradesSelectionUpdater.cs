using UnityEngine;
using System.Collections;

// The root of the upgrade selection; keeps the squad menu that opened it and animates its UpgradeLogic in and out.
public class UpgradesSelectionUpdater : MonoBehaviour
{
	public SquadLogic squadLogic;

	public void AnimateIn(float delay)
	{
		StartCoroutine(WaitToAnimateIn(delay));
	}

	IEnumerator WaitToAnimateIn(float delay)
	{
		yield return new WaitForSeconds(delay);
		GetComponentInChildren<UpgradeLogic>().AnimateIn();
	}

	public void AnimateOut()
	{
		GetComponentInChildren<UpgradeLogic>().AnimateOut();
	}
}
