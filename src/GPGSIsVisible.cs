using UnityEngine;

public class GPGSIsVisible : MonoBehaviour
{
	public GameObject GPGSAchivmentButton;
	public GameObject GPGSLiderBoardButton;
	public GameObject GPGSSignINButton;
	public GameObject GPGSSignOutButton;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
