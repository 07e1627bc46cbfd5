using UnityEngine;

public class Task7 : MonoBehaviour
{
    public int killgoatsAmount;
}
