/*
 * Drives the in-game HUD for the score, the dog tag count and the multiplier bar, polling shared
 * static state every frame. The shown score in tempCommandPoints rolls toward the polled balance
 * in random steps. The multiplier bar fill eases toward a target built from LevelStatics
 * multiplier points and the Multiplier component's remaining time, and each change of the
 * multiplier factor fires punch tweens, particles and sounds. In zombie levels the score comes
 * from ZombieScore, and the multiplier and medal sections are destroyed at Start. The Multiplier
 * component is looked up lazily by tag and cached in a static field shared by all instances.
 */
using UnityEngine;

[AddComponentMenu("Troopers/Game/CommandPointsBarInGameButtons")]
public class CommandPointsBarInGameButtons : MonoBehaviour
{
	/// <summary>
	/// Last polled balance. tempCommandPoints is the value actually on screen, and it trails this
	/// one.
	/// </summary>
	int commandPoints;
	
	public SpriteText[] commandPointsSpriteTexts;
	Vector3 commandPointsSpriteTextScale;
	
	int tempCommandPoints;
	
	int medals;
	
	public SpriteText[] medalSpriteTexts;
	
	int tempMedals;
	
	float multiplier;
	float targetMultiplier;
	
	public SpriteText multiplierText;
	public Transform multiplierBg;
	
	/// <summary>
	/// Seconds for the bar to move across its whole 0 to 1 fill range.
	/// </summary>
	float fullFillTime = 4;
	
	Vector3 multiplierBgStartPos;
	
	readonly float maxMultiplierWidthInUnits = 14.4f;
	
	/// <summary>
	/// Minimum seconds between two rolling steps of the shown score.
	/// </summary>
	float cooldown = 0.01f;
	float cooldownCounter;
	
	/// <summary>
	/// Step bounds for gaps of 1000 or less. Random.Range with ints excludes the upper bound, so a
	/// rising step is 3 to 16.
	/// </summary>
	int lowIntOriginal = 3;
	int highIntOriginal = 17;
	
	int lowInt;
	int highInt;
	
	readonly int CPmax = 99999999;
	readonly int MedalsMax = 999;
	
	/// <summary>
	/// Set when the polled score rises, and consumed by the next PrintCommandPoints.
	/// </summary>
	bool doScoreBumpEffect;
	
	bool isHide;
	
	float oldMultiplierFactor = 1;
	
	public AudioClip growAudio;
	public AudioClip shrinkAudio;
	
	private static Multiplier multiplierScript;
	
	private float currentMultiplierTimeAsPercentage;

	public Transform mulplierSection;
	public Transform medalSection;
	
	public Transform multiplierToLocalizeText;
	private bool zombieLevel;
	
	public Transform fourExGlow;
	private Transform particleMultiplierGrow;
	private Transform particleMultiplierShrink;
	private Transform frameGlow;
	void Start()
	{
		
		particleMultiplierGrow = multiplierText.transform.Find("Particle_multiplier_grow");
		particleMultiplierShrink = multiplierText.transform.Find("Particle_multiplier_shrink");
		frameGlow = multiplierText.transform.parent.Find("Frame/glow");
		
		commandPoints = CommandPoints.GetCommandPoints();
		medals = DogTags.GetDogTags();

        
		multiplierToLocalizeText.GetComponent<SpriteText>().Text = TextManager.GetText("MULTIPLIER");
				
		if (MenuProperties.nextMissionIsZombie)
		{
			zombieLevel = true;
			commandPoints = (int)ZombieScore.GetScore();
			ZombieModeHide();
		}
			
		// Sets the shown value straight to the start balance, so the HUD does not roll up from
		// zero when a level opens.
		SetCommandPoints(commandPoints);
		SetMedals(medals);

		multiplierBgStartPos = multiplierBg.localPosition;

		SetMultiplierText();
		
		//init correct position for multiplier bg
		AdjustMultiplierBg(multiplier);
		
		// Taken as the rest scale that the bump tween grows from and ScaleBack returns to.
		commandPointsSpriteTextScale = commandPointsSpriteTexts[0].transform.parent.localScale;
	}
	
