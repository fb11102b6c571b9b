/*
 * Controls one passenger, whose state is shared through static fields. Each frame the passenger
 * compares the static CurrentStationName with its enter and drop stops. On entry it walks with a
 * NavMeshAgent toward pos until it touches the PassangerHolder trigger, then snaps into the seat
 * child at index PassCounter and rides parented to the holder. On drop it unparents, stands, walks
 * toward the object named by its drop stop, and is finally placed there with the script disabled.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
public class Passanger : MonoBehaviour
{
    public string PassangerDropStop;
    public string PassangerEnterStop;

    NavMeshAgent agent;
    public Animator Anim;
    public Transform pos;
    public bool movePassanger;
    /// <summary>
    /// Shared by all passengers, and each one checks it every frame.
    /// </summary>
    public static string CurrentStationName = null;
    GameObject Bus;
    Transform Passposition;
    GameObject PassangerBusStop;
    public static int PassCounter = 0;
    public static int DropPassCounter = 0;
    public bool DropPassanger;
    public bool StartWalk;
    public bool CheckStatus;
    // Use this for initialization
    void Start()
    {
        // These counters are static and shared by every passenger, so each passenger's Start
        // sets the seat count to the passengers already seated and the drop count to zero for all.
        PassCounter = GameObject.FindGameObjectWithTag("PassangerHolder").GetComponentsInChildren<Passanger>().Length;
        DropPassCounter = 0;
        agent = GetComponent<NavMeshAgent>();
        Bus = GameObject.FindGameObjectWithTag("Player");
        Anim = transform.GetComponent<Animator>();
        Passposition = GameObject.FindGameObjectWithTag("PassangerHolder").transform;
        StartWalk = false;
        DropPassanger = false;
        // Each Start sets both values to "1", so the enter check matches on the first Update.
        CurrentStationName = "1";
        PassangerEnterStop = "1";
    }

    // Update is called once per frame
    void Update()
    {
        // CheckStatus blocks repeats until ResetPass clears it 15 s later. If the station still
        // matches then, the branch fires again. When both stops match in the same frame, only the
        // enter branch runs.
        if (CurrentStationName == PassangerEnterStop && CheckStatus == false)
        {
            CheckStatus = true;
            StartWalkPassanger();
            StartCoroutine(ResetPass());
        }
        if (CurrentStationName == PassangerDropStop && CheckStatus == false)
        {
            CheckStatus = true;
            PassCounter--;
            DropPassCounter++;
            StartCoroutine(StandUpPassanger());
            StartCoroutine(ResetPass());
        }
        if (movePassanger == true)
        {
            // Re-sent every frame while walking. StartWalkPassanger does not set pos, so pos must
            // already point somewhere.
            agent.SetDestination(pos.position);
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "PassangerHolder")
        {
            print("Here");
            // With two passengers seated, PassCounter is 2 and child 2 is used. The holder needs
            // more seat children than seated passengers, or GetChild throws.
            Passposition = col.gameObject.transform.GetChild(PassCounter);
            // Switching the collider off keeps the trigger from seating the passenger twice.
            gameObject.GetComponent<CapsuleCollider>().enabled = false;
            gameObject.transform.position = Passposition.position;
            gameObject.transform.rotation = Passposition.rotation;
            movePassanger = false;
            agent.enabled = false;
            Anim.SetBool("SitDown", true);
            Anim.SetBool("SitIdle", true);
            Anim.SetBool("StartWalk", false);
            PassCounter++;
            gameObject.transform.SetParent( col.gameObject.transform);
            print("hererer");
        }
    }
    IEnumerator StandUpPassanger()
    {
        // Finds the stop by object name. If no object has that name, the line assigning pos below
        // throws.
        PassangerBusStop = GameObject.Find(PassangerDropStop);
        transform.SetParent(null);
        Anim.SetBool("StandUp", true);
        Anim.SetBool("SitDown", false);
        // Allows 2 s for standing up and 5.5 s for walking. The passenger is then placed at the
        // stop whether or not it has arrived.
        yield return new WaitForSeconds(2);
        movePassanger = true;
        enabled = true;
        agent.enabled = true;
        pos = PassangerBusStop.transform;
        yield return new WaitForSeconds(5.5f);
        movePassanger = false;
        // Disabling the script stops Update, so this passenger no longer reacts to stations.
        enabled = false;
        transform.GetComponent<CapsuleCollider>().enabled = false;
        agent.enabled = false;
        transform.position = PassangerBusStop.transform.position;
        transform.rotation = PassangerBusStop.transform.rotation;
        Anim.SetBool("Idle", true);
        Anim.SetBool("SitDown", false);
        Anim.SetBool("StartWalk", false);
        Anim.SetBool("SitIdle", false);
        Anim.SetBool("StandUp", false);
    }
    public void StartWalkPassanger()
    {
        Anim.SetBool("StartWalk", true);
        movePassanger = true;
        StartWalk = false;
    }
    public void Droppassangerfun()
    {
        StartCoroutine(StandUpPassanger());
    }
    IEnumerator ResetPass()
    {
        yield return new WaitForSeconds(15);
        CheckStatus = false;
        // Clears the shared drop count for every passenger, not only this one.
        DropPassCounter = 0;
    }
}
