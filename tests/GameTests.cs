/*
 * Drives the whole game through its scripted command input and checks what it prints, what it
 * stores in PlayerPrefs and what it leaves in the scene. Play writes preferences and SDK settings,
 * resets the payment flag and starts the game; each later Run feeds more commands to that same
 * running game. Output accumulates across calls, so Shown and Fill read the newest `show` line for
 * an object. Between Runs, tests edit objects directly or call SendMessage to set up cases that
 * commands alone can't reach. Tests run one at a time because Play changes process-wide
 * environment variables, Console output and the static PaySdk.paid flag.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the README does and plays it with the start's commands.
public class GameTests
{
    /// <summary>
    /// Eight seconds gets past the splash and menu loading, so menu taps that follow land on a
    /// loaded Menu scene.
    /// </summary>
    const string ToMenu = "wait 8\n";
    /// <summary>
    /// Six more seconds let the Loading scene finish into GameScene.
    /// </summary>
    const string ToGame = ToMenu + "tap Menu StartGame\nwait 6\n";
    /// <summary>
    /// Each Hit is one E press plus a tenth of a second. Die is four hits, which the death tests
    /// rely on to set isDie.
    /// </summary>
    const string Hit = "key E\nwait 0.1\n", Die = Hit + Hit + Hit + Hit;
    /// <summary>
    /// Three Attacks in a row take about 3.3 seconds in game time.
    /// </summary>
    const string Attack = "hold atkButton\nwait 0.1\nrelease atkButton\nwait 1\n";
    /// <summary>
    /// xUnit builds a new GameTests for every test, so each test reads only its own output.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// All settings default to "0", and prefs defaults to empty, which gives an empty preferences
    /// file.
    /// </summary>
    string Play(string commands, string heiBao = "0", string showShop = "0", string prefs = "")
    {
        // A fresh temporary file per call keeps one test's saved progress from leaking into the
        // next.
        string file = Path.GetTempFileName();
        // prefs holds space-separated key=value pairs written one per line, e.g. "GameCredits=40
        // PlayerHpLv=3" becomes two lines.
        File.WriteAllText(file, prefs.Replace(' ', '\n'));
        // Set before Game.Start so the start sees this test's values.
        Environment.SetEnvironmentVariable("GAME_PREFS", file);
        Environment.SetEnvironmentVariable("GAME_HEIBAO", heiBao);
        Environment.SetEnvironmentVariable("GAME_SHOWSHOP", showShop);
        // Redirected before starting so the game's prints, including the "sdk:" lines, land in
        // output.
        Console.SetOut(output);
        // Purchases fail unless a test sets paid to true after Play returns.
        PaySdk.paid = false;
        Game.Start();
        return Run(commands);
    }

    string Run(string commands)
    {
        // Continues the game Play started; the time and state left by earlier scripts carry over.
        Game.Run(new StringReader(commands));
        // Returns everything printed since Play, not only this call's output.
        return output.ToString();
    }

    // what the last `show` printed of an object
    string Shown(string name) => output.ToString().Split('\n').Last(l => l.StartsWith(name + " "));

    /// <summary>
    /// For a line containing "fill=0.65 x" this returns 0.65; it throws if the line has no "fill=".
    /// </summary>
    static float Fill(string shown) => float.Parse(shown.Split("fill=")[1].Split(' ')[0]);

    /// <summary>
    /// Throws if no object has that name, which fails the test at the lookup.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void SplashHidesAfterTwoSecondsThenMenuLoadsWithProgress()
    {
        // Total waits are 1, 1.5 and 6 seconds: the splash is checked visible at 1s and hidden at
        // 2.5s.
        Play("wait 1\nshow jkgg\nwait 1.5\nshow jkgg progressAmount\nwait 6\nshow");
        Assert.Contains("jkgg active=True scale=1,1,1", output.ToString());
        Assert.Contains("scale=0,0,0", Shown("jkgg"));
        // Loading must be partway, between 1% and 99%.
        Assert.Matches("text=[1-9][0-9]?%", Shown("progressAmount"));
        Assert.EndsWith("scene=Menu", output.ToString().Trim());
    }

    [Fact]
    public void PaySdkAnswersInitWithItsSettings()
    {
        Play(ToMenu, heiBao: "2", showShop: "0");
        Assert.Contains("sdk: initSDK", output.ToString());
        Assert.True(MiliPay.Instance.isInit);
        Assert.Equal("2", MiliPay.Instance.HeiBao);
        Assert.Equal(Vector3.zero, Find<Transform>("OpenMoneyShop").localScale);
    }

    [Theory]
    [InlineData("0", false)]
    [InlineData("1", true)]
    public void StartGameShowsClawOpensLoadingAndTellsSdk(string heiBao, bool told)
    {
        // "rogressbar" is used as it stands. Half a second in, the Loading scene should be showing
        // a percentage.
        Play(ToMenu + "tap Menu StartGame\nshow startPos\nwait 0.5\nshow rogressbar progresstext\nwait 6\nshow", heiBao);
        Assert.Contains("children=1", Shown("startPos"));
        Assert.Contains("scene=Loading", output.ToString());
        Assert.Matches("text=[0-9]+%", Shown("progresstext"));
        // Only heiBao "1" should make the start tap send message 111.
        Assert.Equal(told, output.ToString().Contains("sdk: u3dToJava_msg 111"));
        Assert.EndsWith("scene=GameScene", output.ToString().Trim());
    }

    [Fact]
    public void HpUpgradeCostsByLevelAndShortCreditsShowOneNotice()
    {
        // Starting with 40 credits at HP level 3, the next upgrade cost shows 28. One upgrade
        // leaves 40-28=12 and shows 34, which the two further taps can't afford.
        Play(ToMenu + "tap Menu PropertyRise\nshow LvUpBG hpt\ntap Menu UpHp\nshow hpt lvhp\ntap Menu UpHp\ntap Menu UpHp\nshow lackPos\n" +
            "wait 1.2\ntap Menu CloseLvUop\nshow lackPos LvUpBG", prefs: "GameCredits=40 PlayerHpLv=3");
        Assert.Contains("LvUpBG active=True scale=1,1,1", output.ToString());
        Assert.Contains("hpt active=True scale=1,1,1 children=0 size=0,0 text=28", output.ToString());
        Assert.Contains("text=34", Shown("hpt"));
        Assert.Contains("text=LV.4", Shown("lvhp"));
        Assert.Equal(12, PlayerPrefs.GetInt("GameCredits"));
        // Two short taps give a notice with one child, not two; after 1.2 seconds it has none.
        Assert.Contains("lackPos active=True scale=1,1,1 children=1", output.ToString());
        Assert.Contains("children=0", Shown("lackPos"));
        Assert.Contains("scale=0,0,0", Shown("LvUpBG"));
    }

    [Theory]
    [InlineData("UpThirsty", "PlayerThirstyLv", "lvthir")]
    [InlineData("UpHug", "PlayerHugLv", "lvhug")]
    [InlineData("UpEp", "PlayerEpLv", "lvep")]
    public void UpgradesRaiseTheirLevel(string method, string key, string text)
    {
        // With 10 credits each upgrade goes from level 0 to 1 and spends exactly 10.
        Play(ToMenu + $"tap Menu {method}\nshow {text}", prefs: "GameCredits=10");
        Assert.Equal(1, PlayerPrefs.GetInt(key));
        Assert.Equal(0, PlayerPrefs.GetInt("GameCredits"));
        Assert.Contains("text=LV.1", Shown(text));
    }

    [Fact]
    public void ShopsOpenAndCloseAndSkinViewSpringsBack()
    {
        // showShop "1" makes OpenMoneyShop usable; LvupGotoShop is checked to swap the upgrade
        // panel for the shop.
        Play(ToMenu + "tap Menu OnShop\nshow shop moneyShopGolds\ntap OpenMoneyShop\nshow moneyShopUI\ntap CloseMoneyShop\nshow moneyShopUI\n" +
            "tap Menu CloseShop\ntap Menu PropertyRise\ntap LvupGotoShop\nshow LvUpBG shop moneyShopUI", showShop: "1", prefs: "GameCredits=7");
        Assert.Contains("sdk: u3dToJava_msg 101", output.ToString());
        Assert.Contains("moneyShopGolds active=True scale=1,1,1 children=0 size=0,0 text=7", output.ToString());
        Assert.Contains("moneyShopUI active=False", output.ToString());
        Assert.Contains("scale=0,0,0", Shown("LvUpBG"));
        Assert.Contains("scale=1,1,1", Shown("shop"));
        Assert.Contains("active=True", Shown("moneyShopUI"));
        // Pushed 100 units off centre by hand; three seconds later it must be back within 10.
        Find<Image>("skinViewBg").rectTransform.localPosition = new Vector3(100, 0, 0);
        Run("wait 3");
        Assert.InRange(Find<Image>("skinViewBg").rectTransform.localPosition.x, 0, 10);
    }

    [Fact]
    public void UnpaidCreditsStay()
    {
        Play(ToMenu + "tap Menu SixYuan\ntap Menu TenYuan\ntap Menu TwentyYuan");
        // Split gives one more piece than there are matches, so three failed purchases give four
        // pieces.
        Assert.Equal(3, output.ToString().Split("支付失败").Length - 1);
        Assert.Equal(0, PlayerPrefs.GetInt("GameCredits"));
    }

    [Fact]
    public void PaidCreditsAreAdded()
    {
        Play(ToMenu);
        // Paid only after reaching the menu, so the three purchases together must add 800 credits.
        PaySdk.paid = true;
        Run("tap Menu SixYuan\ntap Menu TenYuan\ntap Menu TwentyYuan");
        Assert.Contains("sdk: u3dToJava_msg 2", output.ToString());
        Assert.Equal(800, PlayerPrefs.GetInt("GameCredits"));
    }

    [Fact]
    public void ExitShowsQuitGiftWhoseBuyAndCloseWork()
    {
        Play(ToMenu, heiBao: "1");
        PaySdk.paid = true;
        Run("tap Menu ExitGame\nshow");
        Assert.Contains("sdk: u3dToJava_exit", output.ToString());
        // No `scene=` line means ExitGame leaves the game in the menu rather than changing scene.
        Assert.DoesNotContain("scene=", output.ToString());
        Assert.Equal(Vector3.one, Find<Transform>("quitGift").localScale);
        // SendMessage calls BuyGift directly on the quit gift object, outside the command script.
        GameObject.Find("quitGift").SendMessage("BuyGift");
        Assert.Equal(700, PlayerPrefs.GetInt("GameCredits"));
        Assert.Equal(Vector3.zero, Find<Transform>("quitGift").localScale);
    }

    [Fact]
    public void QuitGiftCloses()
    {
        Play(ToMenu, heiBao: "1");
        // Opened by hand so CloseGift can be tested without the exit flow.
        Find<Transform>("quitGift").localScale = Vector3.one;
        Run("tap quitGift CloseGift");
        Assert.Equal(Vector3.zero, Find<Transform>("quitGift").localScale);
    }

    [Fact]
    public void FreeGiftTellsSdk()
    {
        Assert.Contains("sdk: u3dToJava_msg 99", Play(ToMenu + "tap Menu FreeGift"));
    }

    [Theory]
    [InlineData("0", "active=False")]
    [InlineData("1", "active=True")]
    public void SevenDaySignInOpensAndCloses(string heiBao, string notice)
    {
        // NoticeUI_BG is hidden on arrival; reopening the sign-in decides it by heiBao.
        Play(ToMenu + "show NoticeUI_BG\ntap GameUIManager CloseSevendaysSign\nshow SevenDayLogon NoticeUI_BG\ntap GameUIManager OpenSevendaysSign\nshow SevenDayLogon", heiBao);
        Assert.Contains("NoticeUI_BG active=False", output.ToString());
        Assert.Contains("SevenDayLogon active=False", output.ToString());
        Assert.Contains(notice, Shown("NoticeUI_BG"));
        Assert.Contains("active=True", Shown("SevenDayLogon"));
    }

    [Fact]
    public void HungerAndThirstFallByLevelAndHitsKill()
    {
        // Thirst level 50 is checked to halve the thirst drop relative to hunger over 30 seconds.
        Play(ToGame + "wait 30\nshow thr hug\nkey Q\nwait 0.1\nshow hug\n" + Die + "wait 1", prefs: "PlayerThirstyLv=50");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Checks the player spawned on one of the StartPos objects and, without input, stayed
        // there.
        Assert.Contains(player.transform.position.ToString(), GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "StartPos").Select(t => t.position.ToString()));
        // hunger comes from the first "hug " line, after the 30-second wait; the last one follows
        // the Q press.
        float thirst = Fill(Shown("thr")), hunger = Fill(output.ToString().Split('\n').First(l => l.StartsWith("hug ")));
        // After 30 seconds hunger has fallen by between 0.3 and 0.34.
        Assert.InRange(1 - hunger, 0.3f, 0.34f);
        Assert.Equal(1 - hunger, 2 * (1 - thirst), 3);
        // Q adds 0.2 to hunger.
        Assert.Equal(hunger + 0.2f, Fill(Shown("hug")), 2);
        Assert.True(player.GetComponent<Move>().isDie);
        Vector3 dead = player.transform.position;
        // Movement and running after death must leave the position unchanged.
        Run("axis Vertical 1\nhold runButton\nwait 0.5");
        Assert.Equal(dead, player.transform.position);
        // Message 100 is sent exactly once for the death, even with later input.
        Assert.Single(output.ToString().Split('\n'), l => l == "sdk: u3dToJava_msg 100");
    }

    [Fact]
    public void ControlsWalkRunJumpCreepAttackEatSoundAndBack()
    {
        Play(ToGame + "axis Vertical 1\nwait 0.1");
        Move move = GameObject.FindGameObjectWithTag("Player").GetComponent<Move>();
        Animator anm = move.GetComponent<Animator>();
        Assert.True(anm.GetBool("walk") && move.GetComponent<AudioSource>().isPlaying);
        float z = move.transform.position.z;
        Run("hold runButton\nwait 1\nshow ep\nrelease runButton\nwait 1\nshow ep");
        // Over one second running and one second walking, the player advances 7 units in z.
        Assert.Equal(z + 7, move.transform.position.z, 2);
        float ep = Fill(Shown("ep"));
        // The first ep line is taken after running and the last after walking, so energy recovers
        // 0.1 during the walk.
        Assert.Equal(ep - 0.1f, Fill(output.ToString().Split('\n').First(l => l.StartsWith("ep "))), 2);
        Run("hold jumpButton\nhold creepButton\nhold atkButton\nwait 0.02\nshow ep");
        Assert.True(anm.GetBool("jump") && move.isCreep && anm.GetBool("atk") && move.ad1.isPlaying);
        // Jump, creep and attack together cost 0.1 energy within 0.02 seconds.
        Assert.Equal(ep - 0.1f, Fill(Shown("ep")), 2);
        // The hit before eating lowers hp; eating with no animal nearby leaves the eat bar at 0.
        Run(Hit + "hold eatButton\nwait 1\nshow eatprogress hp\ntap Player SoundControll");
        Assert.False(move.isEat);
        Assert.Equal(0, Fill(Shown("eatprogress")));
        Assert.True(Fill(Shown("hp")) < 1);
        Assert.Equal(move.soundOff, move.soundBTImage.sprite);
        // Sound off sets every one of these sources to zero volume.
        Assert.All(new[] { move.GetComponent<AudioSource>(), move.ad1, move.ad3, move.adEvir, move.adAnimals, move.adWater1, move.adWater2 }, a => Assert.Equal(0, a.volume));
        Assert.EndsWith("scene=Menu", Run("tap Player Back\nwait 0.1\nshow").Trim());
    }

    [Fact]
    public void DrinkingAtWaterRefillsThirst()
    {
        // drinkbar is the button and drinkBar the fill bar; Shown matches names case-sensitively,
        // so they are told apart.
        Play(ToGame + "goto wc1\nwait 0.1\nshow drinkbar\nhold drinkbar\nwait 1.9\nshow drinkBar\nwait 6\nshow thr\nrelease drinkbar\nshow drinkBar\ngoto StartPos\nwait 0.1\nshow drinkbar");
        Assert.Contains("drinkbar active=True", output.ToString());
        Assert.Contains("drinkBar active=True scale=1,1,1 children=0 size=0,0 fill=0", output.ToString());
        Assert.Contains("fill=1", Shown("thr"));
        Assert.Contains("fill=0", Shown("drinkBar"));
        Assert.Contains("active=False", Shown("drinkbar"));
    }

    [Theory]
    [InlineData("pig")]
    [InlineData("goat")]
    [InlineData("bull")]
    [InlineData("dear")]
    [InlineData("wolf")]
    [InlineData("bear")]
    public void AttacksKillAnAnimalThatIsEatenBesideIt(string tag)
    {
        // Thirty seconds let the animals come near before the player jumps to one.
        Play(ToGame + "wait 30");
        GameObject animal = GameObject.FindGameObjectWithTag(tag);
        // Three attacks are enough to kill any of these animals, which then gives exp or a level.
        Run($"goto {tag}\n{Attack}{Attack}{Attack}wait 1\nshow eatButton hp");
        Items items = Find<Items>("GameManager");
        Assert.True(items.lv > 0 || items.exp > 0);
        Assert.Equal(tag == "pig" ? 1 : 0, Find<Task1>("GameManager").killPigsAmount);
        Assert.Equal(tag == "goat" ? 1 : 0, Find<Task7>("GameManager").killgoatsAmount);
        // A killed animal is checked to have four children.
        Assert.Equal(4, animal.transform.childCount);
        Assert.Contains("size=80,80", Shown("eatButton"));
        Assert.True(Fill(Shown("hp")) < 1);
        GameObject far = GameObject.FindGameObjectsWithTag(tag).First(a => a != animal);
        // A second animal is killed 20 units away so the test can check that eating takes only the
        // nearby one.
        far.transform.position = animal.transform.position + new Vector3(0, 0, 20);
        far.SendMessage("Hurted", 1000f);
        Run("hold eatButton\nwait 1\nshow hp\nrelease eatButton\nwait 1\nshow hug");
        // Eating restores hp to full and hunger to above 0.98.
        Assert.Contains("fill=1", Shown("hp"));
        Assert.True(Fill(Shown("hug")) > 0.98f);
        Assert.DoesNotContain(animal, GameObject.FindGameObjectsWithTag(tag));
        Assert.Contains(far, GameObject.FindGameObjectsWithTag(tag));
    }

    [Fact]
    public void FarAnimalWalksToPlayerAndFallenOneIsRemoved()
    {
        Play(ToGame);
        GameObject bear = GameObject.FindGameObjectWithTag("bear");
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        bear.transform.position = player.position + new Vector3(0, 0, 100);
        Run("wait 1");
        // Starting 100 units away, the bear closes about 0.6 units in one second.
        Assert.Equal(99.4f, Vector3.Distance(player.position, bear.transform.position), 1);
        // Dropped below the ground, the bear must be removed within 1.1 seconds.
        bear.transform.position = new Vector3(0, -20, 0);
        Run("wait 1.1");
        Assert.DoesNotContain(bear, GameObject.FindGameObjectsWithTag("bear"));
    }

    [Fact]
    public void ExpRaisesSeveralLevelsAtOnce()
    {
        Play(ToGame);
        // 100 exp from level 0 must reach level 3 in one call, leaving 25 exp stored.
        Find<Items>("GameManager").LevelUp(100);
        Run("wait 0.1\nshow lvtext exp");
        Assert.Contains("text=LV.3", Shown("lvtext"));
        // The slider's 0.714 is checked against the leftover exp of 25.
        Assert.Contains("value=0.714", Shown("exp"));
        Assert.Equal(3, PlayerPrefs.GetInt("PlayerLevel"));
        Assert.Equal(25, PlayerPrefs.GetInt("PlayerExp"));
    }

    [Fact]
    public void GameOverGivesCreditsOnceThenRestartsOrGoesBack()
    {
        // The extra second after `show` checks that credits are awarded only once.
        Play(ToGame + Die + "wait 1\nshow diePic credittxt BigGift\nwait 1", prefs: "PlayerLevel=3 GameCredits=10");
        Assert.Contains("active=True", Shown("diePic"));
        // Level 3 earns 4 credits, so 10 becomes 14, and the stored level resets to 0.
        Assert.Contains("scale=1,1,1 children=0 size=0,0 text=4", Shown("credittxt"));
        Assert.Contains("scale=0,0,0", Shown("BigGift"));
        Assert.Equal(14, PlayerPrefs.GetInt("GameCredits"));
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerLevel"));
        Run("tap GameManager ReStart\nwait 0.1\nshow diePic\ntap GameManager BackToMenu\nwait 0.1\nshow");
        Assert.Contains("active=False", Shown("diePic"));
        Assert.EndsWith("scene=Menu", output.ToString().Trim());
    }

    [Fact]
    public void AnimalsAreKeptAroundThePlayer()
    {
        Play(ToGame);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("bear").Length);
        Assert.All(new[] { "pig", "goat", "bull", "dear", "wolf" }, tag => Assert.Equal(3, GameObject.FindGameObjectsWithTag(tag).Length));
    }

    [Fact]
    public void BigGiftShowsOnDeathAndBuysWhenPaid()
    {
        // With heiBao "1" the big gift appears within half a second of death.
        Play(ToGame + Die + "wait 0.5\nshow BigGift", heiBao: "1");
        Assert.Contains("scale=1,1,1", Shown("BigGift"));
        PaySdk.paid = true;
        Run("tap Gift BuyGift\nshow BigGift");
        Assert.Contains("sdk: u3dToJava_msg 90", output.ToString());
        Assert.Contains("scale=0,0,0", Shown("BigGift"));
        // Paying after death adds 700 credits and hides the gift.
        Assert.Equal(700, PlayerPrefs.GetInt("GameCredits"));
    }

    [Fact]
    public void InGameGiftShowsEvery50SecondsAndCloses()
    {
        // After 50 seconds of play with heiBao "2" the in-game gift is showing.
        Play(ToGame + "wait 50\nshow GiftInGame\ntap GiftInGame CloseGift\nshow GiftInGame", heiBao: "2");
        Assert.Contains("GiftInGame active=True scale=1,1,1", output.ToString());
        Assert.Contains("scale=0,0,0", Shown("GiftInGame"));
    }
}
