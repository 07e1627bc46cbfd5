/*
 * Shows the splash image for two seconds in the FirstLoad scene, then hides it and loads Menu in
 * the background with activation held back. Update eases the slider toward the load progress and
 * prints it as a percent. Menu only activates once the bar reads 100% and MiliPay reports its SDK
 * is initialised.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FirstLoad : MonoBehaviour
{
    public Slider progressBar;
    private Image splash;
    public Text progressAmount;
    private AsyncOperation asOp;
    private float targetValue;
    private float loadSpeed=1;
    void Start()
    {
        splash = GameObject.Find("jkgg").GetComponent<Image>();
        progressBar.value = 0;
        if (SceneManager.GetActiveScene().name == "FirstLoad")
        {
            StartCoroutine(WaitSplash());
        }
    }
    IEnumerator AsyncLoad()
    {
        asOp = SceneManager.LoadSceneAsync("Menu");
        asOp.allowSceneActivation = false;
        yield return asOp;
        
    }
    void Update()
    {
        // asOp stays null until WaitSplash starts the load, so Update does nothing during the
        // splash.
        if (asOp == null)
        {
            return;
        }
        targetValue = asOp.progress;
        // With allowSceneActivation false Unity stops progress at 0.9, so 0.9 counts as loaded and
        // the bar aims for 1.
        if (asOp.progress>=0.9f)
        {
            targetValue = 1;
        }
        if (targetValue!= progressBar.value)
        {
            // Eases by a fraction of the gap: value 0, target 1, deltaTime 0.02 gives 0.02; the
            // snap below lets the bar land exactly on 1 so the 100 check passes.
            progressBar.value = Mathf.Lerp(progressBar.value,targetValue, Time.deltaTime*loadSpeed);       
            if (Mathf.Abs(progressBar.value-targetValue) < 0.01f)
            {
                progressBar.value = targetValue;
            }
        }
        progressAmount.text = ((int)(progressBar.value * 100)).ToString() + "%";
        // isInit is set by MiliPay.InitCallback, so without the SDK reply the bar can sit at 100%
        // and Menu never activates.
        if ((int)(progressBar.value * 100) == 100&&MiliPay.Instance.isInit)
        {
            asOp.allowSceneActivation = true;
        }
    }
    IEnumerator WaitSplash()
    {
        yield return new WaitForSeconds(2);
        splash.transform.localScale = Vector3.zero;
        StartCoroutine(AsyncLoad());
    }
}
