using UnityEngine;

public class EnemyFlyingScript : MonoBehaviour {

    public ObstacleWaypoints waypoints;
    public float speed = 2f;

    private int currentWaypoint;

    // Update is called once per frame
    void Update () {
        // Read every frame, so the path follows waypoints that move.
        Vector3[] points = waypoints.GetWaypoints();
        if (points.Length == 0)
            return;

        transform.position = Vector3.MoveTowards(transform.position, points[currentWaypoint], speed * Time.deltaTime);

        // Loops back to the first waypoint after the last.
        if (transform.position == points[currentWaypoint])
        {
            currentWaypoint = (currentWaypoint + 1) % points.Length;
        }
    }
}
