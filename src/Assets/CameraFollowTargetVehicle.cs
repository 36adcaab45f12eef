using UnityEngine;

// The main camera in driving missions: the CameraFollowTarget of the soldiers' vehicle, held rigidly behind it
// (no damping, a fast vehicle would outrun it). It answers as CameraFollowTarget to everything that shakes or
// bounds the main camera.
[AddComponentMenu("Troopers/Camera/CameraFollowTargetVehicle")]
public class CameraFollowTargetVehicle : CameraFollowTarget
{
	private void LateUpdate()
	{
		if(!target)
		{
			GameObject soldierVehicle = GameObject.FindGameObjectWithTag("SoldierVehicle");
			if(soldierVehicle == null)
			{
				return;
			}
			target = soldierVehicle.transform;
		}
		
		Vector3 wantedRotationPoint = target.position + target.TransformDirection(Vector3.forward) * centerDistance + Vector3.back * centerOffsetVertical;
		Vector3 position = wantedRotationPoint - Vector3.forward * distance;
		position.y = wantedRotationPoint.y + height;
		transform.position = position;
	}
}
