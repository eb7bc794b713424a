using UnityEngine;

public class QualityController : MonoBehaviour
{
	public bool start;
}
