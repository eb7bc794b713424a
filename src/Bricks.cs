/*
 * Bricks on a quarter-unit grid register themselves with the Manager, show only the side faces
 * that border an empty cell, and break apart on Crash. Start registers the brick and defers the
 * face check to the next Update. UpdateStat re-arms that check, and OnDestroy calls it on the four
 * neighbours so their faces open up once this brick is gone. Crash shows the debris object made in
 * Start, raises the Manager's alarm for a few cells and destroys the brick.
 */
using UnityEngine;

public class Bricks : MonoBehaviour {
    Manager manager;
    public GameObject BricksCrash;

    /// <summary>
    /// Side faces: S[0] faces +X, S[1] faces −Z, S[2] faces −X and S[3] faces +Z, matching the
    /// neighbour each one is toggled against in Stat.
    /// </summary>
    public GameObject[] S = new GameObject[4];

    bool updateStat = false;
    GameObject BC;
    int X;
    int Y;

    // Use this for initialization
    void Start () {
        manager = FindObjectOfType<Manager>();

        // The grid index is the position divided by 0.25 and truncated, e.g. x = 1.75 gives X = 7.
        X = (int)(transform.position.x /.25f);
        Y = (int)(transform.position.z /.25f);
        manager.SetBrickTile(X, Y, gameObject);
        updateStat = true;

        // The debris copy is made now, at the brick's own pose, so Crash only has to activate it.
        BC = Instantiate(BricksCrash, gameObject.transform.position, gameObject.transform.rotation);
    }

    // Update is called once per frame
    void Update () {
        if(updateStat)
        {
            Stat();
            updateStat = false;
        }
    }

    public void UpdateStat()
    {
        updateStat = true;
    }

    void Stat()
    {
        // Each bound keeps the neighbour index inside 0..51. On a grid edge the face keeps
        // whatever state it already had.
        if (X > 0)
        {
            if (manager.GetBrickTile(X - 1, Y) == null)
            {
                S[2].GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                S[2].GetComponent<MeshRenderer>().enabled = false;
            }
        }

        if (X < 51)
        {
            if (manager.GetBrickTile(X + 1, Y) == null)
            {
                S[0].GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                S[0].GetComponent<MeshRenderer>().enabled = false;
            }
        }

        if (Y > 0)
        {
            if (manager.GetBrickTile(X, Y - 1) == null)
            {
                S[1].GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                S[1].GetComponent<MeshRenderer>().enabled = false;
            }
        }

        if (Y < 51)
        {
            if (manager.GetBrickTile(X, Y + 1) == null)
            {
                S[3].GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                S[3].GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }

    void OnDestroy()
    {
        if (X > 0)
        {
            if (manager.GetBrickTile(X - 1, Y) != null)
                manager.GetBrickTile(X - 1, Y).GetComponent<Bricks>().UpdateStat();

        }
        if (X < 51)
        {
            if (manager.GetBrickTile(X + 1, Y) != null)
                manager.GetBrickTile(X + 1, Y).GetComponent<Bricks>().UpdateStat();
        }
        if (Y > 0)
        {
            if (manager.GetBrickTile(X, Y - 1) != null)
                manager.GetBrickTile(X, Y - 1).GetComponent<Bricks>().UpdateStat();
        }
        if (Y < 51)
        {
            if (manager.GetBrickTile(X, Y + 1) != null)
                manager.GetBrickTile(X, Y + 1).GetComponent<Bricks>().UpdateStat();
        }
    }

    public void Crash()
    {
        BC.SetActive(true);
        // The debris is removed two seconds later unless the game is over, in which case it stays.
        if (!manager.IsGameOver())
            Destroy(BC, 2);

        // These locals use whole units, not the quarter-unit grid: a brick at x = 5.5, z = 1.25
        // gives X = 5, Y = 1 and raises the alarm. The five cells listed surround cell (6, 0) on
        // its left, top and right.
        int X = (int)transform.position.x;
        int Y = (int)transform.position.z;

        if (X == 5 && Y == 0)
        {
            manager.Alarm();
        }
        if (X == 5 && Y == 1)
        {
            manager.Alarm();
        }
        if (X == 6 && Y == 1)
        {
            manager.Alarm();
        }
        if (X == 7 && Y == 1)
        {
            manager.Alarm();
        }
        if (X == 7 && Y == 0)
        {
            manager.Alarm();
        }

        // Destroying the brick runs OnDestroy, which makes the neighbours recheck their faces.
        Destroy(gameObject);
    }
}
