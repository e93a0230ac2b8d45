using UnityEngine;

public class PlayerLightIndicator : MonoBehaviour {

    PlayerLight playerLight;

    UnityEngine.UI.Image myIndicator;


	// Use this for initialization
	void Start () {
        // Requires an object tagged PlayerLight carrying PlayerLight when this starts.
        playerLight = GameObject.FindGameObjectWithTag("PlayerLight").GetComponent<PlayerLight>();

        myIndicator = GetComponent<UnityEngine.UI.Image>();
    }
	
	// Update is called once per frame
	void Update () {
        // The fill shows the light angle as a 0–1 share of its maximum.
        myIndicator.fillAmount = playerLight.GetCurrentIntensityValue();
	}

}
