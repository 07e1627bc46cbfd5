/*
 * Gift panel that starts hidden; this class never scales it up. Buying, when HeiBao is not "0",
 * registers GiftPaySuccess, sends "90" to the SDK and hides it, and success adds 700 credits.
 */
using UnityEngine;

public class GiftQuitGame : MonoBehaviour {
    public GameObject BigGift;

    // Use this for initialization
    void Start () {
        transform.localScale = Vector3.zero;
	}

    public void CloseGift()
    {
        transform.localScale = Vector3.zero;
    }

    public void BuyGift()
    {
        if (MiliPay.Instance.HeiBao != "0")
        {
            MiliPay.PaySuccessCallback = new Callback(GiftPaySuccess);
            //调用SDK内支付
            MiliPay.Instance.u3dToJava_msg("90");
            CloseGift();
        }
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
