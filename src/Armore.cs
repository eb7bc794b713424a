/*
 * A trigger volume that takes hits. Of the bricks that enter it, the first three are destroyed
 * outright and every fourth goes to Bricks.Crash. A non-enemy projectile that enters is turned
 * into an enemy one and sent back the way it came.
 */
using UnityEngine;

public class Armore : MonoBehaviour
{
	/// <summary>
	/// Counts down bricks, starting at 4. The hit that reaches 0 resets it and calls Crash, so hits
	/// 1 to 3 destroy the brick and hit 4 crashes it.
	/// </summary>
	private int BC = 4;
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnTriggerEnter(Collider other)
	{
		GameObject c = other.gameObject;

		if (c.tag == "Bricks")
		{
			BC--;
			if (BC <= 0)
			{
				BC = 4;
				c.GetComponent<Bricks>().Crash();
			}
			else
			{
				Destroy(c);
			}
		}


		if (c.tag == "Projectile")
		{
			Debug.Log("!!!!!");
			if (!c.GetComponent<Projectile>().isEnemy())
			{
				Physics.IgnoreCollision(c.GetComponent<Collider>(), transform.root.GetComponentInParent<Collider>());
				Physics.IgnoreCollision(c.GetComponent<Collider>(), transform.root.GetComponent<Collider>());

				GameObject SefTank = FindObjectOfType<MyRespown>().MyTank;
				// Passing false turns collision back on between this projectile and the player's
				// current tank.
				Physics.IgnoreCollision(c.GetComponent<Collider>(), SefTank.GetComponent<Collider>(), false);

				c.GetComponent<Projectile>().Parent.Destr(c);
				c.GetComponent<Projectile>().SetEnemy();
				// Negating Speed reverses the flight direction; for example, 10 becomes -10.
				c.GetComponent<Projectile>().Speed = -c.GetComponent<Projectile>().Speed;
			}
			else
			{
				Physics.IgnoreCollision(c.GetComponent<Collider>(), transform.root.GetComponent<Collider>());
			}
		}
	}
}
