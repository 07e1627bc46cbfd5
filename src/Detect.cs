/*
 * Shows the eat button and eat progress bar while the player stays inside this trigger and the
 * parent AnimalHP reports death, hiding both on exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Detect : MonoBehaviour
    {
        private GameObject player;
        private Image eatBt;
        private Image eatBar;
        void Start()
        {
            eatBt = GameObject.Find("eatButton").GetComponent<Image>();
            eatBt.rectTransform.sizeDelta = Vector2.zero;
            eatBar = GameObject.FindGameObjectWithTag("eatprogress").GetComponent<Image>();
            eatBar.rectTransform.localScale = Vector3.zero;
        }

        private void OnTriggerStay(Collider other)
        {
        // Works for any animal carrying AnimalHP; an object with no AnimalHP on itself or a parent
        // gets null here instead of a flag.
        if (other.tag == "Player"&&GetComponentInParent<AnimalHP>().isDie==true)
            {
                eatBar.rectTransform.localScale = Vector3.one;
                eatBt.rectTransform.sizeDelta = new Vector2(80, 80);
            }
        }
        private void OnTriggerExit(Collider other)
        {
            if (other.tag == "Player")
            {
                eatBt.rectTransform.sizeDelta = Vector2.zero;
                eatBar.rectTransform.localScale = Vector3.zero;
            }
        }
    }
