using UnityEngine;


public class StepSpeedManager : MonoBehaviour
{
	public VehicleMove vehicleMove;
	public float[] startDelay;

	//保存原来的速度，等待碾压结束重置速度
	private float OriginalVehicleSpeed;
	private float MaxVehicleSpeed = 60; //最大的速度
	
	void Start ()
	{
		vehicleMove = gameObject.GetComponent<VehicleMove>();
		if(vehicleMove != null)
		{
			startDelay = vehicleMove.pathStartDelay;
			OriginalVehicleSpeed = vehicleMove.moveSpeed;
			SetMaxVehicleSpeed();
		}

		if(startDelay != null && startDelay.Length >0)
		{
			Invoke("RestVehicleSpeed",startDelay[0]+1.3f);
		}

	}

	void RestVehicleSpeed()
	{
		Debug.LogError("*************   Rest Speed");
		vehicleMove.moveSpeed = OriginalVehicleSpeed;
	}



	void SetMaxVehicleSpeed()
	{
		vehicleMove.moveSpeed = MaxVehicleSpeed;
	}

	
	void Update ()
	{
	
	}
	
	
	void OnDisable()
	{
		
		
	}
	
	void OnEnable()
	{	

	}
	
	
}
