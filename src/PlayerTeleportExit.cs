/*
 * Moves the object tagged Player onto this exit's position, then calls ResetLight on the scene's
 * PlayerLight.
 */
using UnityEngine;

public class PlayerTeleportExit : MonoBehaviour {

    public float waitingTime = 2.0f;

    // Use this for initialization
    void Start () {
		
	}

    public void TeleportPlayer()
    {
        GameObject.FindGameObjectWithTag("Player").transform.position = transform.position;
        Object.FindObjectOfType<PlayerLight>().ResetLight();
    }
}
