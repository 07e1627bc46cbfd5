using UnityEngine;
using UnityEngine.UI;
public class AnimalHP : MonoBehaviour
{
    Animator anm;
    public bool isDie;

    public bool canBeEat;
    GameObject player;

    public float fspeed = 0.6f;
    public float Hp = 150.0f;
    float hitTimer;
    bool isplayatk;
    public float distance = 5;

    private bool canplay = true;

    Items items;
    int animaldieExp;

    bool canAddPlayerExp = true;
    float hitInterval = 1;
    // Start is called before the first frame update
    void Start()
    {
        animaldieExp = 20 + Random.Range(0, 5);
        anm = GetComponent<Animator>();
        items = GameObject.Find("GameManager").GetComponent<Items>();
    }

    // Update is called once per frame
    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        float dis = Vector3.Distance(player.transform.position, transform.position);
        isplayatk = anm.GetCurrentAnimatorStateInfo(0).IsName("attack");
        if (dis >= distance)
        {
            anm.SetBool("atk", false);
        }
        if (!isDie && dis >= 40)
        {
            transform.Translate(Vector3.forward * fspeed * Time.deltaTime);
            transform.LookAt(player.transform);
            anm.SetBool("walk", true);
        }
        else
        {
            anm.SetBool("walk", false);
        }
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
            if (canplay)
            {
                anm.SetTrigger("die");
                canplay = false;
            }
        }
        if (player.GetComponent<Move>().isEat && canBeEat && dis <= distance)
        {
            GameObject.FindGameObjectWithTag("hug").GetComponent<Image>().fillAmount += 1;
            Destroy(gameObject, 0.8f);
        }

        hitTimer += Time.deltaTime;
        if (hitTimer >= hitInterval)
        {
            hitTimer = 0;
            if (isplayatk)
                GameObject.FindGameObjectWithTag("hp").GetComponent<Image>().fillAmount -= 0.04f;

            if (Hp <= 0 && canAddPlayerExp)
            {
                items.LevelUp(animaldieExp);
                canAddPlayerExp = false;
            }
        }
    }

    public void Hurted(float hit)
    {
        if (!isDie)
        {
            Hp -= hit;
            transform.LookAt(player.transform);
            anm.SetBool("atk", true);
        }
    }
}
