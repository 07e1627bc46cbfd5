/*
 * On the player's death shows the big gift panel once, if the SDK's HeiBao is not "0". Buying
 * registers GiftPaySuccess as the payment handler, sends "90" to the Java side and closes the
 * panel; a successful payment adds 700 to the saved GameCredits.
 */
using UnityEngine;

public class Gift : MonoBehaviour {

    public GameObject BigGift;
    Move player;
    bool canShow = true;
	// Use this for initialization
	void Start () {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Move>();
        BigGift.transform.localScale = Vector3.zero;
    }
	
	// Update is called once per frame
	void Update () {
        if (player.isDie && MiliPay.Instance.HeiBao != "0"&& canShow)
        {
            OpenGift();
            // canShow keeps the panel from reopening every frame after death; it shows at most
            // once per Gift object.
            canShow = false;
        }
	}
    public void OpenGift()
    {
        BigGift.transform.localScale = Vector3.one;
    }
    public void CloseGift()
    {
        BigGift.transform.localScale = Vector3.zero;
    }

    public void BuyGift()
    {
        if (MiliPay.Instance.HeiBao != "0")
        {
            // Assigning replaces any earlier handler, so only the most recently bought gift's
            // method runs on the next successful result.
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
