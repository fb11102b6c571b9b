/*
 * Runs one bus mission. Start reads the chosen mission index (SM) from PlayerPrefs and activates
 * that entry of Missions. Update counts down the timer and polls the static flags ShowNextStop and
 * MissionComplete, which any script can raise. It fails the mission once when time runs out.
 * Completion pays 5000 coins and raises the saved unlock value, and the button handlers then
 * pause, resume, advance, restart or leave.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GamePlayController : MonoBehaviour
{
    public GameObject[] Missions = new GameObject[0];
    /// <summary>
    /// Polled and cleared in Update. When raised, it swaps the active mission object for the next
    /// one, unless the current index is 10.
    /// </summary>
    public static bool ShowNextStop = false;
    public GameObject CurrentBus, next;
    public Text TimeTxt, Earning,timecost;
    /// <summary>
    /// Seconds left. Start uses 65 seconds, while OnClickNext gives each later mission 70.
    /// </summary>
    float MissionTime = 65;
    public GameObject Pause, LevelFailed, Levelcomplete, gameplay;
    public static bool MissionComplete;
    public static bool MissionFailed;
   int CurrentMission = 1;
    int CurrentVehical = 1;
    void OnEnable()
    {
    }
    // Use this for initialization
    void Start()
    {
        // A Sound value of 0 plays audio and 1 mutes it. Any other value leaves the volume
        // unchanged.
        if (PlayerPrefs.GetInt("Sound") == 0)
        { AudioListener.volume = 1; }
        else if (PlayerPrefs.GetInt("Sound") == 1)
        { AudioListener.volume = 0; }

        MissionFailed = false;
        // SM indexes Missions directly, so the array needs an entry at that index. LevelSelection
        // stores 0 to 9 here.
        CurrentMission = PlayerPrefs.GetInt("SM");
        CurrentVehical = PlayerPrefs.GetInt("SV");
        // Resets time, because the pause, fail and complete panels leave timeScale at 0.0001.
        Time.timeScale = 1;
        
                Missions[CurrentMission].SetActive(true);

    }
    void Update()
    {
        // While timeScale is 0.0001, deltaTime is tiny, so the countdown all but stops.
        if (MissionTime > 0)
        {
            TimeTxt.text = MissionTime.ToString("00");
            MissionTime -= Time.deltaTime;
        }
        else if (MissionFailed == false)
        {
            MissionFailedfun();
            MissionFailed = true;
        }
        if (ShowNextStop)
        {
            ShowNextStop = false;
            // With CurrentMission at 9 this step moves to 10, so Missions needs at least 11
            // entries.
            if (CurrentMission != 10)
            {
                Missions[CurrentMission].SetActive(false);
                CurrentMission += 1;

                Missions[CurrentMission].SetActive(true);
            }
        }

        if (MissionComplete)
        {
            // The flag is cleared first, so the panel and the reward fire once for each time it is
            // raised.
            MissionComplete = false;
            MissionCompleteFun();
        }


    }
    public void MissionFailedfun()
    {
        LevelFailed.SetActive(true);
        Time.timeScale = 0.0001f;
    }
    public void MissionCompleteFun()
    {

        if (CurrentMission == 10)
        {
            next.SetActive(false);
        }
        Earning.text = "5000";
        PlayerPrefs.SetInt("PlayerCoin", PlayerPrefs.GetInt("PlayerCoin") + 5000);
        // Shows the seconds left, rounded. For example, 12.6 shows as "13".
        timecost.text = MissionTime.ToString("00");
        Levelcomplete.SetActive(true);
        Time.timeScale = 0.0001f;
        // Only raises the saved value. After mission 2, lock becomes at least 3, so LevelSelection
        // leaves Locks 0 to 2 open.
        if (PlayerPrefs.GetInt("lock") < CurrentMission+1)
        {
            PlayerPrefs.SetInt("lock", CurrentMission + 1);
        }
    }
    public void OnClickNext()
    {
        MissionTime = 70;
        Levelcomplete.SetActive(false);
        Missions[CurrentMission].SetActive(false);
        CurrentMission++;
        // Stores the mission now played, so a restart replays it.
        PlayerPrefs.SetInt("SM", CurrentMission);
        Missions[CurrentMission].SetActive(true);
        Time.timeScale = 1;
    }
    public void OnclickPause()
    {
        Pause.SetActive(true);
        // Time runs almost frozen rather than stopped, so Update keeps running.
        Time.timeScale = 0.0001f;
    }
    public void OnClickResume()
    {
        Pause.SetActive(false);
        Time.timeScale = 1;
    }
    public void OnClickRestart()
    {
        // Reloads the scene, so Start reads SM again and plays the stored mission.
        Application.LoadLevel(Application.loadedLevel);

    }
    public void OnClickMainMenu()
    {
        Application.LoadLevel("mainmenu");

    }
}
