/*
 * Shows the shared eat button and eat progress bar while a Player-tagged collider stays in this
 * trigger and the parent Bull is dead, and hides both again when that collider leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DectBull : MonoBehaviour
{
    private GameObject player;
    private Image eatBt;
    private Image eatBar;
    void Start()
    {
        // Hiding uses zero size or scale rather than SetActive, so the objects stay active and
        // GameObject.Find in other detectors' Start can still reach them.
        eatBt = GameObject.Find("eatButton").GetComponent<Image>();
        eatBar = GameObject.FindGameObjectWithTag("eatprogress").GetComponent<Image>();
        eatBt.rectTransform.sizeDelta = Vector2.zero;
        eatBar.rectTransform.localScale = Vector3.zero;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && GetComponentInParent<Bull>().isDie==true)
        {
            eatBt.rectTransform.sizeDelta = new Vector2(80, 80);
            eatBar.rectTransform.localScale = Vector3.one;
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
