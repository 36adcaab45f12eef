// Stand-in for the Android device under the game: the settings its Java side gives, the record of the
// Java calls MM (MPLib.cs) makes, and the answers the device sends back to the game's objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;

namespace UnityEngine.StandIn
{
	public static class Device
	{
		public const string Unpaid = "1|";	// MMSDK.paycode: "0|" paid, "1|" failed, else closed
		public const string Paid = "0|";

		public static string AppId, UserId, PackageName, VersionName;
		public static int Imsi, CommunityState;
		public static bool LargePay, UseTalkingData, UnityExit;
		// Test hook: what the billing SDK answers showPaySDK with. Unpaid unless a test's own call sets it.
		public static string PayAnswer;
		// Every Java method called, as "method(arg, arg, ...)".
		public static readonly List<string> Calls = new List<string>();
		static readonly List<string[]> pending = new List<string[]>();
		// The objects and methods showPaySDK named for its answer: only the billing SDK answers there.
		static readonly HashSet<string> billingReceivers = new HashSet<string>();

		static Device() { Reset(); }

		public static void Reset()
		{
			AppId = "";
			UserId = "1";
			PackageName = "com.zalrizo.tinytroopers2";
			VersionName = "1.0";
			Imsi = 0;
			CommunityState = 0;
			LargePay = true;
			UseTalkingData = true;
			UnityExit = true;
			PayAnswer = Unpaid;
			Calls.Clear();
			pending.Clear();
			billingReceivers.Clear();
		}

		public static bool AnswersBilling(string objectName, string method)
		{
			return billingReceivers.Contains(objectName + "." + method);
		}

		internal static object Call(string method, object[] args, Type type)
		{
			Calls.Add(method + "(" + string.Join(", ", args) + ")");
			switch (method)
			{
				case "showPaySDK":
					billingReceivers.Add(args[0] + "." + args[1]);
					Send((string)args[0], (string)args[1], PayAnswer);
					return 0;
				case "getAppid": return AppId;
				case "getUserId": return UserId;
				case "getImsi": return Imsi;
				case "getGamePackageName": return PackageName;
				case "getVserionName": return VersionName;
				case "getLargePay": return LargePay;
				case "useTalkingdata": return UseTalkingData;
				case "GetExitState": return UnityExit;
				case "GetCommunityState": return CommunityState;
				case "getSystemDate": return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				case "sendMessageToSvr":
					// MSG_ID_GetAPPMD5KEY: the phone answers with its package's MD5, here the game's own assembly file's
					if ((int)args[0] == 35) Send("AndroidToU3DMsg", "Getappmdk5key", AppMD5());
					break;
			}
			// server requests (sendMessageToSvr, sendChangeCode), ads, login, exit, toasts: nothing comes back
			if (type == null) return null;
			return type == typeof(string) ? "" : type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		static string AppMD5()
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if (a.GetName().Name == "Assembly-CSharp") return Convert.ToHexString(MD5.HashData(File.ReadAllBytes(a.Location)));
			return "";
		}

		// UnitySendMessage: delivered at the start of the next frame, as from the device's own thread.
		internal static void Send(string objectName, string method, string arg)
		{
			pending.Add(new string[] { objectName, method, arg });
		}

		internal static void Deliver()
		{
			string[][] due = pending.ToArray();
			pending.Clear();
			foreach (string[] m in due)
			{
				GameObject go = GameObject.Find(m[0]);
				if (go) go.SendMessage(m[1], m[2]);
				else Debug.LogWarning("SendMessage: object " + m[0] + " not found!");
			}
		}
	}
}
