using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
[Serializable]
public class PlayerData
{
    public Basedata basedata;
}

[Serializable]
public class Basedata
{
    public int Gold;
    public int LvWeapon;
    public int LvHp;
    public string TimeDate;
    public int GetADCountM;
    public int GetADCountF;
}

public class LackGoldsNotice : MonoBehaviour
{
    void Update()
    {
        Destroy(gameObject, 1);
    }
}
