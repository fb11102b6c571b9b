using UnityEngine;

public class BusStop : MonoBehaviour
{
    // Ticked in the scene on the mission's last stop.
    public bool LastStop;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            Passanger.CurrentStationName = gameObject.name;
            if (LastStop)
            {
                GamePlayController.MissionComplete = true;
            }
        }
    }
}
