/*
 * Declares serializable save-data shapes, a notice that deletes itself, the Callback delegate and
 * MiliPay, the Android payment bridge. MiliPay keeps itself across scenes, asks the Java activity
 * to initialise the SDK, and takes the init reply as HeiBao and isShowShop. Buyers set
 * PaySuccessCallback and then send a message; PayCallback later runs the matching handler.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
[Serializable]
public class PlayerData
{
    public Basedata basedata;
}

[Serializable]
public class Basedata
{
    public int Gold;
    public int LvWeapon;
    public int LvHp;
    public string TimeDate;
    public int GetADCountM;
    public int GetADCountF;
}

public class LackGoldsNotice : MonoBehaviour
{
    /// <summary>
    /// Destroy is scheduled each frame, and the object goes about one second after its first
    /// Update.
    /// </summary>
    void Update()
    {
        Destroy(gameObject, 1);
    }
}

public delegate void Callback();

//安卓端支付SDK的桥接，SDK的回复通过UnitySendMessage发到物体MiliPay
public class MiliPay : MonoBehaviour
{
    public static MiliPay Instance;
    /// <summary>
    /// A single static slot: each assignment replaces the previous handler.
    /// </summary>
    public static Callback PaySuccessCallback;
    public static Callback NoPaySdkCallback;
    public bool isInit;
    /// <summary>
    /// Stays "0" until InitCallback runs, and the gift classes treat "0" as off.
    /// </summary>
    public string HeiBao = "0";
    public string isShowShop = "0";
    AndroidJavaObject currentActivity;

    void Awake()
    {
        // Awake sets the static reference, and the last MiliPay to wake is the one everyone
        // reaches.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("initSDK");
    }
    //SDK初始化完成，消息为"HeiBao,isShowShop"
    public void InitCallback(string msg)
    {
        // Only the first two comma-separated fields are read.
        string[] values = msg.Split(',');
        HeiBao = values[0];
        isShowShop = values[1];
        isInit = true;
    }
    //支付结果，"1"为支付成功
    public void PayCallback(string result)
    {
        // Any result other than "1" goes to NoPaySdkCallback when one is set.
        if (result == "1")
        {
            if (PaySuccessCallback != null) PaySuccessCallback();
        }
        else if (NoPaySdkCallback != null)
        {
            NoPaySdkCallback();
        }
    }

    public void u3dToJava_msg(string msg)
    {
        currentActivity.Call("u3dToJava_msg", msg);
    }

    public void u3dToJava_exit()
    {
        currentActivity.Call("u3dToJava_exit");
    }
}
