// Stand-in for the Android side: UnityPlayer's current activity and the pay SDK behind it (a billing service, not
// rebuilt). It answers through UnitySendMessage as the SDK does: init with the settings GAME_HEIBAO and GAME_SHOWSHOP
// ("0" when unset), every pay request unpaid unless a test's own call has set PaySdk.paid.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => PaySdk.Receive(methodName, args);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) where T : new() => new T();
    }

    public static class PaySdk
    {
        public static bool paid;
        static readonly string[] payRequests = { "0", "1", "2", "90" };

        internal static void Receive(string method, object[] args)
        {
            Console.WriteLine(string.Join(" ", new object[] { "sdk:", method }.Concat(args)));
            if (method == "initSDK")
                UnitySendMessage("MiliPay", "InitCallback", Setting("GAME_HEIBAO") + "," + Setting("GAME_SHOWSHOP"));
            else if (method == "u3dToJava_msg" && Array.IndexOf(payRequests, (string)args[0]) >= 0)
                UnitySendMessage("MiliPay", "PayCallback", paid ? "1" : "0");
            else if (method == "u3dToJava_exit")
                Application.Quit();
        }
        static string Setting(string name) => Environment.GetEnvironmentVariable(name) ?? "0";
        static void UnitySendMessage(string objectName, string methodName, string message) => GameObject.Find(objectName).SendMessage(methodName, message);
    }
}
