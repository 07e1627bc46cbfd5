/*
 * Opens and closes the seven-day sign-in panel, and after closing it shows the notice panel when
 * the SDK's HeiBao value is not "0".
 */
using UnityEngine;

public class GameUIManager : MonoBehaviour
{
    private GameObject SevenDayLogon;
    private GameObject Notice;

    // Use this for initialization
    void Start()
    {
        SevenDayLogon = GameObject.Find("SevenDayLogon");
        Notice = GameObject.Find("NoticeUI_BG");
        // The notice is found before being deactivated, since GameObject.Find cannot return an
        // inactive object.
        Notice.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OpenSevendaysSign()
    {
        SevenDayLogon.SetActive(true);
    }

    public void CloseSevendaysSign()
    {
        SevenDayLogon.SetActive(false);
        if(MiliPay.Instance.HeiBao!= "0")
        {
            Notice.SetActive(true);
        }

    }

}
