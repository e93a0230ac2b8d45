using UnityEngine;

public class AlarmLightManager : MonoBehaviour {

    public GameObject[] alarmLights;

	// Use this for initialization
	void Start () {

        for(int i = 0; i < alarmLights.Length; i ++)
        {
            Debug.Log("activating Light");
            if(alarmLights[i])
            {
                alarmLights[i].GetComponent<AlarmLight>().ActivateAlarmLight();
                
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
