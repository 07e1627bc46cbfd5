/*
 * Keeps the wildlife topped up each frame. It counts objects by tag, and for each type below its
 * minimum (2 bears, 3 of every other type) it spawns one prefab at a random horizontal offset from
 * the player. The height stays the player's own, and the rotation is this object's. A type short
 * by several spawns one per frame until the count is met.
 */
using UnityEngine;

public class RandomSpawn : MonoBehaviour
{
    public GameObject bear, pig,player,wolf, goat, bull, dear;
    void Update()
    {
        // The player is found again every frame, since the spawn methods offset from its position.
        player = GameObject.FindGameObjectWithTag("Player");
        GameObject[] bears = GameObject.FindGameObjectsWithTag("bear");
        GameObject[] pigs = GameObject.FindGameObjectsWithTag("pig");
        GameObject[] wolfs = GameObject.FindGameObjectsWithTag("wolf");
        GameObject[] goats = GameObject.FindGameObjectsWithTag("goat");
        GameObject[] bulls = GameObject.FindGameObjectsWithTag("bull");
        GameObject[] dears = GameObject.FindGameObjectsWithTag("dear");
        if (bears.Length< 2)
        {
            InitialtBears();
        }
        if (pigs.Length < 3)
        {
            InitialtPigs();
        }
        if (wolfs.Length < 3)
        {
            InitialtWolf();
        }
        if (goats.Length < 3)
        {
            InitialtGoat();
        }
        if (bulls.Length < 3)
        {
            InitialtBull();
        }
        if (dears.Length < 3)
        {
            InitialtDear();
        }
    }

    public void InitialtBears()
    {
        // Random.Range with int bounds excludes the upper bound. Bears land 150 units left to 249
        // right, and 150 back to 349 forward. The other types follow the same rule with their own
        // ranges.
        int x = Random.Range(-150, 250);
        int z = Random.Range(-150, 350);
        Instantiate(bear, player.transform.position + new Vector3(x, 0, z), transform.rotation);
    }

    public void InitialtPigs()
    {
        int x = Random.Range(-100, 130);
        int z = Random.Range(-210, 120);
        Instantiate(pig, player.transform.position + new Vector3(x, 0, z), transform.rotation);
    }

    public void InitialtWolf()
    {
        int x = Random.Range(-100, 160);
        int z = Random.Range(-180, 190);
        Instantiate(wolf, player.transform.position + new Vector3(x, 0, z), transform.rotation);
    }

    public void InitialtGoat()
    {
        int x = Random.Range(-130, 120);
        int z = Random.Range(-14, 140);
        Instantiate(goat, player.transform.position + new Vector3(x, 0, z), transform.rotation);
    }
    public void InitialtBull()
    {
        int x = Random.Range(-122, 110);
        int z = Random.Range(-54, 140);
        Instantiate(bull, player.transform.position + new Vector3(x, 0, z), transform.rotation);
    }

    public void InitialtDear()
    {
        int x = Random.Range(-192, 160);
        int z = Random.Range(-134, 140);
        Instantiate(dear, player.transform.position + new Vector3(x, 0, z), transform.rotation);
    }
}
