/*
 * Forwards a destroy request from a separate collider object to its Tank, MainObject.
 */
using UnityEngine;

public class TankCollider : MonoBehaviour
{
	public Tank MainObject;

	public void destroy()
	{
		MainObject.destroy();
	}
}
