/*
 * Every frame, moves this object to the player's position with y set to cameraHeight and x shifted
 * by cameraDistance.
 */
using UnityEngine;

public class movement_mocap_follow_player : MonoBehaviour
{
    public GameObject Player;
    public float cameraHeight = 10.0f;
    public float cameraDistance = 5.0f;
    
    void Update()
    {
        Vector3 camPos = Player.transform.position ;
        Debug.Log(camPos.x);
        camPos.y = cameraHeight;
        camPos.x = cameraDistance + camPos.x ;
        transform.position = camPos;
    }
}
