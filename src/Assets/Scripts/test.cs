/*
 * Drives a soldier resurrection test scene. Keys play cover animations, and CreateSoldier clones a
 * model for each entry of SoldierStorage.activeSoldiers beside the matching mubeis transform.
 * ResurrectSoldier shrinks that transform while the soldier plays its get-up animation.
 * CreateSoldier has to run before ResurrectSoldier or the D key, since it fills soldiers.
 * UpdateSoldierData separately rebuilds activeSoldiers for the next level from living soldiers
 * plus new recruits.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	/// <summary>
	/// While true, Update shrinks mubeis[soldierId] based on the time since tempTime.
	/// </summary>
	bool					StartResurrection;
	float					tempTime;
	public Transform		levelStartSoldier;
	public Transform[]		mubeis;
	public Transform[]		soldiers;
	/// <summary>
	/// Zero-based index that ResurrectSoldier sets from its one-based id.
	/// </summary>
	int soldierId;

	// Use this for initialization
	void Start ()
	{
		GameObject light	= new GameObject();
		Light			liht		= light.AddComponent<Light>();
		liht.type					= LightType.Directional;
		liht.intensity				= 0.7f;

		Transform parent					= mubeis[0].parent;
		// DestroyImmediate removes each child at once, so the next FindChild finds the next child
		// named guang; with deferred Destroy the same child would be found three times. A missing
		// child throws on .gameObject.
		DestroyImmediate(parent.FindChild("guang").gameObject);
		DestroyImmediate(parent.FindChild("guang").gameObject);
		DestroyImmediate(parent.FindChild("guang").gameObject);
	}

		// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.G))
		{
			StartResurrection					= true;
			tempTime							= Time.time;

			animation.wrapMode					= WrapMode.Once;
			animation.Play("take_cover_get_up");
		}

		// Stops the shrink, restores mubeis[0] to 0.7 scale and loops the idle cover animation.
		if(Input.GetKeyDown(KeyCode.A))
		{
			StartResurrection					= false;
			tempTime							= Time.time;

			mubeis[0].localScale				= Vector3.one * 0.7f;
			animation.wrapMode					= WrapMode.Loop;
			animation.Play("take_cover_idle");
		}

		if(Input.GetKeyDown(KeyCode.T))
		{
			CreateSoldier();
		}

		if(Input.GetKeyDown(KeyCode.D))
		{
			for(int i = 0; i < soldiers.Length; i ++)
			{
				Destroy(soldiers[i].gameObject);
			}
		}

		
		// Scale falls linearly from 0.7 to zero with t = elapsed seconds * 4, finishing after 0.25
		// s. For example, 0.1 s gives t 0.4 and scale 0.42.
		if(StartResurrection)
		{
			//按时间线性插值模型的缩放,基本与动画时间相同
			mubeis[soldierId].localScale		= Vector3.Lerp(Vector3.one * 0.7f, Vector3.zero, (Time.time - tempTime) * 4);
		}
	}

	public void Resurrect(int id)
	{

	}
	/// <summary>
	/// id is one-based, so 1 selects soldiers[0]. Reactivates the soldier at 1.7 scale, plays the
	/// get-up animation once with idle queued after it, and restarts the shrink.
	/// </summary>
	public void ResurrectSoldier(int id)
	{
		if(id > soldiers.Length)
		{
			Debug.LogError("复活ID    ：" + id);
			return;
		}

		soldierId							= id - 1;

		StartResurrection					= true;
		tempTime							= Time.time;
		
		mubeis[soldierId].localScale		= Vector3.one * 0.7f;

		soldiers[soldierId].gameObject.SetActive(true);
		soldiers[soldierId].localScale		= Vector3.one * 1.7f;
		soldiers[soldierId].animation.wrapMode					= WrapMode.Once;
		soldiers[soldierId].animation.Play("take_cover_get_up");
		soldiers[soldierId].animation.CrossFadeQueued("idle",0.3f);
	}
	
	//克隆拥有的士兵
	public void CreateSoldier()
	{
		// Each clone is parented beside mubeis[i], turned 180 degrees, placed 3 units along its
		// local -z, scaled 1.7 and untagged, so mubeis needs at least as many entries as
		// activeSoldiers.
		SoldierStorage.SoldierData[] soldiersData		= SoldierStorage.activeSoldiers;

		Debug.Log("士兵数据::" + soldiersData.Length);

		soldiers							= new Transform[soldiersData.Length];
		
		for(int i = 0;i < soldiersData.Length;i ++)
		{
			Debug.Log(i + " :: " + soldiersData[i].id + " " + soldiersData[i].name + " "  + soldiersData[i].faceId + " " + soldiersData[i].isDead);

			soldiers[i]						= (Transform)Instantiate(levelStartSoldier);


			// The face texture is loaded from Resources at SoldierFace/soldier_face plus faceId
			// and applied to the second material of Cylinder002.
			soldiers[i].FindChild("Cylinder002").renderer.materials[1].mainTexture		= (Texture2D)Resources.Load("SoldierFace/soldier_face" + soldiersData[i].faceId, typeof(Texture2D));


			soldiers[i].parent						= mubeis[i].parent;
			soldiers[i].localEulerAngles			= new Vector3(0, 180, 0);
			soldiers[i].localPosition				= mubeis[i].localPosition + Vector3.forward * (-3);
			soldiers[i].localScale					= Vector3.one * 1.7f;
			soldiers[i].tag							= "Untagged";

			Transform soldierMesh					= soldiers[i].FindChild("Cylinder002");
			
			if (soldierMesh != null)
			{
				for (int j = 0; j < soldierMesh.renderer.materials.Length; j++)
				{
					if (soldierMesh.renderer.materials[j].name.Contains("soldier_final"))
					{
						soldierMesh.renderer.materials[j].SetTexture("_MainTex", (Texture2D)Resources.Load(GameSettings.camoTextureName, typeof(Texture2D)));
					}
				}
			}

			CharacterSoldier soldierClass				= soldiers[i].GetComponent<CharacterSoldier>();

			// Disabling CharacterSoldier stops its per-frame logic on this display copy.
			soldierClass.enabled					= false;

			//处理无视模型的问题
			if(GameSettings.camoTextureName.Equals("Uniforms/uniform_17"))
			{
				Debug.LogError("22222222222");
				Transform headBone				= soldiers[i].FindChild("root_bone/spine_bone/head_bone");
				GameObject tou					= (GameObject)Instantiate(Resources.Load("wushi_tou") as GameObject);
				tou.transform.parent			= headBone;
				tou.transform.localScale 		= Vector3.one;
				tou.transform.localPosition 	= Vector3.zero;
				tou.transform.localRotation 	= Quaternion.identity;

				foreach(Transform transform in tou.transform.FindChild("wushi_tou"))
				{
					transform.gameObject.layer	= soldierMesh.gameObject.layer;
				}
			}

			Animation ani							= soldiers[i].animation;

			// Dead soldiers start at zero scale with their mubeis entry shown, ready for
			// ResurrectSoldier; living ones hide it.
			if(soldiersData[i].isDead)
			{
				soldierClass.isCover				= true;
				mubeis[i].gameObject.SetActive(true);
				ani.wrapMode							= WrapMode.Once;
				ani.Play("take_cover_idle");
				soldiers[i].localScale				= Vector3.zero;
			}
			else
			{
				mubeis[i].gameObject.SetActive(false);
			}
		}

		// mubeis entries past the soldier count are hidden.
		for(int i = 0;i < mubeis.Length;i ++)
		{
			if(i > soldiersData.Length - 1)
			{
				mubeis[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Sizes activeSoldiers to soldierCountInLevel for the next level and fills it with
	/// GetLivingSoldier results. If too few soldiers live, it appends new recruits numbered after
	/// the recruited count. It then resets the level statics.
	/// </summary>
	public void UpdateSoldierData(bool start)
	{
		Debug.Log(" 手动更新 UpdateSoldiersData");
		// Store current number of soldiers alive.
		int livingSoldiers      					= SoldierStorage.GetLivingSoldierCount();	// Check cover count.
		int numberOfSoldiersInLevel					= SoldiersGlobalData.soldierCountInLevel[MenuProperties.nextLevel - 1];
		int newSoldierID							= SoldierStorage.GetRectruitedSoldierCount() + 1;

		SoldierStorage.activeSoldiers				= new SoldierStorage.SoldierData[numberOfSoldiersInLevel];
		
		if(numberOfSoldiersInLevel <= livingSoldiers)
		{
			for(int i = 0; i < numberOfSoldiersInLevel; i ++)
			{
				SoldierStorage.activeSoldiers[i]	= SoldierStorage.GetLivingSoldier();
			}
		}
		else 
		{
			int		index			= 0;
			for(; index < livingSoldiers; index++)
			{
				SoldierStorage.activeSoldiers[index]	= SoldierStorage.GetLivingSoldier();
			}
			
			for(int i = 0; i < ((numberOfSoldiersInLevel - livingSoldiers)); i ++)
			{
				SoldierStorage.SoldierData		soldierData;
				soldierData						= new SoldierStorage.SoldierData();
				
				soldierData.xp					= SoldierStorage.GetRankXPValue(PlayerPurchasedStuff.GetRecruitLevel());
				soldierData.name				= NamePool.getName(newSoldierID - 1);
				soldierData.id					= newSoldierID;
				// Faces cycle from 1 to faceIdMax; for example, with faceIdMax 10, id 11 gets (10
				// % 10) + 1 = 1.
				soldierData.faceId				= (newSoldierID - 1) % GameSettings.faceIdMax + 1;
				newSoldierID++; 
				
				SoldierStorage.SetDataValuesRelatedToRank(ref soldierData);
				
				SoldierStorage.activeSoldiers[index]	= soldierData;
				
				index++;
			}
		}
		
		LevelStatics.ResetLevelStatics();
	}	
	public void TestUGUI(string str)
	{
		Debug.Log("1111111111111111111111" + str);
	}
	
	void OnApplicationFocus(bool focusStatus)
	{
		Debug.Log("focusStatus : " + focusStatus);
	}
	
	void OnApplicationPause(bool isPause)
	{
		Debug.Log("isPause : " + isPause);
	}

}
