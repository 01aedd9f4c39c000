using UnityEngine;
 
public class train : MonoBehaviour {

    public float speed;
    public Transform target;
    
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {

        // MoveTowards never overshoots, so the train stops exactly on target.position.
        transform.position = Vector3.MoveTowards(transform.position, target.position, Time.deltaTime * speed); 

    }
}
