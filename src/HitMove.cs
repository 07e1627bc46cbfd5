using UnityEngine;

public class HitMove : MonoBehaviour
{
    public Transform hitvaluePos;
    public GameObject hitPref;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        hitvaluePos = transform;
    }

    public void HitM()
    {
        // Passing a parent makes the popup a child of this object, so it moves with it.
        Instantiate(hitPref, hitvaluePos.transform);
    }
}
