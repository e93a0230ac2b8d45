using UnityEngine;

public class AlarmLight : MonoBehaviour {

    public GameObject myLight;
    private bool activated;

	// Use this for initialization
	void Start () {
        myLight.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Forces the light back on every frame once activated, overriding anything else that turns
		// it off.
		if(activated)
        {
            myLight.SetActive(true);
        }
	}

    public void ActivateAlarmLight()
    {
        myLight.SetActive(true);
        activated = true;
        Debug.Log("Alarm light activated: " + myLight.name);
    } 
}
