/*
 * Walks the passenger out and then in. While TrainController's BehJao flag is set, the
 * NavMeshAgent paths to the object named OutTarget1. A trigger tagged OutTarget1 sets moveFwd,
 * after which the passenger glides straight to InTarget1, and touching InTarget1 deactivates the
 * object and marks isSit.
 */
using UnityEngine; 
using UnityEngine.AI;
  
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(NavMeshAgent))]
public class Passengers : MonoBehaviour { 
   
     Animator anim; 
     private NavMeshAgent agent;
 
     public bool timeToSit; 
     public bool isSit; 
     public bool moveFwd; 
     public int counter; 
   
     private GameController _gamePlayController; 
     private TrainController _train;
   
     void Start ()  
     {
         _gamePlayController = FindObjectOfType(typeof(GameController)) as GameController;
         _train = FindObjectOfType(typeof(TrainController)) as TrainController;
         anim = GetComponent<Animator> ();
     }
   
     void Update () 
     {
     if(_train.BehJao)
     {
         anim.Play("Walk");
         gameObject.GetComponent<NavMeshAgent>().enabled = true;
         gameObject.GetComponent<NavMeshAgent>().SetDestination(GameObject.Find("OutTarget1").transform.position);
     }

     if (moveFwd)
     {
         // The agent is disabled so it does not fight the manual move. If BehJao still holds, the
         // block above re-enables the agent each frame and this line turns it off again.
         gameObject.GetComponent<NavMeshAgent>().enabled = false;
         float step = 2 * Time.deltaTime; // calculate distance to move

         // Move our position a step closer to the target.
         transform.position = Vector3.MoveTowards(transform.position, GameObject.Find("InTarget1").transform.position, step);
     }
   }
 
     void OnTriggerEnter(Collider col)
     {
         if (col.gameObject.tag == "OutTarget1")
         {
             moveFwd = true;
         }

         if(col.gameObject.tag == "InTarget1")
         {
             gameObject.SetActive(false);
             isSit = true;
         }
     }
}
