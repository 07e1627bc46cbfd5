// The start: plays Unity's part. It builds what each scene holds when SceneManager loads it (there are no scene
// files), loads FirstLoad, runs frames at a fixed step and reads commands from standard input, one a line.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    static void Main()
    {
        Start();
        Run(Console.In);
    }

    public static void Start()
    {
        Engine.Reset();
        ETCInput.Reset();
        SceneManager.scenes["FirstLoad"] = FirstLoadScene;
        SceneManager.scenes["Menu"] = MenuScene;
        SceneManager.scenes["Loading"] = () =>
        {
            Ui<LoadScene>("LoadScene");
            Ui<Slider>("rogressbar");
            Ui<Text>("progresstext");
        };
        SceneManager.scenes["GameScene"] = GameScene;
        SceneManager.LoadScene("FirstLoad");
        Engine.Step();
    }

    public static void Run(TextReader input)
    {
        for (string line; !Engine.quit && (line = input.ReadLine()) != null;)
            if (line.Trim() != "" && !line.TrimStart().StartsWith("#")) Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    static void Command(string[] c)
    {
        GameObject target = c.Length > 1 ? GameObject.Find(c[1]) ?? GameObject.FindGameObjectWithTag(c[1]) : null;
        switch (c[0])
        {
            case "wait":
                for (int i = (int)Math.Round(float.Parse(c[1]) / Time.deltaTime); i > 0 && !Engine.quit; i--) Engine.Step();
                break;
            case "tap" when target == null:
            case "goto" when target == null:
                Console.WriteLine("no " + c[1]);
                break;
            case "tap":
                if (c.Length > 2) target.SendMessage(c[2]);
                else target.GetComponent<Button>().onClick.Invoke();
                break;
            case "hold":
            case "release":
                ETCInput.SetButton(c[1], c[0] == "hold");
                if (c[0] == "hold") target?.GetComponent<IPointerDownHandler>()?.OnPointerDown(new PointerEventData());
                else target?.GetComponent<IPointerUpHandler>()?.OnPointerUp(new PointerEventData());
                break;
            case "axis":
                ETCInput.SetAxis(c[1], float.Parse(c[2]));
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(c[1]));
                break;
            case "goto":
                GameObject.FindGameObjectWithTag("Player").transform.position = target.transform.position;
                break;
            case "show":
                Console.WriteLine("scene=" + SceneManager.GetActiveScene().name);
                foreach (string name in c.Skip(1)) Console.WriteLine(Show(name));
                break;
            default:
                Console.WriteLine("unknown command " + c[0]);
                break;
        }
    }

    static string Show(string name)
    {
        GameObject g = GameObject.Find(name) ?? GameObject.FindGameObjectWithTag(name);
        if (g == null) return name + " active=False";
        string line = name + " active=True scale=" + g.transform.localScale + " children=" + g.transform.childCount;
        if (g.transform is RectTransform r) line += " size=" + r.sizeDelta;
        if (g.GetComponent<Text>() is Text t) line += " text=" + t.text;
        if (g.GetComponent<Image>() is Image i) line += " fill=" + i.fillAmount.ToString("0.###");
        if (g.GetComponent<Slider>() is Slider s) line += " value=" + s.value.ToString("0.###");
        return line;
    }

    static void FirstLoadScene()
    {
        new GameObject("MiliPay", typeof(MiliPay));
        Fill(Ui<FirstLoad>("FirstLoad"));
        Ui<Image>("jkgg");
    }

    static void MenuScene()
    {
        Menu menu = Ui<Menu>("Menu");
        menu.quitGift = Ui<GiftQuitGame>("quitGift").gameObject;
        menu.zhuazi = Ui("zhuazi").AsPrefab();
        menu.lackNotice = Ui<LackGoldsNotice>("lackNotice").gameObject.AsPrefab();
        menu.lackNoticePos = Ui("lackPos");
        Fill(menu);
        foreach (string name in new[] { "shop", "LvUpBG", "SevenDayLogon", "NoticeUI_BG" }) Ui(name);
        foreach (string name in new[] { "lvhp", "lvthir", "lvhug", "lvep" }) Ui<Text>(name);
        Ui<GameUIManager>("GameUIManager");
    }

    static void GameScene()
    {
        Box("ground", new Vector3(0, -0.5f, 0), new Vector3(1000, 1, 1000), false);
        Box("wc1", new Vector3(100, 0, 100), new Vector3(10, 2, 10), true);
        Box("wc2", new Vector3(-100, 0, -100), new Vector3(10, 2, 10), true);
        foreach (string tag in new[] { "hp", "thr", "hug", "ep", "eatprogress" }) Ui<Image>(tag).gameObject.tag = tag;
        foreach (string name in new[] { "eatButton", "drinkBar" }) Ui<Image>(name);
        foreach (string name in new[] { "lvtext", "expaddtext" }) Ui<Text>(name);
        Ui<Slider>("exp");
        DrinkListener drink = Ui<DrinkListener>("drinkbar");
        drink.gameObject.tag = "drinkbar";
        drink.drinkBar = GameObject.Find("drinkBar").GetComponent<Image>();
        drink.drinkBar.transform.parent = drink.transform;
        drink.thrProgress = GameObject.Find("thr").GetComponent<Image>();

        GameObject player = Box("Player", Vector3.zero, new Vector3(1, 2, 1), false, typeof(Move), typeof(Animator), typeof(AudioSource), typeof(Rigidbody));
        player.tag = "Player";
        Move move = player.GetComponent<Move>();
        move.StartPos = Enumerable.Range(0, 4).Select(i => new GameObject("StartPos")).ToArray();
        for (int i = 0; i < 4; i++) move.StartPos[i].transform.position = new Vector3(i / 2 * 30, 0, i % 2 * 30);
        move.eatProgressBar = GameObject.Find("eatprogress").GetComponent<Image>();
        move.walk = new AudioClip { length = 0.5f };
        move.atkclip = new AudioClip { length = 0.3f };
        Fill(move);

        GameObject manager = new GameObject("GameManager", typeof(Items), typeof(RandomSpawn), typeof(Task1), typeof(Task7));
        Fill(manager.GetComponent<Items>()).credittxt.transform.localScale = Vector3.zero;
        RandomSpawn spawn = manager.GetComponent<RandomSpawn>();
        spawn.player = player;
        GameObject hit = Ui<Text>("hitvalue").gameObject.AsPrefab();
        spawn.pig = Animal("pig", typeof(Pig), typeof(DetPig), "pigatk", hit);
        spawn.goat = Animal("goat", typeof(Goat), typeof(DectGoat), "goatatk", hit);
        spawn.bull = Animal("bull", typeof(Bull), typeof(DectBull), "atk", hit);
        spawn.dear = Animal("dear", typeof(Dear), typeof(DectDear), "atk", hit);
        spawn.wolf = Animal("wolf", typeof(Wolf), typeof(DectWolf), "atk", hit);
        spawn.bear = Animal("bear", typeof(AnimalHP), typeof(Detect), "atk", hit);
        Fill(Ui<Gift>("Gift"));
        Ui<GiftInGame>("GiftInGame");
    }

    // an animal prefab: its bool for attacking leads to the state "attack"; a child trigger holds its detector
    static GameObject Animal(string tag, Type script, Type detector, string attack, GameObject hit)
    {
        GameObject animal = Box(tag, Vector3.zero, new Vector3(2, 2, 2), false, script, typeof(Animator), typeof(Rigidbody), typeof(HitMove));
        animal.tag = tag;
        animal.GetComponent<Animator>().states[attack] = "attack";
        animal.GetComponent<HitMove>().hitPref = hit;
        Box("detector", Vector3.zero, new Vector3(6, 2, 6), true, detector).transform.parent = animal.transform;
        return animal.AsPrefab();
    }

    static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger, params Type[] components)
    {
        GameObject g = new GameObject(name, components.Append(typeof(BoxCollider)).ToArray());
        g.transform.position = position;
        g.GetComponent<BoxCollider>().size = size;
        g.GetComponent<BoxCollider>().isTrigger = trigger;
        return g;
    }

    static GameObject Ui(string name) => new GameObject(name, typeof(RectTransform));
    static T Ui<T>(string name) where T : Component, new() => Ui(name).AddComponent<T>();

    // the component's empty public object fields get objects named after them
    static T Fill<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.GetValue(c) == null))
            if (f.FieldType == typeof(GameObject)) f.SetValue(c, Ui(f.Name));
            else if (f.FieldType.IsSubclassOf(typeof(Component))) f.SetValue(c, new GameObject(f.Name, typeof(RectTransform), f.FieldType).GetComponent(f.FieldType));
            else if (f.FieldType.IsSubclassOf(typeof(UnityEngine.Object))) f.SetValue(c, Activator.CreateInstance(f.FieldType));
        return c;
    }
}
