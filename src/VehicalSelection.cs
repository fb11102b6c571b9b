/*
 * Drives a vehicle-selection screen where Left and Right step an index through Vehicels, showing
 * one model at a time. For each index it reads a saved flag under "V" + index + "L" to choose
 * between a buy state (lock graphics, price, buy button) and a play state. OnEnable loads the coin
 * balance from "PlayerCoin", and a purchase deducts VP[index] and saves both the flag and the new
 * balance. Play saves the index under "SV" and, like Back, raises BlackScreen and swaps panels
 * after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class VehicalSelection : MonoBehaviour {

	public GameObject power;
	public GameObject speed;
	public GameObject acceleration;
	public GameObject handling;
	public Text PLayerCoins;
	public Text PriceText;
	public GameObject Next;
	public GameObject Back;
	public GameObject current;
	public GameObject INSUFFIECIENT;
	public GameObject BuyImage;
	public GameObject BlackScreen;

	public GameObject Lock;
	public GameObject Unlocked;
	public GameObject PlayBtn;
	public GameObject BuyBtn;

	public string[] vehicalName = new string[0];
	public GameObject[] Vehicels = new GameObject[0];
	public float[] Vpower = new float[0];
	public float[] Vspeed = new float[0];
	public float[] Vacceleration = new float[0];
	public float[] Vhandling = new float[0];
	/// <summary>
	/// Price per vehicle index: OnClickUnLock compares the balance against VP[vehicalNumber] and
	/// subtracts it, and the arrows write it into PriceText, so VP needs an entry for every index
	/// the arrows can reach.
	/// </summary>
	public int[] VP = new int[0];

	/// <summary>
	/// Index of the shown vehicle, starting at 0. It moves by one per arrow click and stays within
	/// 0 to 6, because OnClickLeft changes it only from 1 to 6 and OnClickRight only from 0 to 5.
	/// </summary>
	private int vehicalNumber=0;
	/// <summary>
	/// In-memory copy of the saved coin balance, reloaded from PlayerPrefs on every enable and
	/// written back after a purchase.
	/// </summary>
	private int playercoins=0;
	void OnEnable(){
		// BlackScreen, raised by OnClickPlay or OnClickBack before a panel swap, is lowered 0.3
		// seconds after this screen becomes active again.
		Invoke ("disableblackScreen",0.3f);
		// GetInt returns 0 when the key has never been saved, so a player with no saved balance
		// starts with zero coins.
		playercoins = PlayerPrefs.GetInt ("PlayerCoin");
		PLayerCoins.text = playercoins.ToString ();
	}

	void disableblackScreen(){
		BlackScreen.SetActive (false);
	}
	// Use this for initialization
	void Start () {
		// Only index 0 is left visible at start, matching vehicalNumber's initial value; these
		// fixed indices require Vehicels to hold at least seven entries.
		Vehicels [1].SetActive (false);
		Vehicels [2].SetActive (false);
		Vehicels [3].SetActive (false);
		Vehicels [4].SetActive (false);
		Vehicels [5].SetActive (false);
		Vehicels [6].SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnClickPlay(){
		BlackScreen.SetActive (true);
		// The selected index is saved under "SV" for whatever reads it after this screen.
		PlayerPrefs.SetInt("SV", vehicalNumber);
		// Invoke finds the method by its exact name, so this runs the lower-case showNext (Next
		// shown, current and Back hidden), not ShowNext, and the black screen is up for 0.2
		// seconds before the swap.
		Invoke("showNext",0.2f);
	}


	public void OnClickUnLock(){
		// Example: 500 coins and VP[3] = 300 leave a balance of 200 and set key "V3L" to 1, so
		// later arrow visits to index 3 show the play state.
		if (playercoins>= VP[vehicalNumber]) {
			playercoins -= VP [vehicalNumber];
			string getPrefs = "V" + vehicalNumber + "L";
			PlayerPrefs.SetInt (getPrefs, 1);
			PlayerPrefs.SetInt ("PlayerCoin", playercoins);
			PLayerCoins.text = playercoins.ToString ();

			Lock.SetActive (false);
			Unlocked.SetActive (false);
			BuyBtn.SetActive (false);
			PlayBtn.SetActive (true);
		} else {
			// Not enough coins: only the warning panel opens, and the balance and flags stay as
			// they were until OnClickInClose hides it.
			INSUFFIECIENT.SetActive (true);
		}
	}
	public void showNext(){
		Next.SetActive (true);
		current.SetActive (false);
		Back.SetActive (false);

	}

	/// <summary>
	/// Closes the insufficient-coins warning opened by OnClickUnLock.
	/// </summary>
	public void OnClickInClose(){

		INSUFFIECIENT.SetActive (false);
	}

	public void OnClickLeft(){
		// At the first vehicle there is nothing to the left, so the index stays 0 and the play
		// state is shown without any flag lookup.
		if (vehicalNumber==0) {
			Lock.SetActive (false);
			Unlocked.SetActive (false);
			PriceText.enabled = false;
			BuyImage.SetActive (false);
			PlayBtn.SetActive (true);
			BuyBtn.SetActive (false);
		} else if (vehicalNumber == 1) {
			// The current model is hidden before the index moves, and the model at the new index
			// is then shown, so the outgoing vehicle disappears as its neighbour appears.
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber--;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
			Lock.SetActive (false);
			Unlocked.SetActive (false);
			PriceText.enabled = false;
			BuyImage.SetActive (false);
			PlayBtn.SetActive (true);
			BuyBtn.SetActive (false);
		}else if(vehicalNumber==2){
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber--;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		}else if(vehicalNumber==3){
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber--;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		}else if(vehicalNumber==4){
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber--;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		}else if(vehicalNumber==5){
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber--;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		}else if(vehicalNumber==6){
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber--;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		}
		// Logs the resulting index to the Unity console.
		print (vehicalNumber);
	}

	public void OnClickRight(){
		// Each branch steps up by one and refreshes the state for the new index. At index 6 no
		// branch matches, so a click on the last vehicle changes nothing.
		if (vehicalNumber == 0) {
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber++;
			Vehicels [vehicalNumber].SetActive (true);
			// The price text is written on every step but stays disabled unless the new vehicle
			// turns out to be locked.
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			// A flag of 0 (including a key never saved, which GetInt reads as 0) means locked: the
			// lock graphics, price and buy button are shown and Play is hidden. Any other value
			// shows Play and hides the rest.
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		
			
		} else if (vehicalNumber == 1) {
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber++;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP [vehicalNumber].ToString ();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
			
		} else if (vehicalNumber ==2) {
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber++;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		} else if (vehicalNumber == 3) {
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber++;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		} else if (vehicalNumber == 4) {
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber++;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		} else if (vehicalNumber == 5) {
			Vehicels [vehicalNumber].SetActive (false);
			vehicalNumber++;
			Vehicels [vehicalNumber].SetActive (true);
			PriceText.text = VP[vehicalNumber].ToString();
			string getPrefs = "V" + vehicalNumber + "L";
			if (PlayerPrefs.GetInt (getPrefs) == 0) {
				Lock.SetActive (true);
				Unlocked.SetActive (true);
				PriceText.enabled = true;
				BuyImage.SetActive (true);
				BuyBtn.SetActive (true);
				PlayBtn.SetActive (false);
			} else {
				Lock.SetActive (false);
				Unlocked.SetActive (false);
				PriceText.enabled = false;
				BuyImage.SetActive (false);
				PlayBtn.SetActive (true);
				BuyBtn.SetActive (false);
			}
		}
		print (vehicalNumber);
	}


	public void OnClickNext(){

	}



	public void OnClickBack(){
		
		BlackScreen.SetActive (true);
		// Name lookup again, this time for the capitalised ShowNext, which shows Back and hides
		// Next and current, the opposite panel choice to showNext.
		Invoke ("ShowNext",0.2f);
	}

	/// <summary>
	/// Runs 0.2 seconds after OnClickBack, while BlackScreen still covers the panels; only
	/// OnEnable's delayed call lowers BlackScreen again.
	/// </summary>
	public void ShowNext(){
		Next.SetActive (false);
		current.SetActive (false);
		Back.SetActive (true);

	}

	void OnDisable(){

	}
	public void ShowRewardedVideoAdd () {
		
	
	}
}
