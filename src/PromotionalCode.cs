/*
 * Redeems a promotional code against a web server and credits the rewards it returns. RedeemCode
 * clears earlier rewards and calls ValidateCode, which sends the upper-cased code and the device
 * identifier as query parameters and starts WaitForRequest as a coroutine. When the reply arrives,
 * ErrorHandler sorts the known error replies and ApplyReward parses any other reply. The stored
 * RedeemCode then receives Popup with whether rewards were added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class PromotionalCode : MonoBehaviour
{
	private string _deviceUniqueIdentifier;

	private string serverURL = "http://promo-server.example/tt2/securitythroughobscurity.php";

	private string str_request;

	private string str_serverReply;

	private string _code;

	private string _str_error;

	private WebClient client;

	private bool success;

	private bool wwwReady;

	private string[] phpParams = new string[2]
	{
		"key",
		"userid"
	};

	public int cpReward;

	public int medalReward;

	private string[] awards = new string[2];

	private RedeemCode redeemCode;

	public string error
	{
		get
		{
			return _str_error;
		}
		set
		{
			_str_error = value;
		}
	}

	public string code
	{
		get
		{
			return _code;
		}
		set
		{
			_code = value;
		}
	}

	public void SetCode(string code_by_val)
	{
		_code = code_by_val;
	}

	/// <summary>
	/// Resets awards so that ApplyReward will accept the next reply; it refuses to run while either
	/// element is set.
	/// </summary>
	public void RedeemCode(RedeemCode rc)
	{
		redeemCode = rc;
		cpReward = 0;
		medalReward = 0;
		awards = new string[2];
		ValidateCode(code);
	}

	private IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		bool isRewarded = false;
		if (www.error == null)
		{
			str_serverReply = www.data;
			Debug.Log("WWW data: " + www.data);
		}
		else
		{
			str_serverReply = "ERROR";
			Debug.Log("WWW Error: " + www.error);
		}
		// A transport failure has already been turned into the reply ERROR, so it goes through the
		// same mapping as server errors.
		success = ErrorHandler() == 0;
		if (success)
		{
			Debug.Log("Database Accessed");
			if (ApplyReward())
			{
				Debug.Log("Applied Rewards");
				isRewarded = true;
			}
			else
			{
				Debug.Log("Could not parse rewards");
			}
		}
		else
		{
			switch (_str_error)
			{
			case "CODE_ALREADY_USED_ERROR":
			case "CODE_INVALID":
			case "CODE_GENERAL_ERROR":
				Debug.Log(_str_error);
				break;
			default:
				Debug.Log(_str_error);
				break;
			}
		}
		if (redeemCode != null)
		{
			redeemCode.Popup(isRewarded);
		}
	}

	private string ValidateCode(string code)
	{
		_deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		str_request = serverURL + "?" + phpParams[0] + "=" + code.ToUpper() + "&" + phpParams[1] + "=" + _deviceUniqueIdentifier;
		wwwReady = false;
		WWW www = new WWW(str_request);
		Debug.Log(str_request);
		StartCoroutine(WaitForRequest(www));
		return string.Empty;
	}

	/// <summary>
	/// Expects two integers joined by '.', e.g. "500.10" gives 500 command points and 10 medals. A
	/// reply without '.' or with non-numbers throws before anything is credited, which clears
	/// awards and returns false.
	/// </summary>
	private bool ApplyReward()
	{
		if (!string.IsNullOrEmpty(awards[0]) || !string.IsNullOrEmpty(awards[1]))
		{
			return false;
		}
		awards = str_serverReply.Split('.');
		try
		{
			int cp = Convert.ToInt32(awards[0]);
			int medals = Convert.ToInt32(awards[1]);
			cpReward = cp;
			medalReward = medals;
			CommandPoints.AddCommandPoints(cp);
			DogTags.AddDogTags(medals);
			if (MM.useTalkingdata())
			{
				TDGAVirtualCurrency.OnReward(medals, "由兑换码");
			}
		}
		catch (Exception)
		{
			awards = new string[2];
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns -1 and sets error for the three known failure replies; any other reply, including an
	/// empty one, counts as success.
	/// </summary>
	public int ErrorHandler()
	{
		switch (str_serverReply)
		{
		case "ERROR":
			_str_error = "CODE_GENERAL_ERROR";
			return -1;
		case "NOTFOUND":
			_str_error = "CODE_INVALID";
			return -1;
		case "USED":
			_str_error = "CODE_ALREADY_USED_ERROR";
			return -1;
		default:
			return 0;
		}
	}
}
