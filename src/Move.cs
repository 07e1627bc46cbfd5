/*
 * Controls the player character through ETCInput buttons and axes. Hunger, thirst, energy and
 * health are not kept in fields; they live in the fillAmount of UI Images found by tag. Update
 * drains hunger and thirst every frame and marks the player dead when health, thirst or hunger
 * reaches 0. After death it stops reading input. The drain rates come from PlayerPrefs levels and
 * are recomputed every frame, so upgrades bought in the menu slow the drain. Atk damages every
 * Pig, Goat and AnimalHP in range, and Pig reads isEat to know when it is being eaten.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Move : MonoBehaviour
{
    public GameObject[] StartPos;
    /// <summary>
    /// FixedUpdate re-enables attacking once atkS reaches atkInterval seconds. atkAmount is the
    /// damage passed to each target hit.
    /// </summary>
    public float atkInterval=1;
    public float atkAmount=50;
    private float atkS;
    bool canAtk = true;

    AudioSource ad;
    public AudioSource ad1;
    public AudioSource ad3;
    public AudioSource adEvir;
    public AudioSource adAnimals;
    public AudioSource adWater1;
    public AudioSource adWater2;
    public AudioClip walk;
    public AudioClip atkclip;

    
    /// <summary>
    /// Set while the eat button is held with a full eat progress bar. Pig checks it to be consumed.
    /// </summary>
    public bool isEat;
    public float hpAddAmount =0.1f;
    public float margin=0.5f;
    bool canPlay = true;

    Animator anm;
    /// <summary>
    /// The curHug, curEp and curThirsty fields only mirror bar values after some changes. Game
    /// logic reads the Image fill amounts instead.
    /// </summary>
    float hp = 1;

    public float foodAmount=0.2f;
    GameObject drinkPic;
    public  bool isDie;
    public bool isCreep;
    
    //饥饿度
    float curHug;
    public float HugReduceAmount;
    //精力度
    float curEp;
    public float EpReduceAmount;
    public float EpAddAmount=0.1f;
    //口渴度
    float curThirsty;
    public float thirstyReduceAmount;
    public float thirstyAddAmount=1;
    //血量
    float curHp;
    Image hpBar;

    public Image eatProgressBar;
    /// <summary>
    /// Tracks which state SoundControll switches to next. It starts with sound on.
    /// </summary>
    bool isSoundOn=true;
    public Sprite soundOn, soundOff;
    public Image soundBTImage;
    /// <summary>
    /// Makes sure the death message goes out only once.
    /// </summary>
    bool canOutPut=true;

    public bool isRun;
    // Start is called before the first frame update
    void Start()
    {

        // Random.Range with int bounds excludes the upper bound, so x is 0 to 3. StartPos needs at
        // least four entries.
        int x = UnityEngine.Random.Range(0, 4);
        transform.position = StartPos[x].transform.position;
        eatProgressBar.fillAmount = 0;
        // The rate is divided by 50 plus the player level plus the property level. At levels 0 and
        // 0, hunger drains 0.5 / 50 = 0.01 per second, so a full bar lasts 100 s. At levels 10 and
        // 10 it drains 0.5 / 70 ≈ 0.0071 per second, about 140 s. Running drains energy at 10 / 50
        // = 0.2 per second, so a full bar lasts 5 s.
        HugReduceAmount = 0.5f / (50 + PlayerPrefs.GetInt("PlayerLevel") + PlayerPrefs.GetInt("PlayerHugLv"));
        EpReduceAmount = 10f / (50 + PlayerPrefs.GetInt("PlayerLevel") + PlayerPrefs.GetInt("PlayerEpLv"));
        thirstyReduceAmount = 0.5f / (50 + PlayerPrefs.GetInt("PlayerLevel") + PlayerPrefs.GetInt("PlayerThirstyLv"));
        ad = GetComponent<AudioSource>();
        anm = GetComponent<Animator>();
        drinkPic = GameObject.FindGameObjectWithTag("drinkbar");
        drinkPic.SetActive(false);
        hpBar = GameObject.FindGameObjectWithTag("hp").GetComponent<Image>(); 
    }
    bool IsGrounded()
    {
        // The player counts as grounded if a downward ray from the pivot hits anything within
        // margin units.
        return Physics.Raycast(transform.position, -Vector3.up, margin);
    }

    private void FixedUpdate()
    {
        // In FixedUpdate, Time.deltaTime returns the fixed step. The timer keeps running between
        // attacks and is not reset when an attack happens. So the next attack can come anywhere
        // from just after the last one to a full atkInterval later.
        atkS += Time.deltaTime;
        if (atkS >=atkInterval)
        {
            canAtk = true;
            
            atkS = 0;
        }
    }

    private void Update()
    {
 
        // Recomputed every frame so that changed PlayerPrefs levels apply without a restart.
        HugReduceAmount = 0.5f / (50 + PlayerPrefs.GetInt("PlayerLevel") + PlayerPrefs.GetInt("PlayerHugLv"));
        EpReduceAmount = 10f / (50 + PlayerPrefs.GetInt("PlayerLevel") + PlayerPrefs.GetInt("PlayerEpLv"));
        thirstyReduceAmount = 0.5f / (50 + PlayerPrefs.GetInt("PlayerLevel") + PlayerPrefs.GetInt("PlayerThirstyLv"));
        HugHit();
        
        ThirstyReduce();
        
        // Image.fillAmount is clamped to 0 to 1, so an emptied bar reads exactly 0 here.
        if (hpBar.fillAmount<=0|| GameObject.FindGameObjectWithTag("thr").GetComponent<Image>().fillAmount <= 0 || GameObject.FindGameObjectWithTag("hug").GetComponent<Image>().fillAmount <= 0)
        {
            isDie = true;
        }
        if (isDie)
        {
            // Sent only when HeiBao is "0", and only once thanks to canOutPut. PlayDie runs every
            // frame, but it fires the trigger only once.
            if (MiliPay.Instance.HeiBao == "0" && canOutPut)
            {
                MiliPay.Instance.u3dToJava_msg("100");
                canOutPut = false;
            }
               
            PlayDie();
            return;
        }
        // Q and E are keyboard shortcuts. Q feeds foodAmount of hunger, and E deals a 0.3 hit.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            EatFood();
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            BeHited(0.3f);
        }
        if (IsGrounded())
        {
            if (ETCInput.GetAxis("Vertical") != 0)
            {
                anm.SetBool("Idle", true);
            }

        }
      
        if (ETCInput.GetAxis("Vertical") != 0 || ETCInput.GetAxis("Horizontal") != 0)
        {
            // The walk clip restarts only when the source is idle. Holding run skips it, and the
            // pitch then follows the run check below.
            if (!ETCInput.GetButton("runButton"))
            {
                if (!ad.isPlaying)
                {
                    ad.PlayOneShot(walk);
                    ad.pitch = 0.6f;
                }
            }
            
        }
        // Running needs at least 0.01 energy. Otherwise the pitch and isRun fall back to walking.
        if (ETCInput.GetButton("runButton") && GameObject.FindGameObjectWithTag("ep").GetComponent<Image>().fillAmount >= 0.01f)
        {
          
                ad.pitch = 1.6f;
                isRun = true;
        }
            
        else
        {
            ad.pitch = 0.6f;
            isRun = false;
        }
           

        // With no movement input the walk animation stops and any footstep sound is cut off.
        if (ETCInput.GetAxis("Vertical") == 0 && ETCInput.GetAxis("Horizontal") == 0)
        {
            anm.SetBool("walk", false);
            ad.Stop();
        }
        else
        {
            anm.SetBool("walk", true);

        }
        if (ETCInput.GetButtonDown("jumpButton"))
        {
         
            Jump();
           

        }
        else
        {
            anm.SetBool("jump", false);
        }

        if (ETCInput.GetButton("creepButton"))
        {
            Creep();
            isCreep = true;

        }
        else
        {
            isCreep = false;
            anm.SetBool("creep", false);
        }
       
        // An attack needs the button press, at least 0.1 energy and a finished cooldown. It costs
        // 0.1 energy and blocks further attacks until FixedUpdate's timer fires again.
        if (ETCInput.GetButtonDown("atkButton") && (GameObject.FindGameObjectWithTag("ep").GetComponent<Image>().fillAmount >= 0.1)&&canAtk==true)
        {
            Atk();
            GameObject.FindGameObjectWithTag("ep").GetComponent<Image>().fillAmount -= 0.1f;
            canAtk = false;
            if (!ad1.isPlaying)
            {
                ad1.PlayOneShot(atkclip);
            }
        }
        else
        {
            anm.SetBool("atk", false);

        }

        // Eating works only while something else has given eatProgressBar a nonzero scale. The bar
        // fills at 1.1 per second, so it is full after about 0.91 s. From then on, every held
        // frame sets health to full (clamped) and isEat to true.
        if (ETCInput.GetButton("eatButton") && eatProgressBar.rectTransform.localScale != Vector3.zero)
        {
            Eat();
            eatProgressBar.fillAmount += 1.1f * Time.deltaTime;
            if (eatProgressBar.fillAmount >= 1)
            {

                GameObject.FindGameObjectWithTag("hp").GetComponent<Image>().fillAmount += 1;
                isEat = true;
            }
        }
        else
        {
            anm.SetBool("eat", false);
            isEat = false;

        }
        // Releasing the button empties the progress bar, so a new meal starts from zero.
        if (ETCInput.GetButtonUp("eatButton"))
        {
            eatProgressBar.fillAmount = 0;
        }
     
        // Holding run with forward input moves 7 units per second and drains energy. In every
        // other case energy regains EpAddAmount per second, which at 0.1 refills an empty bar in
        // 10 s.
        if (ETCInput.GetButton("runButton") && ETCInput.GetAxis("Vertical") > 0)
        {
            anm.SetBool("run", true);
            transform.Translate(Vector3.forward * 7 * Time.deltaTime);
            RunReduce();
        }
        else if (ETCInput.GetButton("runButton") && ETCInput.GetAxis("Vertical") <0)
        {

            anm.SetBool("run", false);
            GameObject.FindGameObjectWithTag("ep").GetComponent<Image>().fillAmount += EpAddAmount * Time.deltaTime;
            
        }
        else
        {
            anm.SetBool("run", false);
            GameObject.FindGameObjectWithTag("ep").GetComponent<Image>().fillAmount += EpAddAmount * Time.deltaTime;

        }
        // With energy at 0, the forward run above still applies, and this pushes back 5 units per
        // second. The net speed is then 7 − 5 = 2 units per second.
        if (ETCInput.GetButton("runButton") && ETCInput.GetAxis("Vertical") >0&&GameObject.FindGameObjectWithTag("ep").GetComponent<Image>().fillAmount<=0)
        {
            transform.Translate(Vector3.back * 5 * Time.deltaTime);
            anm.SetBool("run", false);
        }
    }

    public void Jump()
    {
        anm.SetBool("jump", true);
    }
    public void Atk()
    {
        anm.SetBool("atk", true);
        // Each target checks the distance against its own distance field, not the player's. Every
        // hit target needs a HitMove component.
        foreach (Pig p in FindObjectsOfType<Pig>())
            if (Vector3.Distance(transform.position, p.transform.position) <= p.distance) { p.Hurted(atkAmount); p.GetComponent<HitMove>().HitM(); }
        foreach (Goat g in FindObjectsOfType<Goat>())
            if (Vector3.Distance(transform.position, g.transform.position) <= g.distance) { g.Hurted(atkAmount); g.GetComponent<HitMove>().HitM(); }
        foreach (AnimalHP a in FindObjectsOfType<AnimalHP>())
            if (Vector3.Distance(transform.position, a.transform.position) <= a.distance) { a.Hurted(atkAmount); a.GetComponent<HitMove>().HitM(); }
    }

    public void Eat()
    {
        anm.SetBool("eat", true);
    }

    public void Creep()
    {
        anm.SetBool("creep", true);
    }
    /// <summary>
    /// Called each frame from Update. It drains hunger by HugReduceAmount per second.
    /// </summary>
    public void HugHit()
    {
        GameObject.FindGameObjectWithTag("hug").GetComponent<Image>().fillAmount -= HugReduceAmount * Time.deltaTime;
        curHug = GameObject.FindGameObjectWithTag("hug").GetComponent<Image>().fillAmount;
    }
    public void EatFood()
    {
        GameObject.FindGameObjectWithTag("hug").GetComponent<Image>().fillAmount += foodAmount;
        curHug = GameObject.FindGameObjectWithTag("hug").GetComponent<Image>().fillAmount;
    }

    public void RunReduce()
    {
        GameObject.FindGameObjectWithTag("ep").GetComponent<Image>().fillAmount -= EpReduceAmount * Time.deltaTime;
        curEp = GameObject.FindGameObjectWithTag("ep").GetComponent<Image>().fillAmount;
    }

    public void ThirstyReduce()
    {
        GameObject.FindGameObjectWithTag("thr").GetComponent<Image>().fillAmount -= thirstyReduceAmount * Time.deltaTime;
    }
    public void HPAdd()
    {
        GameObject.FindGameObjectWithTag("hp").GetComponent<Image>().fillAmount += hpAddAmount*Time.deltaTime;
    }
    
    /// <summary>
    /// The drink prompt is shown while the player is inside a trigger named wc1 or wc2 and hidden
    /// on leaving it.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.transform.name == "wc2" || other.transform.name == "wc1")
        {
            drinkPic.SetActive(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.name == "wc2" || other.transform.name == "wc1")
        {
            drinkPic.SetActive(false);
        }
    }

    /// <summary>
    /// Damage shrinks as levels rise, by a factor of 50 / (50 + player level + HP level). A 0.3 hit
    /// stays 0.3 at total level 0 and drops to 0.15 at total level 50.
    /// </summary>
    public void BeHited(float hitAmount)
    {
        hpBar.fillAmount -= hitAmount* (50f/(50 + PlayerPrefs.GetInt("PlayerLevel") + PlayerPrefs.GetInt("PlayerHpLv")));
    }
    public void PlayDie()
    {
        if (canPlay)
        {
            isDie = true;
            anm.SetTrigger("die");
            canPlay = false;
        }

    }

    public void Howl()
    {
        anm.SetTrigger("howl");
        if(!ad3.isPlaying)
        {
            ad3.Play();
        }
    }

    public void Back()
    {
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Toggles all seven audio sources between volume 0 and 1 and swaps the button sprite to match.
    /// </summary>
    public void SoundControll()
    {
        if (isSoundOn)
        {
            soundBTImage.sprite = soundOff;
            isSoundOn = false;
            
            ad.volume = 0;
            ad1.volume = 0;
            ad3.volume = 0;
            adEvir.volume = 0;
            adAnimals.volume = 0;
            adWater1.volume = 0;
            adWater2.volume = 0;
        }
        else
        {
            soundBTImage.sprite = soundOn;
            isSoundOn=true;

            ad.volume = 1;
            ad1.volume = 1;
            ad3.volume = 1;
            adEvir.volume = 1;
            adAnimals.volume = 1;
            adWater1.volume = 1;
            adWater2.volume = 1;
        }
        
    }
}
