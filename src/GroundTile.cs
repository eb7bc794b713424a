/*
 * Ground tiles register in the Manager's 13 by 13 ground grid and, once, switch on border meshes
 * where they meet different ground. S holds eight meshes going round the tile: S[0] −X, S[1] the
 * −X+Z corner, S[2] +Z, S[3] +X+Z, S[4] +X, S[5] +X−Z, S[6] −Z and S[7] −X−Z. "Pesok" tiles mark
 * sides and corners that meet any other tag. Every other tile marks sides and corners that meet an
 * empty cell or "Ice".
 */
using UnityEngine;

public class GroundTile : MonoBehaviour {

    Manager manager;

    public GameObject[] S = new GameObject[8];
    int X;
    int Y;
    bool first = true;
    // Use this for initialization
    void Start () {
        manager = FindObjectOfType<Manager>();
        // The grid index is the whole-unit position minus 1, so x = 1 gives 0 and x = 13 gives 12.
        X = (int)transform.position.x - 1;
        Y = (int)transform.position.z - 1;
        manager.SetGroundTile(X, Y, gameObject);
    }

    // Update is called once per frame
    void Update () {
        // The check waits for the first Update so that tiles registering in their own Start are
        // already in the grid. It never runs again, so later changes to neighbours don't update
        // the borders.
        if(first)
        {
            first = false;
            // Meshes are only ever enabled here. Any that aren't enabled keep the state set in the
            // prefab.
            if(gameObject.tag == "Pesok")
            {
                if (X > 0)
                {
                    // This branch reads .tag without a null check, so every neighbour cell inside
                    // 0..12 must hold a tile. The other branch allows empty cells.
                    if (manager.GetGroundTile(X - 1, Y).tag != "Pesok")
                        S[0].GetComponent<MeshRenderer>().enabled = true;
                }

                if (X < 12)
                {
                    if (manager.GetGroundTile(X + 1, Y).tag != "Pesok")
                        S[4].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y > 0)
                {
                    if (manager.GetGroundTile(X, Y - 1).tag != "Pesok")
                        S[6].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y < 12)
                {
                    if (manager.GetGroundTile(X, Y + 1).tag != "Pesok")
                        S[2].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y > 0 && X > 0)
                {
                    // A corner needs the diagonal and both sides next to it to differ. A sand tile
                    // at (3, 3) with non-sand at (2, 2), (2, 3) and (3, 2) shows S[7], but sand at
                    // (2, 3) keeps it off.
                    if (manager.GetGroundTile(X - 1, Y - 1).tag != "Pesok" && manager.GetGroundTile(X - 1, Y).tag != "Pesok" && manager.GetGroundTile(X, Y -1).tag != "Pesok")
                        S[7].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y < 12 && X < 12)
                {
                    if (manager.GetGroundTile(X + 1, Y + 1).tag != "Pesok" && manager.GetGroundTile(X + 1, Y).tag != "Pesok" && manager.GetGroundTile(X, Y + 1).tag != "Pesok")
                        S[3].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y > 0 && X < 12)
                {
                    if (manager.GetGroundTile(X + 1, Y - 1).tag != "Pesok" && manager.GetGroundTile(X + 1, Y).tag != "Pesok" && manager.GetGroundTile(X, Y - 1).tag != "Pesok")
                        S[5].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y < 12 && X > 0)
                {
                    if (manager.GetGroundTile(X - 1, Y + 1).tag != "Pesok" && manager.GetGroundTile(X - 1, Y).tag != "Pesok" && manager.GetGroundTile(X, Y + 1).tag != "Pesok")
                        S[1].GetComponent<MeshRenderer>().enabled = true;
                }

            }
            else
            {
                // Here each side and corner is judged by its own cell only. A corner does not
                // check the sides next to it.
                if (X > 0)
                {
                    if (manager.GetGroundTile(X - 1, Y) == null || manager.GetGroundTile(X - 1, Y).tag == "Ice")
                        S[0].GetComponent<MeshRenderer>().enabled = true;
                }

                if (X < 12)
                {
                    if (manager.GetGroundTile(X + 1, Y) == null || manager.GetGroundTile(X + 1, Y).tag == "Ice")
                        S[4].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y > 0)
                {
                    if (manager.GetGroundTile(X, Y-1) == null || manager.GetGroundTile(X, Y-1).tag == "Ice")
                        S[6].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y < 12)
                {
                    if (manager.GetGroundTile(X ,Y + 1) == null || manager.GetGroundTile(X, Y + 1).tag == "Ice")
                        S[2].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y > 0 && X > 0)
                {
                    if (manager.GetGroundTile(X-1, Y-1) == null || manager.GetGroundTile(X - 1, Y - 1).tag == "Ice")
                        S[7].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y < 12 && X < 12)
                {
                    if (manager.GetGroundTile(X+1, Y+1) == null || manager.GetGroundTile(X + 1, Y + 1).tag == "Ice")
                        S[3].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y > 0 && X < 12)
                {
                    if (manager.GetGroundTile(X + 1, Y - 1) == null || manager.GetGroundTile(X + 1, Y - 1).tag == "Ice")
                        S[5].GetComponent<MeshRenderer>().enabled = true;
                }

                if (Y < 12 && X > 0)
                {
                    if (manager.GetGroundTile(X - 1, Y + 1) == null || manager.GetGroundTile(X - 1, Y + 1).tag == "Ice")
                        S[1].GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }
	}
}
