/*
 * Moves the camera after the player's tank, scaled down from the tank's offset from its respawn
 * point, and returns it to its start pose when there is no tank.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public MyRespown myRespown;
    Vector3 StartCamera, StartPos;
    float StartAngle;

    // Use this for initialization
    void Start()
    {
        StartCamera = transform.position;
        StartPos = myRespown.RespownPoint.transform.position;
        StartAngle = transform.eulerAngles.x;
    }

    // Update is called once per frame
    void Update()
    {
        GameObject tank = myRespown.MyTank;
        if (tank != null)
        {
            // The camera shifts by 1/10 of the tank's X offset and 1/5 of its Z offset, and tilts
            // 1/2 degree per unit of Z offset. A tank 10 units past the spawn in Z moves the
            // camera 2 units in Z and raises its pitch by 5 degrees. Height stays fixed.
            transform.position = new Vector3(StartCamera.x - (StartPos.x - tank.transform.position.x) / 10, transform.position.y,
            StartCamera.z - (StartPos.z - tank.transform.position.z) / 5);
            transform.eulerAngles = new Vector3(StartAngle - (StartPos.z - tank.transform.position.z) / 2, 0, 0);
        }
        else
        {
            transform.position = StartCamera;
            transform.eulerAngles = new Vector3(StartAngle, 0, 0);
        }
    }
}
