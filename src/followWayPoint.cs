using UnityEngine;

/// <summary>
/// While canFollow is set, moves through the waypoints in order and stops at the last.
/// </summary>
public class followWayPoint : MonoBehaviour
{
    public Transform[] waypoints;
    public float speed;
    public bool canFollow;
    int current;

    // Update is called once per frame
    void Update()
    {
        if (!canFollow || current >= waypoints.Length)
            return;
        transform.position = Vector3.MoveTowards(transform.position, waypoints[current].position, Time.deltaTime * speed);
        if (transform.position == waypoints[current].position)
            current++;
    }
}
