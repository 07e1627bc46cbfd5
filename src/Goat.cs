/*
 * Chases the player, takes damage through Hurted and dies at zero Hp, raising the kill count on
 * every Task7 once. While its attack state plays it drains the player's hp bar once per second. A
 * dead goat within range of an eating player fills the hug bar and is destroyed. Exp goes to Items
 * once after death.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Goat : MonoBehaviour
{
    private Animator anm;
    public bool isDie;
    public bool canBeEat;
    private GameObject player;
    private bool isplayatk;
    public float fspeed = 0.6f;
    public float Hp = 150;
    private bool canplay = true;
    /// <summary>
    /// Range used both to drop the attack flag and to let the player eat the corpse.
    /// </summary>
    public float distance = 5;
    bool canhit;
    float hitTimer;
    float hitInterval = 1;
    Items items;
    int goatdieExp;
    private Text expaddtext;//获得经验值的文本
    private bool canAddPlayerExp = true;
    // Use this for initialization
    void Start()
    {
        // Integer Random.Range excludes its upper bound, so the reward is 15 to 19.
        goatdieExp = 15 + UnityEngine.Random.Range(0, 5);
        anm = GetComponent<Animator>();
        items = GameObject.Find("GameManager").GetComponent<Items>();
        expaddtext = GameObject.Find("expaddtext").GetComponent<Text>();
    }
    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        float dis = Vector3.Distance(player.transform.position, transform.position);
        // True while animator layer 0 is in the state named "attack"; the timed block below
        // damages the player only then.
        isplayatk = anm.GetCurrentAnimatorStateInfo(0).IsName("attack");
        if (dis >= distance)
        {
            anm.SetBool("goatatk", false);
        }

        // Moves along the goat's current forward before turning, so each step uses the previous
        // frame's facing; within 34 units it stands still.
        if (isDie == false && dis >= 34)
        {
            transform.Translate(Vector3.forward * fspeed * Time.deltaTime);
            transform.LookAt(player.transform);
            anm.SetBool("walk", true);
        }
        else
        {
            anm.SetBool("walk", false);
        }
        if (transform.position.y < -30)
        {
            Destroy(gameObject, 1);
        }
        if (transform.position.y < -10)
        {
            Destroy(gameObject, 1);
        }

        // Runs every frame once Hp is spent; canplay limits the kill count and die trigger to
        // once. The trigger collider and disabled gravity stop the body colliding or falling.
        if (Hp <= 0)
        {
            isDie = true;
            canBeEat = true;
            GetComponent<BoxCollider>().isTrigger = true;
            GetComponent<Rigidbody>().useGravity = false;
            if (canplay)
            {
                foreach (Task7 t in FindObjectsOfType<Task7>())
                {
                    t.killgoatsAmount++;
                }
                anm.SetTrigger("die");
                canplay = false;
            }
        }

        // Runs each frame until destruction lands 0.8 seconds later, and the hug bar's fillAmount
        // is clamped at 1.
        if (player.GetComponent<Move>().isEat && canBeEat && dis <= distance)
        {
            GameObject.FindGameObjectWithTag("hug").GetComponent<Image>().fillAmount++;
            Destroy(gameObject, 0.8f);
        }
        // Once per second: at 0.04 per hit, a full hp bar empties after 25 hits, 25 seconds of
        // attacking.
        hitTimer += Time.deltaTime;
        if (hitTimer >= hitInterval)
        {
            canhit = true;
            hitTimer = 0;
            if (isplayatk && canhit)
            {
                GameObject.FindGameObjectWithTag("hp").GetComponent<Image>().fillAmount -= 0.04f;
            }
            if (Hp <= 0)
            {
                // canAddPlayerExp makes the reward a one-time grant, on the first tick after
                // death.
                if (canAddPlayerExp)
                {
                    items.LevelUp(goatdieExp);
                }
                canAddPlayerExp = false;
            }
        }
    }
    /// <summary>
    /// Damage is ignored once dead; the goat turns to the player and sets goatatk, which Update
    /// clears when the player is at least distance away.
    /// </summary>
    public void Hurted(float hit)
    {
        if (isDie == false)
        {
            Hp -= hit;

            transform.LookAt(player.transform);
            anm.SetBool("goatatk", true);
        }
    }
}
