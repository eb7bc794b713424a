/*
 * A stone block that enters itself in the Manager's 26×26 stone grid and shows only the side faces
 * not covered by a neighbouring stone. Visibility is recomputed lazily: UpdateStat sets a flag,
 * and the next Update checks the four neighbours. OnDestroy flags each neighbour so its newly
 * exposed face appears.
 */
using UnityEngine;

public class Stone : MonoBehaviour
{
	private Manager manager;
	public GameObject StoneCrash;
	public GameObject[] S = new GameObject[6];
	private bool updateStat;
	private int X;
	private int Y;

	void Start()
	{
		manager = FindObjectOfType<Manager>();
		// Positions come in half-unit steps, so x 3.5 gives cell 7.
		X = (int)(transform.position.x/0.5f);
		Y = (int)(transform.position.z/0.5f);
		manager.SetStoneTile(X,Y,gameObject);
		UpdateStat();
	}

	public void UpdateStat()
	{
		updateStat = true;
	}

	void Update()
	{
		if (!updateStat)
		{
			return;
		}

		updateStat = false;

		// S[2], S[0], S[1] and S[3] are the faces toward -x, +x, -z and +z; faces on the grid edge
		// keep the state they had in the prefab.
		if (X>0)
		{
			if (manager.GetStoneTile(X-1,Y)==null)
			{
				S[2].GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				S[2].GetComponent<MeshRenderer>().enabled = false;
			}
		}

		if (X<25)
		{
			if (manager.GetStoneTile(X+1,Y)==null)
			{
				S[0].GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				S[0].GetComponent<MeshRenderer>().enabled = false;
			}
		}

		if (Y>0)
		{
			if (manager.GetStoneTile(X,Y-1)==null)
			{
				S[1].GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				S[1].GetComponent<MeshRenderer>().enabled = false;
			}
		}

		if (Y<25)
		{
			if (manager.GetStoneTile(X,Y+1)==null)
			{
				S[3].GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				S[3].GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}

	/// <summary>
	/// This stone stays in the grid, but a destroyed Unity object compares equal to null, so
	/// neighbours see the gap on their next Update.
	/// </summary>
	void OnDestroy()
	{
		if (X>0)
		{
			if (manager.GetStoneTile(X-1,Y)!=null)
			{
				manager.GetStoneTile(X-1,Y).GetComponent<Stone>().UpdateStat();
			}
		}

		if (X<25)
		{
			if (manager.GetStoneTile(X+1,Y)!=null)
			{
				manager.GetStoneTile(X+1,Y).GetComponent<Stone>().UpdateStat();
			}
		}

		if (Y>0)
		{
			if (manager.GetStoneTile(X,Y-1)!=null)
			{
				manager.GetStoneTile(X,Y-1).GetComponent<Stone>().UpdateStat();
			}
		}

		if (Y<25)
		{
			if (manager.GetStoneTile(X,Y+1)!=null)
			{
				manager.GetStoneTile(X,Y+1).GetComponent<Stone>().UpdateStat();
			}
		}
	}

	public void Crash()
	{
		GameObject h = Instantiate(StoneCrash, gameObject.transform.position, gameObject.transform.rotation);
		// Debris stays when the game is over; otherwise it is removed after 2 seconds.
		if (!manager.IsGameOver())
		{
			Destroy(h, 2);
		}

		Destroy(gameObject);
	}
}
