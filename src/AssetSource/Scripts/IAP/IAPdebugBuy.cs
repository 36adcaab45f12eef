/*
 * Runs one purchase. IAPagent creates the component and calls Init, then Start launches
 * DoDebugBuyAction. That coroutine calls MM.Buy and waits until CallPurchaseResult or
 * CallPurchaseResultCancel records a result, then reports to IAPagent and destroys its object.
 */
using UnityEngine;
using System.Collections;

public class IAPdebugBuy : MonoBehaviour 
{
	public static IAPdebugBuy Instance;
	public GameObject WaitIndicatorObj;
	
	private bool isTestBuySuccess=true;
	private string purchaseProduct;
	private string pay_tips;
	private bool IsMoneyShort;
	
	/// <summary>
	/// Set by the two Call methods and polled by the coroutine.
	/// </summary>
	private bool HasReturnedResult = false;
	private bool ReturnPurchaseResult = false;
	private bool isPayCancel=false;

	public IAPdebugBuy(){}
	
	public void Init (string purchaseProductId,string tips,bool isMoneyShort)
	{
		Instance = this;
		purchaseProduct = purchaseProductId;
		pay_tips = tips;
		IsMoneyShort = isMoneyShort;
	}

	void Start ()
	{
		// Kept across scene loads so the result still reaches IAPagent.
		DontDestroyOnLoad (gameObject); 
		//测试计费
		StartCoroutine("DoDebugBuyAction",pay_tips);

		if(IAPagent.canStationary){
		WaitIndicator.Show(false);
		}
	}
	
	void Update ()
	{
		//测试计费命令
		if(Input.GetKeyDown(KeyCode.S))
		{
			// The S and F keys send "0|" and "1|" paycode messages to the MMSDK object.
			GameObject.Find("MMSDK").SendMessage("paycode", "0|");
		}
		
		if(Input.GetKeyDown(KeyCode.F))
		{
			GameObject.Find("MMSDK").SendMessage("paycode", "1|");
		}
	}
	
	public void CallPurchaseResult (bool result)
	{
		HasReturnedResult = true;
		ReturnPurchaseResult = result;
		isPayCancel = false;
	}
	/**
	 * 计费取消的传参 
	 * */
	public void CallPurchaseResultCancel()
	{
		HasReturnedResult = true;
		isPayCancel = true;
	}
	
	
	IEnumerator DoDebugBuyAction (string tips)
	{
		purchaseProduct = purchaseProduct.Replace("com.zalrizo.tinytroopers2.", string.Empty);
				
				try
			{
				//参数传递过去
				MM.Buy(purchaseProduct,tips,IsMoneyShort);
				timerTemp = Time.realtimeSinceStartup ;
			}
			catch(System.Exception e)
			{
					Debug.LogError(e);
			}
				
			// Waits for a result and for at least 1 second of real time since MM.Buy returned. If
			// MM.Buy threw, timerTemp keeps 0 and only the result is awaited.
			while(!HasReturnedResult||(Time.realtimeSinceStartup - timerTemp<1))
			{
				yield return 0;
			}
		
		// Cancel is checked first, so it takes precedence over ReturnPurchaseResult.
		if(isPayCancel){
			IAPagent.purchaseCancelled ();
		}else if (ReturnPurchaseResult)
		{
			IAPagent.PurchaseSuccessful ();
		}
		else
		{
			IAPagent.purchaseFailed ();
		}
		
		FinishPurchase ();
	}

	void FinishPurchase ()
	{
		WaitIndicator.Close ();
		Destroy (gameObject);
	}
		float timerTemp=0;
}
