/*
 * Draws the active command point balance as up to eight digit sprites over a background, using
 * legacy GUITexture objects. Start clones the assigned prefab into eight digit slots and one
 * background, sizes them from the screen height, and shifts the slots left to leave a gap between
 * each group of three digits. Update polls CommandPoints every frame and redraws the digits,
 * right-aligned in the slots, only when the value has changed. Hide and Show fade the digits by
 * alpha and toggle the background.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Troopers/Game/CommandPointsBar")]
public class CommandPointsBar : MonoBehaviour
{
    
	public Transform backgroundGUITexture;
	public Transform cpGUITexture;
	
	private float heightFactorNumber;
	public float heightFactorBackground = 0.12f;
	
	//spacing between the numbers
	public float numberOverlapFactor = 0.7f;
	
	public float emptySpaceFactor = 0.3f;
	
	private Dictionary<string, Texture2D> numberTextures = new Dictionary<string, Texture2D>();
	
	private Transform[] numbers;
	
	private float[] numbersAlpha;
	
	private float numberWidth = 39;
	private float numberHeight = 56;
	
	private float backgroundWidth = 295;
	private float backgroundHeight = 84;
	
	private int maxNumberCount = 8;
	
	/// <summary>
	/// Starts at -1 so that any first balance of zero or more differs from it and triggers the
	/// first draw.
	/// </summary>
	private int commandPoints = -1;
	
	private float offSetFromLeft;
	
	
	// Use this for initialization
	void Start ()
	{
		heightFactorNumber = 0.5f * heightFactorBackground;
		
		//this is to help precalculate the positions for the numbers
		numbers = new Transform[maxNumberCount];
		for (int i = 0; i < numbers.Length; i++)
		{
		
			// The digit slots are cloned from the prefab before backgroundGUITexture is replaced
			// by its own clone below. Their z values run from 8 down to 1 above
			// zValueForCommandPointsBar, in front of the background at 0.5.
			numbers[i] = (Transform) Instantiate(backgroundGUITexture, new Vector3(offSetFromLeft, 1, numbers.Length - i + GameSettings.zValueForCommandPointsBar), backgroundGUITexture.rotation);
			numbers[i].guiTexture.enabled = false;
		}
		
		for (int i = 0; i < 10; i++)
		{
			// Textures are keyed by the digit character as a string, so Update can look them up
			// straight from the characters of the balance.
			numberTextures.Add(i.ToString(), (Texture2D) Resources.Load("Notifications/numbers/" + i.ToString(), typeof(Texture2D)));
		}

		//set the background texture
		backgroundGUITexture = (Transform) Instantiate(backgroundGUITexture, new Vector3(offSetFromLeft, 1, 0.5f + GameSettings.zValueForCommandPointsBar), backgroundGUITexture.rotation);

		//set the background position and scale
		float ratio = backgroundWidth / backgroundHeight;
		float height = Screen.height * heightFactorBackground;
		float width = height * ratio;
		
		float offSetHorizontal = (height/backgroundHeight) * 3;
		
		float offSetVertical = (width/backgroundWidth) * 6;
		
		Rect pixelInsets = new Rect(-offSetVertical, -height + offSetHorizontal, width, height);
		backgroundGUITexture.guiTexture.pixelInset = pixelInsets;
		
		//set the number position and scale
		for (int i = 0; i < maxNumberCount; i++)
		{
			ratio = numberWidth / numberHeight;
			height = Screen.height * heightFactorNumber;
			width = height * ratio;
			
			// Each slot sits 0.7 of a digit width (numberOverlapFactor) right of the previous one,
			// after a lead-in of 3.05 digit widths. Each slot is also dropped below the top by a
			// fifth of the background height.
			pixelInsets = new Rect(i * (width * numberOverlapFactor) + width * 0.25f + width*2 * 1.4f, -height - (backgroundGUITexture.guiTexture.pixelInset.height * 0.2f),
				width, height);
			numbers[i].guiTexture.pixelInset = pixelInsets;
		}
		
		//offset for spaces
		float percentageOffSetOfOne = 0;
		float lastOffSet = 0;
		int counter = 0;
		int group = 1;
		for (int i = numbers.Length - 1; i >= 0; i--)
		{
			//process all numbers
			pixelInsets = numbers[i].guiTexture.pixelInset;
			
			// Walking from the rightmost slot, every third digit grows the left shift by
			// emptySpaceFactor of a width. Slots 7 to 5 stay put, slots 4 to 2 move 0.3 widths
			// left, and slots 1 and 0 move 0.6 widths left.
			if (counter > 0 && counter % 3 == 0)
			{
				percentageOffSetOfOne = emptySpaceFactor * group;
				
				lastOffSet = pixelInsets.width * percentageOffSetOfOne;
				
				group++;
			}
			
			pixelInsets.x -= lastOffSet;
			numbers[i].guiTexture.pixelInset = pixelInsets;
			
			counter++;
		}
		
		numbersAlpha = new float[numbers.Length];
		for (int i = 0; i < numbers.Length; i++)
		{
			numbersAlpha[i] = numbers[i].guiTexture.color.a;
		}
	}
	
	void Update ()
	{
		if (commandPoints != CommandPoints.GetCommandPoints())
		{
			commandPoints = CommandPoints.GetCommandPoints();
			
			//constraints
			if (commandPoints < 0)
			{
				for (int i = 0; i < numbers.Length; i++)
				{
					numbers[i].guiTexture.enabled = false;
				}
				
				// A negative balance shows a single 0 in the rightmost slot.
				numbers[numbers.Length - 1].guiTexture.texture = numberTextures["0"];
				numbers[numbers.Length - 1].guiTexture.enabled = true;
				
				return;
			}
			else if (commandPoints > 99999999)
			{
				//command points are exceded
				for (int i = 0; i < numbers.Length; i++)
				{
					numbers[i].guiTexture.enabled = false;
				}
				
				Texture2D t = numberTextures["9"];
				
				for (int i = 0; i < numbers.Length; i++)
				{
					numbers[i].guiTexture.texture = t;
					numbers[i].guiTexture.enabled = true;
				}
				
				//prepare for another update
				return;
			}
			
			char[] commandPointString = commandPoints.ToString().ToCharArray();
			
			for (int i = 0; i < numbers.Length; i++)
			{
				numbers[i].guiTexture.enabled = false;
			}
			
			int numberIndex = 1;
			
			for (int i = commandPointString.Length - 1; i >= 0; i--)
			{
				// Digits fill from the right: 1234 lands in slots 4 to 7, and slots 0 to 3 stay
				// disabled.
				numbers[numbers.Length - numberIndex].guiTexture.texture = numberTextures[commandPointString[i].ToString()];
				numbers[numbers.Length - numberIndex].guiTexture.enabled = true;
				numberIndex++;
			}
		}
	}
	
	public void Hide()
	{
		// Captures the current alphas, so Show restores whatever alpha the digits had at the last
		// Hide. The background is disabled rather than faded.
		numbersAlpha = new float[numbers.Length];
		for (int i = 0; i < numbers.Length; i++)
		{
			numbersAlpha[i] = numbers[i].guiTexture.color.a;
		}
		
		for (int i = 0; i < numbers.Length; i++)
		{
			Color col = numbers[i].guiTexture.color;
			col.a = 0.0f;
			numbers[i].guiTexture.color = col;
		}
		
		backgroundGUITexture.guiTexture.enabled = false;
	}
	
	public void Show()
	{
		for (int i = 0; i < numbers.Length; i++)
		{
			Color col = numbers[i].guiTexture.color;
			col.a = numbersAlpha[i];
			numbers[i].guiTexture.color = col;
		}
		
		backgroundGUITexture.guiTexture.enabled = true;
	}
}
