/*
 * Scales and moves a bar vertically so its height follows barSize while its base stays at the
 * starting position. Start sets the first size at once; Update redoes the calculation whenever
 * barSize changes and hands it to iTween tweens, and a button bar doubles its height and stays
 * centred instead. The animated and instant flags apply to the next change only, and Start must
 * run before Update does anything.
 */
using UnityEngine;

/// <summary>
/// This script adjusts the size and position of a progress bar.
/// </summary>

public class ProgressBarSize : MonoBehaviour
{

	public int barSize = 0;

	public float sizeY = 1.0f;
	public float yPos;
	
	private bool firstUpdate = true;
	
	private Transform	mTransform;
	private Vector3		newScale;
	private Vector3		newPos;
	private Vector3		oldPos;
	
	private bool		isButton = false;	
	private float		columnSize = 0;
	
	private bool		isStarted = false;
	private int			lastBarSize = -1;
	
	public bool			animated = false;
	public bool			instant = false;
	
	
	private Color		orgCol;
	
	
	// Use this for initialization
	void Start()
	{
		mTransform		= transform;
		
		columnSize		= collider.bounds.size.y;
		
		if(transform.GetComponent<UIButton>() != null){
			isButton = true;
		}
		
		orgCol = mTransform.renderer.material.color;		
		
		newScale		= mTransform.localScale;
		newPos			= oldPos = mTransform.localPosition;
		
		// Height per unit of barSize is a fifth of sizeY relative to the collider height, e.g.
		// sizeY 1, columnSize 2, barSize 5 gives scale 0.5 and a position raised by 0.5*2/2 = 0.5,
		// which keeps the bottom edge fixed.
		newScale.y		= sizeY / columnSize / 5 * barSize;
		
		newPos.y		= oldPos.y + newScale.y * columnSize / 2;
		
        if(isButton){
            newScale.y *= 2;
            newPos.y = oldPos.y;
        }
			
		// Update scale and position
		mTransform.localPosition = newPos;
		mTransform.localScale = newScale;
		
		isStarted = true;
		

	}

	// Adjust size to barSize
	void Update()
	{	
		// lastBarSize starts at -1, so the first Update after Start always runs this block.
		if(barSize != lastBarSize && isStarted){
			newScale.y		= sizeY / columnSize / 5 * barSize;
			
			newPos.y		= oldPos.y + newScale.y * columnSize / 2;
        
		    if(isButton){
			    newScale.y *= 2;
			    newPos.y = oldPos.y;
		    } 

			// Animation times
            float moveScaleTime		= 0.2f;
            float colorTimeStart 	= 0f;
            
            // Without animation the bar jumps in zero time after a 0.4 second delay, and both
            // colour tweens also get zero time and delay.
            if(firstUpdate || !animated)
            {
                colorTimeStart						= moveScaleTime * 2;
            	moveScaleTime						= 0f;
            }
            
            // instant overrides the branch above, removing the delay as well.
            if(instant)
            {
                colorTimeStart						= 0f;
            	moveScaleTime						= 0f;                
            }
			
			iTween.MoveTo(gameObject, iTween.Hash("y", newPos.y, "easeType", "easeOutQuad", "time", moveScaleTime, "isLocal", true, "delay", colorTimeStart));
			iTween.ScaleTo(gameObject, iTween.Hash("y", newScale.y, "easeType", "easeOutQuad", "time", moveScaleTime, "isLocal", true, "delay", colorTimeStart));
			
			// Flashes white, then returns to the colour read in Start.
			iTween.ColorTo(gameObject, iTween.Hash("Color", new Color(1f, 1f, 1f, 1f), "time", moveScaleTime / 2, "delay", moveScaleTime * 0.5f));
			iTween.ColorTo(gameObject, iTween.Hash("Color", orgCol, "time", moveScaleTime / 2, "delay", moveScaleTime * 1f));
			
			firstUpdate			= false;
			lastBarSize			= barSize;	
			
			// Cleared here so each request for animation or instant change covers one size change
			// only.
			animated			= false;		
			instant				= false;
		}
	}
	
	/// <summary>
	/// For some reason bars doesn't update propoarly sometimes called when this is needed
	/// </summary>
	public void ForceUpdate()
	{
		// Does nothing unless barSize differs from the last applied value.
		Update();

	}
}
