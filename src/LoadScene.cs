/*
 * In the Loading scene loads GameScene in the background with activation held back, eases the
 * slider toward the load progress, prints it as a percent and lets the scene activate once the bar
 * reads 100%.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    Slider progressBar;
    Text progressAmount;
    AsyncOperation asOp;
    private float targetValue;
    private float loadSpeed = 1;
    void Start()
    {
        progressBar = GameObject.Find("rogressbar").GetComponent<Slider>();
        progressAmount = GameObject.Find("progresstext").GetComponent<Text>();
        progressBar.value = 0;
        if (SceneManager.GetActiveScene().name == "Loading")
        {
            // StartCoroutine runs AsyncLoad up to its first yield right away, so asOp is already
            // set when the first Update reads it.
            StartCoroutine(AsyncLoad());
        }
    }
    IEnumerator AsyncLoad()
    {
        asOp = SceneManager.LoadSceneAsync("GameScene");
        asOp.allowSceneActivation = false;
        yield return asOp;

    }
    void Update()
    {
        targetValue = asOp.progress;
        // Progress stops at 0.9 while activation is held, so that value counts as complete and the
        // bar aims for 1.
        if (asOp.progress >= 0.9f)
        {
            targetValue = 1;
        }
        if (targetValue != progressBar.value)
        {
            // Each frame closes a deltaTime share of the gap: value 0.5, target 1, deltaTime 0.02
            // gives 0.51.
            progressBar.value = Mathf.Lerp(progressBar.value, targetValue, Time.deltaTime * loadSpeed);
            // Without this snap the eased value would only approach the target, and the 100 check
            // would never pass.
            if (Mathf.Abs(progressBar.value - targetValue) < 0.01f)
            {
                progressBar.value = targetValue;
            }
        }
        progressAmount.text = ((int)(progressBar.value * 100)).ToString() + "%";
        if ((int)(progressBar.value * 100) == 100)
        {
            asOp.allowSceneActivation = true;
        }
    }
}
