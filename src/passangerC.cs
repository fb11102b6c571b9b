/*
 * Walks a passenger along a NavMesh toward pos while movePassanger is set, then seats it on the
 * object tagged "PassangerHolder" when their colliders meet. The static PassCounter is shared by
 * every passenger as the index of the holder's next seat slot.
 */
using UnityEngine;
using UnityEngine.AI;

public class passangerC : MonoBehaviour
{
    public NavMeshAgent agent;
    public Animator Anim;
    public Transform pos;
    public bool movePassanger;
    Transform Passposition;
    public static int PassCounter;
    public static string CurrentStationName = null;
    // Start is called before the first frame update
    void Start()
    {
        Passposition = GameObject.FindGameObjectWithTag("PassangerHolder").transform;
        Anim.SetBool("StartWalk",true);
        // Counts passengers already under the holder, so with two seated the next arrival takes
        // child index 2.
        PassCounter = Passposition.GetComponentsInChildren<passangerC>().Length;
    }

    // Update is called once per frame
    void Update()
    {
        if(movePassanger)
        {
            agent.SetDestination(pos.position);
        }
    }

     void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "PassangerHolder")
        {
            Passposition = col.gameObject.transform.GetChild(PassCounter);

            // Turning off the collider and agent before placing stops further trigger hits and
            // NavMesh steering of the seated passenger.
            gameObject.GetComponent<CapsuleCollider>().enabled = false;
            gameObject.transform.position = Passposition.position;
            gameObject.transform.rotation = Passposition.rotation;
            movePassanger = false;
            gameObject.GetComponent<NavMeshAgent>().enabled = false;
            Anim.SetBool("SitDown",true);
            Anim.SetBool("SitIdle",true);
            Anim.SetBool("StartWalk",false);
            // Advanced per arrival so passengers fill slots in entry order.
            PassCounter+=1;
            gameObject.transform.SetParent(col.gameObject.transform);

            // Freezing every position and rotation axis keeps physics from moving the passenger
            // out of its seat.
            transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        }
    }
}
