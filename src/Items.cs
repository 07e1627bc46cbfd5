/*
 * Keeps the player's level and exp in PlayerPrefs and shows them as a level label and exp bar.
 * Kill rewards arrive through LevelUp. When the player dies, the loss image shows and credits are
 * paid out once, then level and exp are reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;




public class Items : MonoBehaviour
{
    public Text credittxt;
    public int lv;//现在有的等级
    public int exp;//现在拥有的经验
    public int lvUpNeedExp;//升级要的经验
    public int PlayerCredits ;//玩家得的分数
    private Text lvText;//等级文本
    private Slider expbar;
    private bool canAddCredits = true;
    public GameObject diePic;//死亡后"你输了"这个图片
    private Move player;
    // Use this for initialization
    void Start ()
    {
        diePic.SetActive(false);
        // Requirement grows by 5 per level: level 3 needs 35.
        lvUpNeedExp = 20 + PlayerPrefs.GetInt("PlayerLevel") * 5;
        lvText = GameObject.Find("lvtext").GetComponent<Text>();
        expbar = GameObject.Find("exp").GetComponent<Slider>();
        lv = PlayerPrefs.GetInt("PlayerLevel");
        exp = PlayerPrefs.GetInt("PlayerExp");
        // The float in the divisor makes this a float division, so integer exp gives a fraction
        // instead of truncating to 0.
        expbar.value = exp/ (lvUpNeedExp+0.0001f);
        lvText.text = "LV." + PlayerPrefs.GetInt("PlayerLevel");
    }
	
	// Update is called once per frame
	void Update () {
        // Looked up every frame before GameOverAddCredit reads its isDie flag.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Move>();
        expbar.value = exp/ (lvUpNeedExp+0.0001f);//每次根据经验值来显示经验条长短
        GameOverAddCredit();
    }
    public void LevelUp(int addexp)//升级机制，每次用exp累计升级需要的经验，lvUpNeedExp是要升级的需求
    {
        exp += addexp;
        lvUpNeedExp = 20 + lv * 5;
        // The loop handles several levels from one gain: level 2, exp 25, add 15 makes 40, which
        // passes 30, giving level 3 with 10 left of 35.
        while (exp >= lvUpNeedExp)
        {
            lv++;
            lvText.text = "LV." + lv;
            exp -= lvUpNeedExp;
            lvUpNeedExp = 20+lv * 5;
        }
        PlayerPrefs.SetInt("PlayerLevel",lv);
        PlayerPrefs.SetInt("PlayerExp", exp);
    }
    public void GameOverAddCredit()//游戏结束后的加钱程序
    {
        if (player.isDie)
        {
            diePic.SetActive(true);
            if(canAddCredits)
            {
                int savedCredits = PlayerPrefs.GetInt("GameCredits");
                // lv/4f keeps the division in floats: level 4 earns 4 * (0.8 + 1) = 7.2, truncated
                // to 7. The text shows only this payout, before the saved total is added.
                PlayerCredits += (int)(lv*(0.8f+lv/4f));
                credittxt.text = PlayerCredits+ string.Empty;
                PlayerCredits += savedCredits;
                PlayerPrefs.SetInt("GameCredits", PlayerCredits);
                // Level and exp reset to 0, so the next run starts over.
                PlayerPrefs.SetInt("PlayerLevel", 0);
                PlayerPrefs.SetInt("PlayerExp", 0);
                credittxt.GetComponent<RectTransform>().localScale = Vector3.one;
            }
            // Later frames still show diePic but skip the payout.
            canAddCredits = false;
        }
    }    
    public void BackToMenu()//回到主页
    {
        SceneManager.LoadScene("Menu");
    }
    public void ReStart()//重新开始游戏
    {
        SceneManager.LoadScene("GameScene");
    }
}