	void Update()
	{
		CheckForTimeBasedChange();
		
		//default
		if (multiplierScript != null && !zombieLevel && LevelStatics.isLevelGameOn)
		{
			int multiplierPoints = LevelStatics.GetMultiplierPoints();
			// Floored at timeMultiplierPointsDecrease so that the points term of the fill is never
			// negative.
			if (multiplierPoints < GameSettings.timeMultiplierPointsDecrease)
            {
	            multiplierPoints = GameSettings.timeMultiplierPointsDecrease;
            }
			
			float valueMultiPoint = 1f / GameSettings.multiplierStep3;
			// The fill fraction is (points - decrease + timeLeft * decrease) / multiplierStep3.
			// For example, with decrease 10, step 100, 50 points and half the time left, it is (40
			// + 5) / 100 = 0.45.
			float x = (multiplierPoints - GameSettings.timeMultiplierPointsDecrease) * valueMultiPoint + (currentMultiplierTimeAsPercentage * valueMultiPoint * GameSettings.timeMultiplierPointsDecrease);

			if (!Mathf.Approximately(targetMultiplier, x))
			{
				targetMultiplier = x;
				SetMultiplierText();
			}
			
			if (multiplier < targetMultiplier)
			{
				// Moves at 1/fullFillTime per second (0.25 with the default 4 seconds) and stops
				// exactly on the target instead of overshooting.
				multiplier += Time.deltaTime * 1/fullFillTime;
				if (multiplier > targetMultiplier)
				{
					multiplier = targetMultiplier;
				}
			}
			else if (multiplier > targetMultiplier)
			{
				multiplier -= Time.deltaTime * 1/fullFillTime;
				if (multiplier < targetMultiplier)
				{
					multiplier = targetMultiplier;
				}
			}
			
			AdjustMultiplierBg(multiplier);
		}
		
		
		if (!zombieLevel)
		{
			if (commandPoints != CommandPoints.GetCommandPoints())
			{
				if (commandPoints < CommandPoints.GetCommandPoints())
				{
					doScoreBumpEffect = true;
				}
				commandPoints = CommandPoints.GetCommandPoints();
			}
		}
		else
		{
			if (commandPoints != ZombieScore.GetScore())
			{
				if (commandPoints < ZombieScore.GetScore())
				{
					doScoreBumpEffect = true;
				}
				commandPoints = (int)ZombieScore.GetScore();
			}
		}
		
		// Medals update at once with no rolling. They are clamped to 0..999 and drawn
		// right-aligned, the same way PrintMedals draws them.
		if (medals != DogTags.GetDogTags() && !zombieLevel)
		{
			medals = DogTags.GetDogTags();
			tempMedals = medals;
			//constraints
			if (tempMedals < 0)
			{
				tempMedals = 0;
			}
			else if (tempMedals > MedalsMax)
			{
				//medals are exceded
				tempMedals = MedalsMax;
			}
			
			char[] medalString = tempMedals.ToString().ToCharArray();
			
			//reset
			for (int i = 0; i < medalSpriteTexts.Length; i++)
			{
				medalSpriteTexts[i].renderer.enabled = false;
			}
			
			int numberIndex = 1;
			
			for (int i = medalString.Length - 1; i >= 0; i--)
			{
				medalSpriteTexts[medalSpriteTexts.Length - numberIndex].Text = medalString[i].ToString();
				medalSpriteTexts[medalSpriteTexts.Length - numberIndex].renderer.enabled = true;
				numberIndex++;
			}
		}
		
		if (tempCommandPoints != commandPoints)
		{	
			// A step runs when the countdown has run out, and the step restarts the countdown.
			// Otherwise the countdown drains by the frame time.
			if (cooldownCounter <= 0)
			{
				cooldownCounter = cooldown;
				
				if (tempCommandPoints < commandPoints)
				{
					// Gaps over 1000 step by 3% to 9% of the gap. For example, a 5000 point gap
					// gives bounds of 150 and 450 for the first step, and steps shrink as the gap
					// closes.
					if (commandPoints - tempCommandPoints > 1000)
					{
						lowInt = (int)((commandPoints - tempCommandPoints)*0.03f);
						highInt = (int)((commandPoints - tempCommandPoints)*0.09f);
					}
					else
					{
						lowInt = lowIntOriginal;
						highInt = highIntOriginal;
					}
					
					tempCommandPoints += Random.Range(lowInt, highInt);
					if (tempCommandPoints > commandPoints)
					{
						tempCommandPoints = commandPoints;
					}
				}
				else if (tempCommandPoints > commandPoints)
				{
					if (tempCommandPoints - commandPoints > 1000)
					{
						// Falling uses the same bounds negated, and an undershoot is clamped back
						// up to the target.
						lowInt = (int)(-((tempCommandPoints - commandPoints)*0.03f));
						highInt = (int)(-((tempCommandPoints - commandPoints)*0.09f));
					}
					else
					{
						lowInt = -lowIntOriginal;
						highInt = -highIntOriginal;
					}
					
					tempCommandPoints += Random.Range(lowInt, highInt);
					
					if (tempCommandPoints < commandPoints)
					{
						tempCommandPoints = commandPoints;
					}
				}
				
				// Because each step is clamped to the target, these branches are reached only when
				// the target itself is below zero or above CPmax. Both return before
				// PrintCommandPoints runs.
				if (tempCommandPoints < 0)
				{
					DisableCommandPointsNumberRenderers();
					
					commandPointsSpriteTexts[commandPointsSpriteTexts.Length - 1].Text = "0";
					commandPointsSpriteTexts[commandPointsSpriteTexts.Length - 1].renderer.enabled = true;

					//prepare for another update
					return;
				}
				else if (tempCommandPoints > CPmax)
				{
					//command points are exceded
					DisableCommandPointsNumberRenderers();
					
					for (int i = 0; i < commandPointsSpriteTexts.Length; i++)
					{
						commandPointsSpriteTexts[i].Text = "9";
						commandPointsSpriteTexts[i].renderer.enabled = true;
					}
					
					//prepare for another update
					
					return;
				}
				else
				{
					PrintCommandPoints();					
				}
			}
			else
			{
				cooldownCounter -= Time.deltaTime;
			}
		}
	}
	
