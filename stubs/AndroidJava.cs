// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and for the game's Java
// side behind "com.unity3d.player.UnityPlayer".currentActivity. There is no device: each activity
// method the scripts call answers as the device would, by a message to the "SDKManager" object on a
// later frame (as UnityPlayer.UnitySendMessage does), or does nothing; "gameExit" quits; the pay
// calls answer unpaid. SdkMainThread is the way back into the game for every SDK stand-in here.
using System;
using System.Collections;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal const string Receiver = "SDKManager";
        internal readonly string _className;

        internal AndroidJavaObject(string className) { _className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("currentActivity");
            Debug.Log("AndroidJava: no static " + _className + "." + fieldName);
            return default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJava: " + _className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
            if (_className != "currentActivity") return;
            switch (methodName)
            {
                case "getappid": SdkMainThread.SendMessage(Receiver, "getappid", "local-app"); break;
                case "getuuid": SdkMainThread.SendMessage(Receiver, "getuuid", "local-device"); break;
                case "getTalkChannel": SdkMainThread.SendMessage(Receiver, "getTalkChannel", "moren"); break;
                case "getOperators": SdkMainThread.SendMessage(Receiver, "getOperators", "migu"); break;
                case "sanfangpay":
                case "dianxinpay":
                case "liantongpay": SdkMainThread.SendMessage(Receiver, "payCallBackUnity", "fail"); break;
                case "gameExit": Application.Quit(); break;
                // The share is not available here: it answers Fail (1).
                case "shareToWeChat": SdkMainThread.SendMessage(Receiver, "ShareToWeChatCallBack", "1"); break;
                default: break; // notifications, phone view, config and agent calls: nothing on this machine
            }
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The SDKs' way back into the game: a call or a message delivered on a later frame.</summary>
    internal static class SdkMainThread
    {
        static Runner _runner;

        internal sealed class Runner : MonoBehaviour
        {
            internal IEnumerator After(int frame, Action action)
            {
                while (Time.frameCount <= frame) yield return null;
                action();
            }
        }

        internal static void Post(Action action)
        {
            if (_runner == null)
            {
                var go = new GameObject("[SdkMainThread]");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<Runner>();
            }
            _runner.StartCoroutine(_runner.After(Time.frameCount, action));
        }

        /// <summary>As UnityPlayer.UnitySendMessage: the named object's method gets the string.</summary>
        internal static void SendMessage(string objectName, string method, string arg)
        {
            Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go == null) Debug.LogWarning("UnitySendMessage: no object " + objectName + " for " + method);
                else go.SendMessage(method, arg);
            });
        }
    }
}
