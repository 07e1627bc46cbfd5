using UnityEngine;

public class Task1 : MonoBehaviour
{
    public int killPigsAmount;
}
