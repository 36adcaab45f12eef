// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (Unity 4): the game's Java activity is not
// rebuilt; each method called on it is answered by the device stand-in (UnityEngine.StandIn.Device).
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string methodName, params object[] args) { Device.Call(methodName, args, null); }

		public T Call<T>(string methodName, params object[] args) { return (T)Device.Call(methodName, args, typeof(T)); }

		// the only static read is UnityPlayer.currentActivity
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(fieldName); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
