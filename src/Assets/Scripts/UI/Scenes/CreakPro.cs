using UnityEngine;
using System.Collections;

public class CreakPro : MonoBehaviour {

	static string MDHTTP = "http://verify.example:8080/app/compareStr";	//MD5 string

	public static string saveServerMD5 = "saveServerMD5";

	public static string APPSelfMD5 = "APPSelfMD5";
	// Use this for initialization
	void Awake () {
		MM.GetAppMD5KEY ();

		StartCoroutine(getSeverMD5key());
	}

	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public static bool IsCreakVer(){

		string prepairMD5 = "EB4FC35D5ED4FC9C9C97423D1B97FF10_—_9CABAAE9717DBFA7051B5A8E46E013DE_—_0128D977BFA17D953762BFDA4FB1DC81_—_6561510BEDADD69D01F6AA640DCA1116_—_61523DE76E255610A1D2972A3838A6E7_—_084693907C91B04246C09B0E6FE8D00C_—_E343366060BF57E86E2298801A232326_—_2B116DF5E8415DB81B6B30F866D4F01A_—_42A0B767DD6FEA9E81B9C4920B959521_—_557392325831BC1859EC1AB566BCD5CF_—_7815C5174154B7CE33F023602106ECC6_—_A54A710E68AC20A9295244981AAC57E3_—_602953486416F51220D8E8FA240C5930_—_518105EF6C4FAF1D90CB54616E6C7BCA_—_029881E89758EB3A951E57F286DF2AC3_—_7C00940940A90F2BA66F0461709CD011_—_AD7561EFC5429B3F4E5DB8E8E3AEA588_—_0E3A24D8D109142828B4A4E787F42188_—_B3A6D8DF24F9DDE5E85FFBD0A38D5E5E_—_E932228FFDDF004EDD8784A3D81E29B2";

		string appselfMD5 = PlayerPrefs.GetString (APPSelfMD5);

		if (!string.IsNullOrEmpty(appselfMD5)) {
			string serverMD5 = PlayerPrefs.GetString (saveServerMD5);
			if (string.IsNullOrEmpty(serverMD5)){
				Debug.Log ("XXXXXXX U3D 获取本地存储的服务器MD5值失败");
				string[] md5 = ParseMD5( prepairMD5 );
				foreach( string mm in md5 )
				{
					if( mm.Equals(appselfMD5))
					{
						return false;
					}
				}
				return true;
			}
			else if(serverMD5 == "FAIL"){
				Debug.Log ("XXXXXXX U3D 获取服务器的MD5值失败");
				string[] md5 = ParseMD5( prepairMD5 );
				foreach( string mm in md5 )
				{
					if( mm.Equals(appselfMD5))
					{
						return false;
					}
				}
				return true;	
			}
			else {

				string[] md5 = ParseMD5( serverMD5 );
				foreach( string mm in md5 )
				{
					if( mm.Equals(appselfMD5))
					{
						Debug.Log ("XXXXXXX U3D 读到服务器的MD5值，并且包含本app的MD5值");
						return false;
					}
				}
				Debug.Log ("XXXXXXX U3D 读到服务器的MD5值，但是不包含本app的MD5值");
				return true;
			}


		}

		return false;
	}

	IEnumerator getSeverMD5key()
	{
		WWW md5 = new WWW (MDHTTP);
		yield return md5;
		if (md5.error != null) {
			PlayerPrefs.SetString(saveServerMD5,"FAIL");
			Debug.Log ("xxxxxxxxxx HTTP读取到服务器 失败:"+md5.text);
		}
		else {	
			PlayerPrefs.SetString(saveServerMD5,md5.text);
			Debug.Log ("xxxxxxxxxx HTTP读取到服务器MD5:"+md5.text);
		}
	}


	public static void CheckMDK5(string appmd5){
	}

	//把字符串以 _—_ 分割
	private static string[] ParseMD5( string md5 )
	{
		System.Collections.Generic.List<string> array = new System.Collections.Generic.List<string>();
		string cutStr = "_—_";
		string[] md5s = md5.Split( cutStr.ToCharArray() );
		if( md5s == null )
		{
			return null;
		}
		foreach( string str in md5s )
		{
			//防止空串
			if( str.Length > 10 )
			{
				array.Add( str );	
			}
		}
		return array.ToArray();	
	}

}
