/*
 * Moves a tutorial text and resizes its background as the number of line breaks in its SpriteText
 * changes. Update waits until the text's EZScreenPlacement reports it has started. On each change
 * in line-break count it raises the text above its base Y by an amount tied to character size. It
 * then rescales this background's Z for zero, one, or two or more breaks.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Tutorial/TutorialTextBackground")]
public class TutorialTextBackground : MonoBehaviour
{
	public Transform textTransform = null;
	private SpriteText spriteText;
	
	float sizeHeightRatio0LineBreak = 7.5f;
	float sizeHeightRatio1LineBreak = 12.0f;
	float sizeHeightRatio2LineBreak = 17.0f;
	private int lastLineBreaksCount;
	private float normalPositionY;
	private float orgPositionY;
	
	private bool isStarted;
	private float chineseOffset;
	
	private void Start()
	{
		if (textTransform != null)
		{
			spriteText = textTransform.GetComponent<SpriteText>();
		}
		
		if (LanguageDetect.getLanguageFileFromAutoDetect() == LanguageDetect.chineseFile)
		{
			chineseOffset = 3.1f;
		}
	}
	
	private void Update()
	{
		if (textTransform != null)
		{
			if (!textTransform.GetComponent<EZScreenPlacement>().IsStarted())
			{
				return;
			}
			
			if (!isStarted)
			{
				isStarted = true;
				normalPositionY = textTransform.localPosition.y;
			}
			
			// Because lastLineBreaksCount starts at 0, text without breaks triggers nothing; once
			// the count returns to 0 after a change, case 0 restores the recorded base Y.
			if (spriteText.GetLineBreaksCount() != lastLineBreaksCount)
			{
				// first text change
				if (lastLineBreaksCount == 0)
				{
					orgPositionY = textTransform.localPosition.y;
					normalPositionY = orgPositionY;
				}
				
				lastLineBreaksCount = spriteText.GetLineBreaksCount();
				switch(lastLineBreaksCount)
				{
					case 0: 
						textTransform.localPosition = new Vector3(textTransform.localPosition.x, normalPositionY, textTransform.localPosition.z);
						CountNewLocalScale(sizeHeightRatio0LineBreak);
						break;
					case 1:
						textTransform.localPosition = new Vector3(textTransform.localPosition.x, normalPositionY + spriteText.characterSize*0.55f + chineseOffset*0.0f, textTransform.localPosition.z);
						CountNewLocalScale(sizeHeightRatio1LineBreak);
						break;
					case 2:
						// chineseOffset is 3.1 when the detected language file is the Chinese one
						// and 0 otherwise; only the two-break case applies half of it.
						textTransform.localPosition = new Vector3(textTransform.localPosition.x, normalPositionY + spriteText.characterSize*2*0.56f + chineseOffset*0.5f, textTransform.localPosition.z);
						CountNewLocalScale(sizeHeightRatio2LineBreak);
						break;
					default: 
						textTransform.localPosition = new Vector3(textTransform.localPosition.x, normalPositionY + spriteText.characterSize*2*0.56f + chineseOffset*0.0f, textTransform.localPosition.z);
						CountNewLocalScale(sizeHeightRatio2LineBreak);
						break;
				}
			}
		}
	}
	
	/// <summary>
	/// Resets scale to 1 so the collider bounds give the unscaled height. Z then becomes a
	/// percentage of the visible world height: with 10 units visible, a collider height of 2 and a
	/// ratio of 12, Z is 10/2*12*0.01 = 0.6, while X and Y are restored.
	/// </summary>
	private void CountNewLocalScale(float sizeHeightRatio)
	{
		if (sizeHeightRatio > 0 && transform.collider != null)
		{
			float newLocalScaleX = transform.localScale.x;
			float newLocalScaleY = transform.localScale.y;
			transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			float screenSizeAtZeroDepthPlacement = Mathf.Abs(spriteText.renderCamera.ScreenToWorldPoint(new Vector3(0, 0, 0)).y - spriteText.renderCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y);
			Vector2 colliderSize = new Vector2(transform.collider.bounds.size.x, transform.collider.bounds.size.y);
			float screenHeightRatio = (screenSizeAtZeroDepthPlacement/colliderSize.y)*sizeHeightRatio*0.01f;
			transform.localScale = new Vector3(newLocalScaleX, newLocalScaleY, screenHeightRatio);
		}
	}
}
