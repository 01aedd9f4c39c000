/*
 * Handles the last passenger: on entering a trigger tagged OutTarget2, it hides every Passengers
 * object found at Start and then itself, and sets trainStoped, isSit and saryBehGay.
 */
using UnityEngine;

public class LastPassenger : MonoBehaviour
{
    public bool isSit;
    private TrainController _train;
    private Passengers[] _passengrs;
    private GameController _controller;
    // Use this for initialization
    void Start()
    {
        // Only one TrainController is taken, so the flags below reach just that train when several
        // exist.
        _train = FindObjectOfType(typeof(TrainController)) as TrainController;
        _passengrs = (Passengers[])FindObjectsOfType(typeof(Passengers));
        _controller = FindObjectOfType(typeof(GameController)) as GameController;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "OutTarget2")
        {
            // The list was fixed in Start, so passengers that were inactive then or created later
            // are not hidden.
            foreach (Passengers _pass in _passengrs)
            {
                _pass.gameObject.SetActive(false);
            }
            this.gameObject.SetActive(false);
            _train.trainStoped = true;
            isSit=true;
            _train.saryBehGay = true;
            print("sary bandy beh gaye ");
        }
    }

  
}
