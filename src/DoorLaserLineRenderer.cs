using UnityEngine;

public class DoorLaserLineRenderer : MonoBehaviour {

    public Transform upperEnd;
    public Transform lowerEnd;
    private LineRenderer laserLine;

    // Use this for initialization
    void Start () {
        laserLine = GetComponent<LineRenderer>();
        // This renders the beam on the sorting layer named "Plattform"; the name must match
        // exactly.
        laserLine.sortingLayerName = "Plattform";
	}
	
	// Update is called once per frame
	void Update () {
        // The endpoints are refreshed every frame so the beam follows moving ends.
        laserLine.SetPosition(0, upperEnd.position);
        laserLine.SetPosition(1, lowerEnd.position);
	}
}