	private void ZombieModeHide()
	{
		Destroy(mulplierSection.gameObject);
		Destroy(medalSection.gameObject);
	}
	
	/// <summary>
	/// Writes straight to the shown value, clamped to 0..CPmax. If the two differ, Update then
	/// rolls from this value toward the polled balance.
	/// </summary>
	public void SetCommandPoints(int cp)
	{
		tempCommandPoints = cp;
		//constraints
		if (tempCommandPoints < 0)
		{
			tempCommandPoints = 0;
		}
		else if (tempCommandPoints > CPmax)
		{
			//command points are exceded
			tempCommandPoints = CPmax;
		}
		PrintCommandPoints();
	}
	
	public void SetMedals(int medals)
	{
		tempMedals = medals;
		//constraints
		if (tempMedals < 0)
		{
			tempMedals = 0;
		}
		else if (tempMedals > MedalsMax)
		{
			//medals are exceded
			tempMedals = MedalsMax;
		}
		
		PrintMedals();
	}
	
	public void SetMultiplierText()
	{
		float mutiplierFactor = LevelStatics.GetMultiplier();
		
		// Effects fire only when the factor changes, and are skipped while a tween is still on the
		// text, so rapid changes do not stack punches. Because the start value is 1, an initial
		// factor of 1 fires nothing.
		if (!Mathf.Approximately(oldMultiplierFactor, mutiplierFactor))
		{
			if (mutiplierFactor > oldMultiplierFactor && multiplierText.GetComponent<iTween>() == null)
			{
				iTween.PunchScale(multiplierText.gameObject, new Vector3(3, 3, 3), 1);
				particleMultiplierGrow.particleSystem.Play();
				AudioSource.PlayClipAtPoint(growAudio, Vector3.zero, GameSettings.audioEffectVolume);
			}
			else if (mutiplierFactor < oldMultiplierFactor && multiplierText.GetComponent<iTween>() == null)
			{
				iTween.PunchScale(multiplierText.gameObject, new Vector3(0.3f, 0.3f, 0.3f), 1);
				particleMultiplierShrink.particleSystem.Play();
				AudioSource.PlayClipAtPoint(shrinkAudio, Vector3.zero, GameSettings.audioEffectVolume);
			}
			
			oldMultiplierFactor = mutiplierFactor;
			
			// At the top factor multiplier3, the frame glow plays and fourExGlow pulses in a
			// looping ping-pong fade that ignores time scale. Any other factor stops the glow and
			// removes that tween.
			if (Mathf.Approximately(oldMultiplierFactor, GameSettings.multiplier3))
			{
				frameGlow.particleSystem.Play();

				if (fourExGlow.GetComponent<iTween>() == null)
				{
					fourExGlow.renderer.enabled = true;
					fourExGlow.renderer.renderer.material.color = Color.white;
					iTween.FadeTo(fourExGlow.gameObject, iTween.Hash(
																"alpha", 0f,
																"time", 0.5f,
																"easetype", iTween.EaseType.easeInSine,
																"ignoretimescale", true,
																"looptype", iTween.LoopType.pingPong
																)
									);
				}
			}
			else
			{
				frameGlow.particleSystem.Stop();
				
				if (fourExGlow.GetComponent<iTween>() != null)
				{
					Destroy(fourExGlow.GetComponent<iTween>());
					fourExGlow.renderer.enabled = false;
				}
			}
		}
		
		// Formatted with no decimals, so a factor of 2 shows as x2.
		multiplierText.Text = "x" + mutiplierFactor.ToString ("0");
	}
	
