using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.EventSystems;

/// <summary>
/// Drives the player's tank from on-screen buttons. OnPress sets a flag for the pressed button, and
/// FixedUpdate scales each active direction by the cross-platform input axes and fires while the
/// fire flag is held.
/// </summary>
public class JoisticButton : MonoBehaviour {
	public bool UP;
	public bool RIGHT;
	public bool DOWN;
	public bool LEFT;
	public bool FIRE;
	/// <summary>
	/// U, R, D, L and F are the held states for up, right, down, left and fire.
	/// </summary>
	bool U;
	bool R;
	bool D;
	bool L;
	bool F;
	public GameObject MyRespown;
	
	Manager manager;
	
	GameObject MyTank;

	void Start () {
		manager = FindObjectOfType<Manager> ();
		
		
	}
	void OnPress(bool isPressed){
		if (isPressed) {
			// Only the first true public flag is used, so each button should set exactly one.
			if (UP){U=true;} else
			if (RIGHT){R=true;} else
			if (DOWN){D=true;} else
			if (LEFT){L=true;} else
			if (FIRE){F=true;} 
		
		} else {
			// Releasing the fire button clears only F. Releasing any direction button clears all
			// four direction flags, including ones held by other buttons.
			if (FIRE){F=false;
			} else {U=R=D=L=false;}
			
		}
	}

	void FixedUpdate () {
		float x = CrossPlatformInputManager.GetAxis ("Horizontal");
		float y = CrossPlatformInputManager.GetAxis ("Vertical");
		

			// Read again on every step, so the tank currently held by MyRespown is the one that
			// moves.
			MyTank=MyRespown.GetComponent<MyRespown>().MyTank;
			if (MyTank == null) return;
			if (U) {
				// The flags only gate movement. Speed comes from the axis value, for example
				// Vertical 0.5 gives half input forward.
				MyTank.GetComponent<Tank>().MoveForvard(y);
			} 
			if (R) {
				MyTank.GetComponent<Tank>().MoveRight(x);
			}
			if (D) {
				MyTank.GetComponent<Tank>().MoveBack(y);
			} 
			if (L) {
				MyTank.GetComponent<Tank>().MoveLeft(x);
			}
			if (F) {
				MyTank.GetComponentInChildren<Gun>().Fire();
			}
	}
}
