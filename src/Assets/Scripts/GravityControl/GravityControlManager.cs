using UnityEngine;


public class GravityControlManager : MonoBehaviour
{
	private Transform myTransform; // this transform
	RaycastHit moveHit;
	int moveLayerMask;
	public float heightDamping;
	private float rotateSpeed;
	private Quaternion targetRotation;
	
	private Vector3 positionCorrectionFromGround = new Vector3(0f, 3f, 0f);

	void Start() // Use this for initialization
	{
		myTransform = transform;
		
		moveLayerMask = 1 << LayerMask.NameToLayer("Ground");
		
		rotateSpeed = Random.Range(-5,5) * 50;
		targetRotation = Random.rotation;
	}
	

	void Update() // Update is called once per frame
	{
		if (Physics.Raycast(myTransform.position, Vector3.down, out moveHit, 1000, moveLayerMask))
		{
			float delta = heightDamping * Time.deltaTime * 0.2f;
			
			// Destination point
			Vector3 newPosition = moveHit.point + positionCorrectionFromGround;
			
			myTransform.position = Vector3.Lerp(myTransform.position, newPosition, delta);
			
			rotateSpeed = Mathf.Lerp(rotateSpeed, 0f, delta);
			
			
			transform.Rotate(Vector3.up * Time.deltaTime * rotateSpeed);
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, delta);
			
			
			if (myTransform.position.y - newPosition.y < 0.5f)
			{
				enabled = false;
			}
		}
	}
}
