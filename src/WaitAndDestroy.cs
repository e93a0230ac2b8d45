using UnityEngine;

public class WaitAndDestroy : MonoBehaviour {

    public float deathTimer = 2f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Counts down in scaled time, so with timeScale 0 the object is never destroyed.
        deathTimer -= Time.deltaTime;

        if(deathTimer <= 0f)
        {
            Destroy(this.gameObject);
        }
		
	}
}
