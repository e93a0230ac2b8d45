using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the camera and sends the touch messages that TouchInputJump, TouchInputMoveLeft and
/// TouchInputMoveRight answer to the object under each touch.
/// </summary>
public class TouchInputSender : MonoBehaviour
{

    private List<GameObject> touchedObjects = new List<GameObject>();

    // Update is called once per frame
    void Update()
    {
        List<GameObject> touchedNow = new List<GameObject>();

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(touch.position), out hit))
            {
                GameObject recipient = hit.transform.gameObject;
                touchedNow.Add(recipient);

                if (touch.phase == TouchPhase.Began)
                {
                    recipient.SendMessage("OnTouchDown", SendMessageOptions.DontRequireReceiver);
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    recipient.SendMessage("OnTouchUp", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    recipient.SendMessage("OnTouchStay", SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        // An object whose touch slid off it, or whose finger lifted elsewhere, gets OnTouchExit.
        foreach (GameObject g in touchedObjects)
        {
            if (g != null && !touchedNow.Contains(g))
            {
                g.SendMessage("OnTouchExit", SendMessageOptions.DontRequireReceiver);
            }
        }

        touchedObjects = touchedNow;
    }
}
