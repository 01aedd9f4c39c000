/*
 * While the shared TrainController's thlyUtro flag is set, each frame plays Walk, enables the
 * NavMeshAgent and steers it to the object named dropPoint. A trigger tagged dropPoint plays Idle
 * and clears the flag, while OuterPoint1 triggers only set changeTarget.
 */
using UnityEngine;
using UnityEngine.AI;
  
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(NavMeshAgent))]

public class DropPassanger : MonoBehaviour {

    public Animator anim;
    private NavMeshAgent agent;

    public bool timeToSit;
    public bool isSit;
    public bool walkNow;
    public bool changeTarget;
    public int counter;

    private GameController _gamePlayController;
    private TrainController _train;

    void Start()
    {
        _gamePlayController = FindObjectOfType(typeof(GameController)) as GameController;
        _train = FindObjectOfType(typeof(TrainController)) as TrainController;

        anim = gameObject.GetComponent<Animator>();
    }

    void Update()
    {
        // Update reads _train every frame, so the scene needs a TrainController before this runs.
        if(_train.thlyUtro)
        {
            anim.Play("Walk");
            gameObject.GetComponent<NavMeshAgent>().enabled = true;
            // The destination is looked up by name and set again every frame while the flag holds.
            gameObject.GetComponent<NavMeshAgent>().SetDestination(GameObject.Find("dropPoint").transform.position);
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "OuterPoint1")
        {
            changeTarget = true;
        }

         // On arrival thlyUtro is cleared, so Update stops playing Walk over Idle.
         if(col.gameObject.tag == "dropPoint")
        {
            anim.Play("Idle");
            _train.thlyUtro = false;
        }
    }
}
