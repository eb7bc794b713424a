/*
 * Keeps lists of the Bricks- and Stone-tagged objects currently inside this trigger, which sits
 * under a Projectile. That projectile's collision handler calls Boom or BBoom to destroy every
 * listed neighbour, so walls near the impact break too. The same trigger also lets a player shot
 * and an enemy shot destroy each other when they pass within 0.5 units.
 */
using UnityEngine;
using System.Collections.Generic;

public class BCrasher : MonoBehaviour
{
	private List<GameObject> BrickArray = new List<GameObject>();   // Массив кирпичей которые есть возле стрелы
	private List<GameObject> StoneArray = new List<GameObject>();   // Массив камней

	void OnTriggerEnter(Collider other)  // При попадании 
	{
		GameObject Target = other.gameObject;
		if (Target.CompareTag("Bricks"))        // Кирпич рядом
		{
			BrickArray.Add(Target);
		}

		if (Target.CompareTag("Stone"))        // Камень рядом
		{
			StoneArray.Add(Target);
		}

		// Only the player's shot runs this check, so each clashing pair is handled once. The
		// Equals test then requires the target to be an enemy shot.
		if (!gameObject.GetComponentInParent<Projectile>().isEnemy() && Target.CompareTag("Projectile"))   // Попали в пулю
		{
			if ((!gameObject.GetComponentInParent<Projectile>().isEnemy().Equals(Target.GetComponent<Projectile>().isEnemy())) &&
			    (Vector3.Distance(gameObject.transform.parent.position, Target.transform.position) < 0.5f))
			{
				gameObject.GetComponentInParent<Projectile>().D(gameObject.transform.parent.position, 
				                                               gameObject.transform.parent.rotation);    // Обе . Разрушаем

				Target.GetComponent<Projectile>().D(Target.transform.position, Target.transform.rotation);
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		GameObject Target = other.gameObject;
		if (Target.CompareTag("Bricks"))        // Больше не рядом
		{
			BrickArray.Remove(Target);
		}

		if (Target.CompareTag("Stone"))        // Больше не рядом
		{
			StoneArray.Remove(Target);
		}
	}

	public void Boom()	// Разрушить все кирпичи рядом
	{
		GameObject[] cells = BrickArray.ToArray();
		for (int i = 0; i < cells.Length; i++)
		{
			Destroy(cells[i]);
		}
	}

	public void BBoom()	// Разрушить все камни рядом
	{
		GameObject[] cells = StoneArray.ToArray();
		for (int i = 0; i < cells.Length; i++)
		{
			Destroy(cells[i]);
		}
	}
}
