/*
 * Level editor cells write their Type into DataManager.Map at their whole-unit position. When
 * clicked, a cell replaces itself with the editor's current tile, and the new tile's Start then
 * writes its own type into Map.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public int Type;
    private CreatorManager manager;
    private int X, Y;

    void Start()
    {
        manager = FindObjectOfType<CreatorManager>();
        X = (int)transform.position.x;
        Y = (int)transform.position.z;
        DataManager Data = FindObjectOfType<DataManager>();
        Data.Map[X, Y] = Type;
    }

    void OnMouseDown()
    {
        // Clicks are ignored while manager.IsLoadSave() returns true.
        if (manager.IsLoadSave())
            return;

        // Fixed cells can't be replaced: x 4 to 8 on row 0, x 5 to 7 on row 1, and (0, 12), (6,
        // 12) and (12, 12).
        if (X == 6 && Y == 0)
            return;
        if (X == 5 && Y == 0)
            return;
        if (X == 7 && Y == 0)
            return;

        if (X == 6 && Y == 1)
            return;
        if (X == 5 && Y == 1)
            return;
        if (X == 7 && Y == 1)
            return;
        if (X == 4 && Y == 0)
            return;
        if (X == 8 && Y == 0)
            return;

        if (X == 0 && Y == 12)
            return;

        if (X == 6 && Y == 12)
            return;

        if (X == 12 && Y == 12)
            return;

        Instantiate(manager.GetCurentTile(), transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
