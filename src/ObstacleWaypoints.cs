/*
 * Supplies the world positions of an obstacle's waypoints. They come from the inspector array, or
 * from this object's children in order when that array is null or empty.
 */
using UnityEngine;

public class ObstacleWaypoints : MonoBehaviour {

    public GameObject[] myWaypoints;

    // Use this for initialization
    void Start()
    {
        if (myWaypoints == null)
        {
            InitializeWaypoints();
        }
        else if (myWaypoints == null || myWaypoints.Length == 0)
        {
            InitializeWaypoints();
        }
    }

    private void InitializeWaypoints()
    {
        myWaypoints = new GameObject[transform.childCount];
        for (int i = 0; i < myWaypoints.Length; i++)
        {
            myWaypoints[i] = transform.GetChild(i).gameObject;
        }
    }

    /// <summary>
    /// Builds a new array on each call from the waypoints' current positions, so moved waypoint
    /// objects are reflected. Every entry of myWaypoints must be set.
    /// </summary>
    public Vector3[] GetWaypoints()
    {
        Vector3[] waypoints = new Vector3[myWaypoints.Length];
        for(int i = 0; i < waypoints.Length; i++)
        {
            waypoints[i] = myWaypoints[i].transform.position;
        }
        return waypoints;
    }
}