	//generate the multiplier bar
	private void AdjustMultiplierBg(float fullnessPercentage)
	{
		//scale the textures according to the core maths
		
		//full scaled to:
		float scaleFactor = fullnessPercentage;

		//this for scaling
		float factor = scaleFactor * maxMultiplierWidthInUnits;
		
		// Stretches the bar by moving mesh vertices and uvs. Vertex 0 sits 3.63 + 3.5 * fill *
		// 14.4 units right of vertex 2, so a fill of 0.5 puts it 28.83 units right. Vertices 1 and
		// 3 sit 3.63 units left of vertices 2 and 0, giving both ends a fixed slant.
		Mesh mesh = multiplierBg.GetComponent<MeshFilter>().mesh;
		Vector2[] uv = mesh.uv;
		
		
		// The right-hand u values follow the fill but are floored at 0.09 and 0.02, so an empty
		// bar still samples a sliver of the texture.
		uv[0].x = Mathf.Max(0.99f * fullnessPercentage, 0.09f);
		uv[0].y = 1;
		
		uv[1].x = 0.08f; 
		uv[1].y = 1;
		
		uv[2].x = 0.01f;
		uv[2].y = 0;
		
		uv[3].x = Mathf.Max(0.92f * fullnessPercentage, 0.02f);
		uv[3].y = 0;

		Vector3[] vertex = mesh.vertices;
		
		vertex[0].x = vertex[2].x + 3.63f + 3.5f * factor;
		
		vertex[1].x = vertex[2].x - 3.63f;
		
		vertex[3].x = vertex[0].x - 3.63f;
		
		mesh.uv = uv;
		mesh.vertices = vertex;
	}
	
	
	private void CheckForTimeBasedChange()
	{
		if (zombieLevel)
		{
			return;
		}
		if (multiplierScript == null)
		{
			TryToFindMultiplierScript();
		}
		if ( multiplierScript != null )
		{
			// Read every frame so that the timer term in Update's fill formula stays current.
			currentMultiplierTimeAsPercentage = multiplierScript.GetMultiplierTimeLeftAsPercentage();
		}
	}
	
	private void TryToFindMultiplierScript()
	{
		GameObject go = GameObject.FindGameObjectWithTag("Multiplier");
		if (go != null)
		{
			multiplierScript = go.GetComponent<Multiplier>();
		}
	}
	
	private void DisableCommandPointsNumberRenderers()
	{
		for (int i = 0; i < commandPointsSpriteTexts.Length; i++)
		{
			commandPointsSpriteTexts[i].renderer.enabled = false;
		}
	}
	
	private void DisableMedalsNumberRenderers()
	{
		for (int i = 0; i < medalSpriteTexts.Length; i++)
		{
			medalSpriteTexts[i].renderer.enabled = false;
		}
	}
	
	private void PrintCommandPoints()
	{
		char[] commandPointString = tempCommandPoints.ToString().ToCharArray();

		DisableCommandPointsNumberRenderers();
		
		int numberIndex = 1;
		
		for (int i = commandPointString.Length - 1; i >= 0; i--)
		{
			commandPointsSpriteTexts[commandPointsSpriteTexts.Length - numberIndex].Text = commandPointString[i].ToString();
			commandPointsSpriteTexts[commandPointsSpriteTexts.Length - numberIndex].renderer.enabled = true;
			numberIndex++;
		}

		//do score bump effect
		if (doScoreBumpEffect && LevelStatics.isLevelGameOn)
		{
			// Grows the score's parent to 1.3 times its rest scale over 0.15 seconds, after which
			// iTween calls ScaleBack on this object to return it.
			iTween.ScaleTo(commandPointsSpriteTexts[commandPointsSpriteTexts.Length - 1].transform.parent.gameObject, iTween.Hash("scale", 1.3f * commandPointsSpriteTextScale, "time", 0.15f, "oncomplete", "ScaleBack", "oncompletetarget", gameObject));
		}
		
		// Cleared after every print, so one rise gives one bump.
		doScoreBumpEffect = false;
	}

	
	private void PrintMedals()
	{
		if (zombieLevel)
		{
			return;
		}
		
		char[] medalString = tempMedals.ToString().ToCharArray();
		
		DisableMedalsNumberRenderers();
		
		int numberIndex = 1;
		
		for (int i = medalString.Length - 1; i >= 0; i--)
		{
			medalSpriteTexts[medalSpriteTexts.Length - numberIndex].Text = medalString[i].ToString();
			medalSpriteTexts[medalSpriteTexts.Length - numberIndex].renderer.enabled = true;
			numberIndex++;
		}
	}
	
	public void ScaleBack()
	{
		iTween.ScaleTo(commandPointsSpriteTexts[commandPointsSpriteTexts.Length - 1].transform.parent.gameObject, iTween.Hash("scale", commandPointsSpriteTextScale, "time", 0.15f));
	}
	
	public void Hide()
	{
		if (!isHide)
		{
			// The isHide flag keeps repeated calls from toggling the whole parent hierarchy again.
			transform.parent.gameObject.SetActiveRecursively(false);
			isHide = true;
		}
	}
	
	public void Show()
	{
		if (isHide)
		{
			transform.parent.gameObject.SetActiveRecursively(true);
			isHide = false;
		}
	}
}
