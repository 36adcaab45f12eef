/*
 * Drives one face-down card in a guessing grid: it floats idly, shows a reward as either a flat
 * texture or an instantiated model, then flips face up. ShowRewards fills the card and starts
 * CardAnimation. Only for the card whose id equals the manager's HaveSingleGuessID, iTween
 * callbacks chain through CardAnimationSizeFinish and PromptGetInfo to a popup, whose callback
 * hands the reward back to GuessManager. ClickGuess pays for a pick with free counts or dog tags
 * before asking the manager to resolve it. ResetState returns the card to its face-down state for
 * reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuessCard : MonoBehaviour
{
    public GuessManager guessManager;
    public Transform item;
    public Renderer itemIcon;
    public SpriteText text;
    public int id;
    public GameObject openEffects;
    public GameObject closeEffects;
    public GameObject finishEffects;
    public bool HaveSet;

    private GuessItem ShowItem;

    /// <summary>
    /// Face-down rotation; the card flips by rotating the item from 180 to 0 degrees about Y.
    /// </summary>
    private Quaternion BeginPos = Quaternion.Euler(0, 180, 0);
    private Quaternion ShowPos = Quaternion.Euler(0, 0, 0);
    /// <summary>
    /// Dog tags spent on one paid pick when no free pick is available.
    /// </summary>
    private int SingleMedalPrice = 20;
    /// <summary>
    /// Resting scale of the item, captured in Start, so that the enlarge and shrink animations and
    /// CardAnimationFinish can restore it.
    /// </summary>
    private Vector3 size;

    private PopupManager.PopImage popImage;
    private GameObject wushi_head,model,clone;

    void Start()
    {
        // Random delay staggers the ping-pong bob so cards in the grid do not move in step.
        iTween.MoveTo(gameObject, iTween.Hash("position", this.transform.localPosition + new Vector3(1, 1, 0), "islocal", true, "looptype", iTween.LoopType.pingPong, "time", 1.5f, "delay", Random.value, "easetype", iTween.EaseType.linear));
        item.localRotation = BeginPos;
        size = item.localScale;
        openEffects.SetActive(false);
        closeEffects.SetActive(true);
    }

    public void ShowRewards(GuessItem item)
    {
        ShowItem = item;
        // The reward text and popImage are stored here so PromptGetInfo can reuse both for the
        // popup.
        text.Text = guessManager.GetRewardsInfo(item, false, ref popImage);

        // Chooses the overload by the runtime type of showObj; any other type leaves the card
        // unset and unanimated.
        if (item.showObj.GetType() == typeof(Texture2D))
        {
            ShowRewards(item.showObj as Texture2D);
        }
        else if (item.showObj.GetType() == typeof(GameObject))
        {
            ShowRewards(item.showObj as GameObject);
        }
    }

    void ShowRewards(GameObject _model)
    {
        if (itemIcon != null)
        {
            itemIcon.enabled = false;
			// A model reward hides the flat icon and places a new instance beside it under the
			// icon's parent.
			model = Object.Instantiate(_model) as GameObject;
            model.transform.parent = itemIcon.transform.parent;
            model.transform.localScale = new Vector3(2.2f, 2.2f, 2.2f);
            model.transform.localPosition = new Vector3(0, -4f, -3f);
            model.transform.localEulerAngles = new Vector3(0, 180, 0);
            model.SetActive(true);
            HaveSet = true;

            if (model.name.Equals("Soldier_Rookie(Clone)"))
            {
                // ShowItem.Name must match a uniform enum member, or Enum.Parse throws.
                PlayerPurchasedStuff.ItemType itemType = (PlayerPurchasedStuff.ItemType)System.Enum.Parse(typeof(PlayerPurchasedStuff.ItemType), ShowItem.Name);
                Transform uniforFix = model.transform.FindChild("Cylinder002");

                //处理吴氏的专属头部.
                if (itemType == PlayerPurchasedStuff.ItemType.uniform17)
                {
                    Transform head = model.transform.FindChild("root_bone/spine_bone/head_bone");

                    // The head is created once and kept across calls; any other uniform destroys
                    // it.
                    if (!wushi_head)
                    {
                        wushi_head = Instantiate(Resources.Load("wushi_tou") as GameObject) as GameObject;
                        foreach (Transform item in wushi_head.transform.GetChild(0))
                        {
                            item.gameObject.layer = 26;
                        }
                        wushi_head.transform.parent = head;
                        wushi_head.transform.localScale = Vector3.one;
                        wushi_head.transform.localPosition = Vector3.zero;
                        wushi_head.transform.localRotation = Quaternion.identity;
                    }
                }
                else if (wushi_head)
                {
                    Destroy(wushi_head);
                }

                if (uniforFix != null)
                {
                    for (int j = 0; j < uniforFix.renderer.materials.Length; j++)
                    {
                        if (uniforFix.renderer.materials[j].name.Contains("soldier_final"))
                        {
                            // For example, a name of "uniform17" loads "Uniforms/uniform_17" onto
                            // each material whose name contains "soldier_final".
                            Texture2D uniform = (Texture2D)Resources.Load("Uniforms/uniform_" + ShowItem.Name.Replace("uniform", string.Empty), typeof(Texture2D));
							uniforFix.renderer.materials[j].mainTexture = uniform;
                        }
                    }
                }
            }
            CardAnimation();
        }
    }

    void ShowRewards(Texture2D texture)
    {
        if (itemIcon != null && texture != null)
        {
            HaveSet = true;
            itemIcon.enabled = true;
            itemIcon.material.mainTexture = texture;
            // Width stays 9 and height follows the aspect ratio, capped at 12. For example, a
            // 256x512 texture gives scal 2 and height 18, so it becomes 6 by 12.
            float scal = (float)texture.height / (float)texture.width;
            itemIcon.transform.localScale = new Vector3(9, 9 * scal, 1);

            if (itemIcon.transform.localScale.y > 12)
            {
                itemIcon.transform.localScale = new Vector3(12 / scal, 12, 1);
            }

            CardAnimation();
        }
    }

    void CardAnimation()
    {
        float delay = 0;

        // Only the card picked by a single guess waits 1 second, grows, shakes and spawns the
        // finish effect; every other card simply flips.
        if (guessManager.HaveSingleGuessID == id)
        {
            delay = 1.0f;
            iTween.ScaleTo(item.gameObject, iTween.Hash("scale", item.localScale * 1.1f, "easetype ", iTween.EaseType.easeInBack, "time", 0.8f, "delay", delay, "oncomplete", "CardAnimationSizeFinish", "oncompletetarget", this.gameObject));
            iTween.ShakePosition(item.gameObject, new Vector3(5, 5, 0), delay);
            iTween.ShakeRotation(item.gameObject, new Vector3(0, 0, 5), delay);
            clone =Object.Instantiate(finishEffects) as GameObject;
            clone.transform.parent = item;
            clone.transform.localPosition = new Vector3(0, 0, -1);
        }
        iTween.RotateTo(item.gameObject, iTween.Hash("rotation", ShowPos.eulerAngles, "islocal", true, "easetype ", iTween.EaseType.linear, "time", 1.0f, "delay", delay, "oncomplete", "CardAnimationFinish", "oncompletetarget", this.gameObject));
        // The open and close effects are turned off shortly after the flip starts;
        // CardAnimationFinish may switch the open effect back on.
        Invoke("StopEffects", 0.1f);
    }

    void StopEffects()
    {
        openEffects.SetActive(false);
        closeEffects.SetActive(false);
    }

    void CardAnimationSizeFinish()
    {
        iTween.ScaleTo(item.gameObject, iTween.Hash("scale", size, "easetype ", iTween.EaseType.easeInBack, "time", 0.2f));
        // Gives the 0.2 s shrink time to finish before the popup appears.
        Invoke("PromptGetInfo", 0.3f);
    }

    /// <summary>
    /// Prompts the get info.
    /// </summary>
    void PromptGetInfo()
    {
        if (guessManager.HaveSingleGuessID == id)
        {
            if (clone) { Destroy(clone); }//销毁闪光
            PopupManager.CreatePopup(popImage, text.Text, true, popupCallMethod);
            // Closing is re-enabled only here, once the popup is shown; ClickGuess disabled it.
            guessManager.disableClose = false;
        }
    }

    void CardAnimationFinish()
    {
        item.localScale = size;

        // Items of Worth 4 or more keep the open effect on after the flip.
        if (ShowItem.Worth >= 4)
        {
            openEffects.SetActive(true);
        }
        else
        {
            openEffects.SetActive(false);
        }

        closeEffects.SetActive(false);
    }

    void popupCallMethod(PopupResult res)
    {
        // Runs on any popup result: the reward is granted, then the manager regenerates the
        // rewards.
        guessManager.GetRewards(ShowItem);
        guessManager.GenerateRandomRewards();
    }

    void ClickGuess()
    {
		Debug.Log("Click >" + id);
        // Ignored once this card is set or while another single guess is pending.
        if (!HaveSet && guessManager.HaveSingleGuessID == -1)
        {
            int freeCount = PlayerPrefs.GetInt("FreeClickGuessCount", 0);

            // A free pick from either the saved count or the manager's count comes first;
            // otherwise 20 dog tags are charged.
            if (freeCount > 0 || guessManager.FreeClickGuessCount > 0)
            {
                guessManager.disableClose = true;
                guessManager.ClickGuess(id);
				if(MM.useTalkingdata()){
				Dictionary<string, object> parameters=new Dictionary<string, object>();
				parameters.Add("价格",0);
				parameters.Add(TextManager.GetText("STATISTICS_NUM"),1);
				TalkingDataGA.OnEvent( "抽奖_单抽", parameters);
				}
            }
            else if (DogTags.GetDogTags() >= SingleMedalPrice)
            {
                DogTags.ReduceDogTags(SingleMedalPrice);
                guessManager.disableClose = true;
                guessManager.ClickGuess(id);
				if(MM.useTalkingdata()){
					Dictionary<string, object> parameters=new Dictionary<string, object>();
					parameters.Add("价格",SingleMedalPrice);
					parameters.Add(TextManager.GetText("STATISTICS_NUM"),1);
					TalkingDataGA.OnEvent( "抽奖_单抽", parameters);
				}
            }
            else
            {
                // Not enough dog tags: the shop rebuy flow is given this component and
                // "ClickGuess" as its callback, so the pick can be retried from there.
                ShopInventory.setRebuyItem(ItemBase.ItemName.None, this, "ClickGuess", string.Empty, 10, true);
            }
        }
    }

    public void ResetState()
    {
        HaveSet = false;

        if (item.GetComponent<iTween>() != null)
        {
            // Removes any running tween so it cannot keep moving the item after the reset.
            Destroy(item.GetComponent<iTween>());
        }

        item.localRotation = BeginPos;
        openEffects.SetActive(false);
        closeEffects.SetActive(true);
        if (model)
        {
            Destroy(model);
        }
    }
}
