/*
 * Drives a hold-to-drink control: pressing starts the player's eat animation and a hold timer, and
 * once the hold passes e seconds drinkBar fills at speed per second. Releasing clears the bar, the
 * timer and the animation. While drinkBar is full, Update sets thrProgress full.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DrinkListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image drinkBar;
    public Image thrProgress;
    public float speed = 0.2f;
    public float e = 2;
    private Animator anm;
    public bool isDrink;
    private float s;
    private bool isLongStart;
    private bool isPlayerPressDown;

    void Start()
    {
        anm = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
        drinkBar.fillAmount = 0;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPlayerPressDown = true;
        isDrink = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        drinkBar.fillAmount = 0;
        isLongStart = false;
        isPlayerPressDown = false;
        s = 0;
        anm.SetBool("eat", false);
        isDrink = false;
    }

    void Update()
    {
        LongPress();
        if (drinkBar.fillAmount >= 1)
        {
            // Image fillAmount is clamped to 0..1, so the increment just makes thrProgress full;
            // it repeats each frame until release zeroes drinkBar.
            thrProgress.fillAmount++;
        }
    }
    void LongPress()
    {
        if (isPlayerPressDown)
        {
            anm.SetBool("eat", true);
            s += Time.deltaTime;
            // With speed 0.2 and e 2, the bar starts after 2 seconds of holding and reaches 1
            // after 5 more, 7 seconds in all.
            if (s >= e)
            {
                isLongStart = true;
                drinkBar.fillAmount += speed * Time.deltaTime;
            }
        }
    }
}
