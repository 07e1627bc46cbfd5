/*
 * A pig that walks toward the player while it is 44 or more units away. It turns to face the
 * player and starts its attack animation when hurt. While its attack state plays, it drains the
 * player's health bar once per hitInterval. At 0 HP it dies once, adds a kill to every Task1, and
 * becomes edible. It grants its experience on the next hit tick. If the player eats it within
 * distance, it fills hunger and is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
public class Pig : MonoBehaviour
{
    Animator anm;
    public bool isDie;

    public bool canBeEat;
    GameObject player;
    
    public float fspeed = 0.6f;
    public float Hp = 150.0f;
    float hitTimer;
    bool canhit = false;
    bool isplayatk;
    /// <summary>
    /// Range used both by the player's attack and by the eating check.
    /// </summary>
    public float distance=5;

    private bool canplay = true;

    Items items;
    /// <summary>
    /// Rolled once in Start as 10 plus 0 to 4, so it is between 10 and 14.
    /// </summary>
    int pigdieExp;
    Text expaddtext;

    bool canAddPlayerExp=true;
    float hitInterval = 1;
    // Start is called before the first frame update
    void Start()
    {
        pigdieExp = 10 + Random.Range(0, 5);
        anm = GetComponent<Animator>();
        items = GameObject.Find("GameManager").GetComponent<Items>();
        expaddtext = GameObject.Find("expaddtext").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // The player is looked up every frame, and Hurted uses this cached reference.
        player = GameObject.FindGameObjectWithTag("Player");
        float dis= Vector3.Distance(player.transform.position, transform.position);
        isplayatk = anm.GetCurrentAnimatorStateInfo(0).IsName("attack");
        if (dis >= distance)
        {
            anm.SetBool("pigatk", false);
        }
        if (!isDie && dis >= 44)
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
            Destroy(gameObject, 1f);
        }
        // Any fall below y = -10 schedules destruction, which also covers the -30 check above.
        if (transform.position.y < -10)
        {
            Destroy(gameObject, 1f);
        }
        if (Hp <= 0)
        {
            isDie = true;
            canBeEat = true;
            GetComponent<BoxCollider>().isTrigger = true;
            GetComponent<Rigidbody>().useGravity = false;
            // The once-only death actions (kill count and death trigger) are guarded by canplay.
            // The collider and gravity changes above repeat every frame while dead.
            if (canplay)
            {
                foreach (Task1 t in FindObjectsOfType<Task1>())
                {
                    t.killPigsAmount++;
                }
                anm.SetTrigger("die");
                canplay = false;
            }
            
        }
        // This runs every frame until the delayed destroy takes effect, refilling hunger each
        // time.
        if (player.GetComponent<Move>().isEat && canBeEat == true && dis <= distance)
        {
            GameObject.FindGameObjectWithTag("hug").GetComponent<Image>().fillAmount += 1;
            Destroy(gameObject, 0.8f);
        }

        hitTimer += Time.deltaTime;
        if (hitTimer >= hitInterval)
        {
            canhit = true;
            hitTimer = 0;
            // canhit is always true here. Damage depends only on the attack animation state being
            // active when the timer fires.
            if (isplayatk&&canhit)
                GameObject.FindGameObjectWithTag("hp").GetComponent<Image>().fillAmount -= 0.04f;

            if (Hp <= 0)
            {
                // Experience is given on the first timer tick after death, and only once.
                if(canAddPlayerExp)
                items.LevelUp(pigdieExp );
                canAddPlayerExp = false;
            }
        }
    }


    /// <summary>
    /// Hits on a dead pig are ignored.
    /// </summary>
    public void Hurted(float hit)
    {
        if (!isDie)
        {
            Hp -= hit ;
            transform.LookAt(player.transform);
            anm.SetBool("pigatk", true);
           
        }
        
    }
}
