/*
 * Drives the main menu. It keeps the credit balance and four property levels in PlayerPrefs, shows
 * each level and its next upgrade cost, opens and closes the shop and level-up panels by setting
 * their scale to one or zero, and passes shop, gift, start and exit actions to MiliPay. Awake
 * wires the buttons, and Start then reads the levels and finds the panels and texts by name.
 * Update redraws every text each frame, so a balance changed by a purchase callback shows on the
 * next frame. Each upgrade and each successful purchase writes straight back to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Found by name in Start. Only the scale of its RectTransform is ever changed; the object is
    /// never deactivated.
    /// </summary>
    GameObject shop;
    GameObject LvUp;
    public GameObject quitGift;
    /// <summary>
    /// Copies of the saved PlayerPrefs levels. Each upgrade method raises one of these and saves
    /// it, so the field and the saved key stay equal.
    /// </summary>
    int hpPropertyLv;
    int thirstyPropertyLv;
    int hugPropertyLv;
    int epPropertyLv;

    Text hpLvtext;
    Text thirstyLvtext;
    Text hugLvtext;
    Text epLvtext;
    // 每一级升级消耗金币数为：10+玩家等级*(5+玩家等级/3)（取整数）

    public Text lviupMoney;
    /// <summary>
    /// These four show the next upgrade cost for each property, and the four level texts above show
    /// "LV." plus the level.
    /// </summary>
    public Text hpt;
    public Text tht;
    public Text hugt;
    public Text ept;
    public Button OpenMoneyShop;
    public Button CloseMoneyShop;
    public Button LvupGotoShop;
    public Text moneyShopGolds;
    public Text skinShopGolds;
    public GameObject moneyShopUI;

    public Image skinViewBg;
    public GameObject startPos;

    /// <summary>
    /// shopzhuazi and lvupzhuazi are shown and hidden together with their panels. zhuazi is a
    /// prefab that StartGame spawns.
    /// </summary>
    public GameObject shopzhuazi, lvupzhuazi,zhuazi;
    private void Awake()
    {
        // The two buttons that lead to the money shop are hidden by zero scale unless isShowShop
        // is something other than "0".
        if (MiliPay.Instance.isShowShop != "0")
        {
            OpenMoneyShop.transform.localScale = Vector3.one;
            LvupGotoShop.transform.localScale = Vector3.one;

        }
        else
        {
            OpenMoneyShop.transform.localScale = Vector3.zero;
            LvupGotoShop.transform.localScale = Vector3.zero;
        }
        OpenMoneyShop.onClick.AddListener(delegate ()
        {
            moneyShopUI.SetActive(true);
        });
        CloseMoneyShop.onClick.AddListener(delegate ()
        {
            moneyShopUI.SetActive(false);
        });
        // This handler uses the shop and LvUp fields that Start fills in. It runs only on a click,
        // so by then Start has already run. It hides the level-up panel, then shows the shop panel
        // and the money shop UI.
        LvupGotoShop.onClick.AddListener(delegate ()
        {
            LvUp.GetComponent<RectTransform>().localScale = Vector3.zero;
            shop.GetComponent<RectTransform>().localScale = Vector3.one;

            moneyShopUI.SetActive(true);
        });
    }

    // Start is called before the first frame update
    void Start()
    {
        // This overwrites any inspector value of lackNoticePos with the scene object named
        // "lackPos".
        lackNoticePos = GameObject.Find("lackPos");
        quitGift.transform.localScale = Vector3.zero;
        // PlayerPrefs.GetInt returns 0 when the key is absent, so a new player starts every
        // property at level 0.
        hpPropertyLv = PlayerPrefs.GetInt("PlayerHpLv");
        thirstyPropertyLv = PlayerPrefs.GetInt("PlayerThirstyLv");
        hugPropertyLv = PlayerPrefs.GetInt("PlayerHugLv");
        epPropertyLv = PlayerPrefs.GetInt("PlayerEpLv");


        shop = GameObject.Find("shop");
        LvUp = GameObject.Find("LvUpBG");


        // Both panels start hidden. They stay in the scene so that later scale changes can show
        // them again.
        LvUp.GetComponent<RectTransform>().localScale = Vector3.zero;
        shop.GetComponent<RectTransform>().localScale = Vector3.zero;
        hpLvtext = GameObject.Find("lvhp").GetComponent<Text>();
        thirstyLvtext = GameObject.Find("lvthir").GetComponent<Text>();
        hugLvtext = GameObject.Find("lvhug").GetComponent<Text>();
        epLvtext = GameObject.Find("lvep").GetComponent<Text>();
        RefeshText();
    }

    // Update is called once per frame
    void Update()
    {
      
        RefeshText();
        // Credits are read from PlayerPrefs three times each frame, so the three balance texts
        // never drift from the saved value.
        lviupMoney.text = MyCredits().ToString();
        moneyShopGolds.text = MyCredits().ToString();
        skinShopGolds.text = MyCredits().ToString();
        // The skin view snaps back toward its scroll limits. Past x = 10 it eases toward the
        // origin. It moves a fraction of 2 × deltaTime of the remaining gap each frame (at 60 fps,
        // about 3.3%) and stops once x drops below 10. At or below -2542 it eases toward -2542.
        // Both Lerps also pull y and z toward 0.
        if (skinViewBg.rectTransform.localPosition.x >= 10)
        {
            skinViewBg.rectTransform.localPosition = Vector3.Lerp(skinViewBg.rectTransform.localPosition,Vector3.zero,2 * Time.deltaTime);
        }
        if (skinViewBg.rectTransform.localPosition.x <= -2542)
        {
            skinViewBg.rectTransform.localPosition = Vector3.Lerp(skinViewBg.rectTransform.localPosition, new Vector3(-2542, 0, 0), 2 * Time.deltaTime);
        }

    }
    public int MyCredits()
    {
        return PlayerPrefs.GetInt("GameCredits");
    }
    public void StartGame()
    {
        // The zhuazi instance is parented to startPos. The scene load is requested right after it,
        // and the MiliPay message is sent after the load request.
        Instantiate(zhuazi, startPos.transform.position, Quaternion.identity, startPos.transform);
        SceneManager.LoadScene("Loading");
        if (MiliPay.Instance.HeiBao != "0")
        {
            MiliPay.Instance.u3dToJava_msg("111");
        }

    }
    public void ExitGame()
    {
        if (MiliPay.Instance.HeiBao != "0")
        {
            // quitGift is shown only when HeiBao is not "0". The exit call is made in both cases.
            quitGift.transform.localScale = Vector3.one;
        }
        MiliPay.Instance.u3dToJava_exit();

    }
    public void FreeGift()
    {

        MiliPay.Instance.u3dToJava_msg("99");
    }

    public void OnShop()
    {
        shopzhuazi.transform.localScale = Vector3.one;
        shop.GetComponent<RectTransform>().localScale = Vector3.one;
        if (MiliPay.Instance.HeiBao == "0")
        {
            MiliPay.Instance.u3dToJava_msg("101");
        }
    }
    public void CloseShop()
    {
        shopzhuazi.transform.localScale = Vector3.zero;
        shop.GetComponent<RectTransform>().localScale = Vector3.zero;
    }

    public void SixYuan()
    {
        // The fail and success callbacks are set before the request is sent, so whatever MiliPay
        // later invokes matches this pack. Each purchase method overwrites the same static
        // callbacks, so only the most recent request's handlers stay registered.
        MiliPay.NoPaySdkCallback= new Callback(PayFail);
        MiliPay.PaySuccessCallback = new Callback(SixPaySuccess);
        MiliPay.Instance.u3dToJava_msg("0");
    }
    public void TenYuan()
    {
        MiliPay.NoPaySdkCallback = new Callback(PayFail);
        MiliPay.PaySuccessCallback = new Callback(TenPaySuccess);
        MiliPay.Instance.u3dToJava_msg("1");
    }
    public void TwentyYuan()
    {
        MiliPay.NoPaySdkCallback = new Callback(PayFail);
        MiliPay.PaySuccessCallback = new Callback(TwentyPaySuccess);
        MiliPay.Instance.u3dToJava_msg("2");
    }

    public void PropertyRise()
    {
        lvupzhuazi.transform.localScale = Vector3.one;
        LvUp.GetComponent<RectTransform>().localScale = Vector3.one;
    }

    public void CloseLvUop()
    {
        lvupzhuazi.transform.localScale = Vector3.zero;
        LvUp.GetComponent<RectTransform>().localScale = Vector3.zero;
    }

    public void PayFail()
    {
        print("支付失败");
    }

    /// <summary>
    /// The success handlers add 100, 200 or 500 credits to the saved balance. They print the
    /// balance before and after.
    /// </summary>
    public void SixPaySuccess()
    {
        int cre = PlayerPrefs.GetInt("GameCredits");
        print(cre);
        cre += 100;
        PlayerPrefs.SetInt("GameCredits", cre);
        print(cre);
    }

    public void TenPaySuccess()
    {
        int cre = PlayerPrefs.GetInt("GameCredits");
        print(cre);
        cre = cre+200;
        PlayerPrefs.SetInt("GameCredits", cre);
        print(cre);
    }

    public void TwentyPaySuccess()
    {
        int cre = PlayerPrefs.GetInt("GameCredits");
        print(cre);
        cre = cre + 500;
        PlayerPrefs.SetInt("GameCredits", cre);
        print(cre);
    }

    public GameObject lackNotice;
    public GameObject lackNoticePos;
    /// <summary>
    /// The cost is 10 + lv × (5 + lv / 3) using integer division. Level 0 costs 10, level 3 costs
    /// 10 + 3 × 6 = 28, and level 7 costs 10 + 7 × 7 = 59. For example, with 30 credits at level 3
    /// the player pays 28, is left with 2, reaches level 4, and the next cost is 10 + 4 × 6 = 34.
    /// </summary>
    public void UpHp()
    {
        int cre = PlayerPrefs.GetInt("GameCredits");
        if (cre >= (10+hpPropertyLv*(5+hpPropertyLv/3)))
        {
            cre = cre - (10+hpPropertyLv*(5+hpPropertyLv/3));
            PlayerPrefs.SetInt("GameCredits", cre);
            hpPropertyLv++;
            PlayerPrefs.SetInt("PlayerHpLv", hpPropertyLv);
            RefeshText();
        }
        else
        {
            // The lack-of-credits notice is spawned only when lackNoticePos has no child yet, so
            // repeated taps do not stack copies.
            if (lackNoticePos.transform.childCount < 1)
            {
                Instantiate(lackNotice, lackNoticePos.transform);
            }
            
        }
    }

    /// <summary>
    /// Same flow as UpHp, for the thirst level and its own PlayerPrefs key.
    /// </summary>
    public void UpThirsty()
    {
        int cre = PlayerPrefs.GetInt("GameCredits");
        if (cre >= (10 + thirstyPropertyLv * (5 + thirstyPropertyLv / 3)))
        {
            cre = cre - (10 + thirstyPropertyLv * (5 + thirstyPropertyLv / 3));
            PlayerPrefs.SetInt("GameCredits", cre);
            thirstyPropertyLv++;
            PlayerPrefs.SetInt("PlayerThirstyLv", thirstyPropertyLv);
            RefeshText();
        }
        else
        {
            if (lackNoticePos.transform.childCount < 1)
            {
                Instantiate(lackNotice, lackNoticePos.transform);
            }
        }
    }

    /// <summary>
    /// Same flow as UpHp, for the hunger level.
    /// </summary>
    public void UpHug()
    {
        int cre = PlayerPrefs.GetInt("GameCredits");
        if (cre >= (10 + hugPropertyLv * (5 + hugPropertyLv / 3)))
        {
            cre = cre - (10 + hugPropertyLv * (5 + hugPropertyLv / 3));
            PlayerPrefs.SetInt("GameCredits", cre);
            hugPropertyLv++;
            PlayerPrefs.SetInt("PlayerHugLv", hugPropertyLv);
            RefeshText();
        }
        else
        {
            if (lackNoticePos.transform.childCount < 1)
            {
                Instantiate(lackNotice, lackNoticePos.transform);
            }
        }
    }

    /// <summary>
    /// Same flow as UpHp, for the energy level.
    /// </summary>
    public void UpEp()
    {
        int cre = PlayerPrefs.GetInt("GameCredits");
        if (cre >= (10 + epPropertyLv * (5 + epPropertyLv / 3)))
        {
            cre = cre - (10 + epPropertyLv * (5 + epPropertyLv / 3));
            PlayerPrefs.SetInt("GameCredits", cre);
            epPropertyLv++;
            PlayerPrefs.SetInt("PlayerEpLv", epPropertyLv);
            RefeshText();
        }
        else
        {
            if (lackNoticePos.transform.childCount < 1)
            {
                Instantiate(lackNotice, lackNoticePos.transform);
            }
        }
    }


    /// <summary>
    /// Each cost text uses the same formula that the upgrade methods charge, so the shown price
    /// always matches the amount deducted.
    /// </summary>
    public void RefeshText()
    {
        hpt.text = (10 + hpPropertyLv * (5 + hpPropertyLv / 3)).ToString();
        hpLvtext.text = "LV." + hpPropertyLv.ToString();
        tht.text = (10 + thirstyPropertyLv * (5 + thirstyPropertyLv / 3)).ToString();
        thirstyLvtext.text = "LV." + thirstyPropertyLv.ToString();
        hugt.text = (10 + hugPropertyLv * (5 + hugPropertyLv / 3)).ToString();
        hugLvtext.text = "LV." + hugPropertyLv.ToString();
        ept.text = (10 + epPropertyLv * (5 + epPropertyLv / 3)).ToString();
        epLvtext.text = "LV." + epPropertyLv.ToString();
    }
}
