/*
 * Drives the level-select screen. Start shows the coin total and locks level buttons according to
 * the saved unlock value. A black overlay fades in with LeanTween on button presses and fades out
 * on enable or disable, and Invoke calls run the panel swaps after the fade. Clicking a level
 * writes the mission index SM and four environment values (TerrianId, SnowId, RainId, EnvId) to
 * PlayerPrefs, then loads the gameplay scene, whose Start reads SM.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{

    public GameObject Next, Back, current, BlackScreen;
    int VehicalSelected;
    public Text PlayerScore;
    int PlayerCoins;
    public GameObject[] Locks = new GameObject[0];

    // Use this for initialization
    void Start()
    {
        PlayerCoins = PlayerPrefs.GetInt("PlayerCoin");
        PlayerScore.text = PlayerCoins.ToString();
        VehicalSelected = PlayerPrefs.GetInt("SV");
        VehicalSelected = VehicalSelected + 1;
        // Locks every entry from index 28 down to the stored unlock value, so Locks needs at least
        // 29 entries. With lock = 3, entries 28 through 3 are locked and 0 to 2 stay open; with no
        // saved value (0) every entry is locked, and only the first level, which has none, is open.
        for (int unlocked = PlayerPrefs.GetInt("lock"), i = 28; i >= unlocked; i--)
        {
            Locks[i].SetActive(true);
            // Each lock must be a direct child of a Button. Disabling that Button component keeps
            // the level from being clicked.
            Locks[i].transform.parent.GetComponent<Button>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnEnable()
    {
        
        // Fades the overlay to transparent over 0.2 s. The overlay is then switched off at 0.3 s,
        // after the fade has finished.
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0, .2f);
		Invoke("disableblackScreen", .3f);
    }
    /// <summary>
    /// Called only by name through Invoke, so renaming it requires changing the strings in OnEnable
    /// and OnDisable.
    /// </summary>
    void disableblackScreen()
    {
        BlackScreen.SetActive(false);
    }
     public void OnClickPlay()
    {
        // The overlay must be active before it can fade to opaque.
        BlackScreen.SetActive(true);
        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1, .1f);
        Invoke("showNext", .2f);
        Application.LoadLevel("gameplay");
    }
    /// <summary>
    /// Reached only through Invoke("showNext"). Note that this lowercase name is a different method
    /// from ShowNext.
    /// </summary>
    public void showNext()
    {
        this.Next.SetActive(true);
        this.current.SetActive(false);
        this.Back.SetActive(false);
    }
    public void OnClickBack()
    {
        BlackScreen.SetActive(true);

        LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 1, .1f);
		// Invokes ShowNext, with a capital S, which shows Back. It is not showNext, which shows
		// Next.
		Invoke("ShowNext", .2f);
    }
    /// <summary>
    /// The reverse of showNext. It hides Next and current and shows Back.
    /// </summary>
    public void ShowNext()
    {
        this.Next.SetActive(false);

        this.current.SetActive(false);
        this.Back.SetActive(true);
    }

    void OnDisable()
    {

		// Uses the same fade-out and delayed switch-off as OnEnable.
		LeanTween.alpha(BlackScreen.GetComponent<RectTransform>(), 0, .2f);
		Invoke("disableblackScreen", .3f);
    }

    /// <summary>
    /// S is the level number as text, from "1" to "10". The stored SM is one less, so "1" gives 0,
    /// which is the Missions index GamePlayController activates. Any other string changes nothing.
    /// </summary>
    public void OnClickLevel(string S)
    {
        if (S == "1")
        {
            PlayerPrefs.SetInt("SM", 0);

            Next.SetActive(true);
            // The branches differ only in SM and these four environment values. Every branch loads
            // the same gameplay scene.
            PlayerPrefs.SetInt("TerrianId",1);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",0);
            PlayerPrefs.SetInt("EnvId",0);
            Application.LoadLevel("gameplay");
        }
        else if (S == "2")
        {
            PlayerPrefs.SetInt("SM", 1);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",0);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",0);
            PlayerPrefs.SetInt("EnvId",0);
            Application.LoadLevel("gameplay");
        }
        else if (S == "3")
        {
            print("3");
            PlayerPrefs.SetInt("SM", 2);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",3);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",0);
            PlayerPrefs.SetInt("EnvId",1);
            Application.LoadLevel("gameplay");
        }
        else if (S == "4")
        {
            PlayerPrefs.SetInt("SM", 3);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",4);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",0);
            PlayerPrefs.SetInt("EnvId",1);
            Application.LoadLevel("gameplay");
        }
        else if (S == "5")
        {
            PlayerPrefs.SetInt("SM", 4);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",1);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",1);
            PlayerPrefs.SetInt("EnvId",0);
            Application.LoadLevel("gameplay");
        }
         else if (S == "6")
        {
            PlayerPrefs.SetInt("SM", 5);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",0);
            PlayerPrefs.SetInt("SnowId",1);
            PlayerPrefs.SetInt("RainId",0);
            PlayerPrefs.SetInt("EnvId",0);
            Application.LoadLevel("gameplay");
        }
         else if (S == "7")
        {
            PlayerPrefs.SetInt("SM", 6);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",3);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",1);
            PlayerPrefs.SetInt("EnvId",1);
            Application.LoadLevel("gameplay");
        }
        else if (S == "8")
        {
            PlayerPrefs.SetInt("SM", 7);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",43);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",1);
            PlayerPrefs.SetInt("EnvId",1);
            Application.LoadLevel("gameplay");
        }
        else if (S == "9")
        {
            PlayerPrefs.SetInt("SM", 8);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",0);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",1);
            PlayerPrefs.SetInt("EnvId",0);
            Application.LoadLevel("gameplay");
        }
        else if (S == "10")
        {
            PlayerPrefs.SetInt("SM", 9);

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",1);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",1);
            PlayerPrefs.SetInt("EnvId",0);
            Application.LoadLevel("gameplay");
        }


    }
    /// <summary>
    /// Unlike OnClickLevel, this stores S as SM without subtracting one. Convert.ToInt32 throws a
    /// FormatException on non-numeric text and returns 0 for null. OnClickLevel1, 2 and 3 differ
    /// only in TerrianId: 0, 1 and 2.
    /// </summary>
    public void OnClickLevel1(string S)
    {
        PlayerPrefs.SetInt("SM",System.Convert.ToInt32(S));

        Next.SetActive(true);
        PlayerPrefs.SetInt("TerrianId",0);
        PlayerPrefs.SetInt("SnowId",0);
        PlayerPrefs.SetInt("RainId",1);
        PlayerPrefs.SetInt("EnvId",0);
        Application.LoadLevel("gameplay");
        

    }
     /// <summary>
     /// Same as OnClickLevel1, but with TerrianId 1.
     /// </summary>
     public void OnClickLevel2(string S)
    {
        PlayerPrefs.SetInt("SM",System.Convert.ToInt32(S));

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",1);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",1);
            PlayerPrefs.SetInt("EnvId",0);
            Application.LoadLevel("gameplay");
        

    }
     /// <summary>
     /// Same as OnClickLevel1, but with TerrianId 2.
     /// </summary>
     public void OnClickLevel3(string S)
    {
        PlayerPrefs.SetInt("SM",System.Convert.ToInt32(S));

            Next.SetActive(true);
            PlayerPrefs.SetInt("TerrianId",2);
            PlayerPrefs.SetInt("SnowId",0);
            PlayerPrefs.SetInt("RainId",1);
            PlayerPrefs.SetInt("EnvId",0);
            Application.LoadLevel("gameplay");
        

    }

}
