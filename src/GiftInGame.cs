/*
 * Scales this gift panel up each time the timer passes time seconds while HeiBao is "2". Buying
 * registers GiftPaySuccess, sends "90" to the SDK and hides the panel; success adds 700 to the
 * saved GameCredits.
 */
using UnityEngine;

public class GiftInGame : MonoBehaviour
{
    public float time = 50;
    public float s;

    // Use this for initialization
    void Start()
    {
        transform.localScale = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        s += Time.deltaTime;
        // s is reset only when the panel shows, so if HeiBao becomes "2" after 50 seconds have
        // passed, the panel appears on the next frame.
        if (s >= time && MiliPay.Instance.HeiBao == "2")
        {
            transform.localScale = Vector3.one;
            s = 0;
        }
    }
    public void CloseGift()
    {
        transform.localScale = Vector3.zero;
    }

    public void BuyGift()
    {
        MiliPay.PaySuccessCallback = new Callback(GiftPaySuccess);
        //调用SDK内支付
        MiliPay.Instance.u3dToJava_msg("90");
        CloseGift();
    }
    //购买成功，加钱
    public void GiftPaySuccess()
    {
        int Gold;
        Gold = PlayerPrefs.GetInt("GameCredits");
        print(Gold);
        Gold += 700;
        PlayerPrefs.SetInt("GameCredits", Gold);
        print(Gold);
    }
}
