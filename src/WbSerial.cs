/*
 * Gates the game behind serial activation. At start, a stored serial and hash are checked against
 * a SHA-1 of a fixed salt, the serial and a machine identifier, and nextSceneName loads if they
 * match. Otherwise OnGUI draws an immediate-mode dialog where the 16-character serial is typed
 * into four 4-character boxes. Online, downloadSerialInformation posts the serial, game code and
 * identifier to a server and stores the hash it returns. In phone mode the user types the hash
 * instead. Both paths write PlayerPrefs and then rerun checkSerial, which alone decides whether
 * the game continues.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;

public class WbSerial : MonoBehaviour {

	//GAME OPTIONS
	private const string SERIAL_INFO_URL = "http://serials.example/serials-test/serial.php";
	/// <summary>
	/// Sent as the gameCode form field with every online check.
	/// </summary>
	private const string GAME_CODE = "myGameCode";
	/// <summary>
	/// Prefixed to the serial and the machine identifier before hashing in checkSerial.
	/// </summary>
	private const string SALT = "xxx";
	
	//CONSTANT GAME CONSTANTS
	private const string PREF_SERIAL_KEY = "SERIAL_KEY";
	/// <summary>
	/// PlayerPrefs keys for the expected hash and for the fallback identifier used when no network
	/// adapter qualifies.
	/// </summary>
	private const string PREF_HASH_KEY = "HASH_KEY";
	private const string PREF_ACTIVATION_KEY = "ACTIVATION_KEY";
	
	/// <summary>
	/// Contents of the four serial boxes; each is cut to 4 characters, trimmed and uppercased on
	/// every OnGUI pass.
	/// </summary>
	private string serialBlock1 = "";
	private string serialBlock2 = "";
	private string serialBlock3 = "";
	private string serialBlock4 = "";
	/// <summary>
	/// Hash typed in phone mode; it is saved under PREF_HASH_KEY when confirmed.
	/// </summary>
	private string hashBlock = "";
	
	private bool showSerialUi = false;
	private bool showPhoneActivation = false;
	private bool phoneActivationError = false;
	
	public GUIStyle bgStyle;
	public GUIStyle inputGroupStyle, inputHashStyle;
	public GUIStyle headlineStyle, stateStyle;
	public GUIStyle statePhoneStyle;
	
	public GUIStyle confirmBtnStyle;
	public GUIStyle phoneBtnStyle;
	
	public Texture phoneIcon;
	public Texture netIcon;
	
	
	public string nextSceneName = "";
	
	public string headlineText = "You're about to start…";
	public string checkText = "Check >";
	public string enterSerialText = "Please enter your 16-digit serial number to initially register your game.";
	public string serialInvalidText = "The entered serial is invalid. Please contact support.";
	public string tooManyRegistrationsText = "The entered serial was activated to many times. Please contact support.";
	public string internalErrorText = "An error occurred while checking the entered serial. Please contact support.";
	public string offlineText = "You are offline. Please connect to the internet to initially register your game.";
	public string phoneActivationText = "Phone Activation";
	public string phoneInfoText = "Please call the support to activate your game by phone. Look in the manual for support number.";
	public string phoneErrorText = "An error occurred during activation process. Please contact support.";
	
	/*Serial Menu Variables*/
	private string serial = "";
	private string serialState = "";
	/// <summary>
	/// Machine identifier shown to the user as the activation code; it is set in Start only when
	/// the stored serial fails.
	/// </summary>
	private string macAdress = "";
	/// <summary>
	/// False while offline or while a server request is running; it disables the serial boxes and
	/// the check button.
	/// </summary>
	private bool enableSerialUi = true;
	
	
	void continueGame(){
		DebugManager.Log("Continue Game");
		ProjectSceneManager.LoadLevel(nextSceneName);
		
	}
	
	/// <summary>
	/// A matching stored serial skips the dialog entirely. Otherwise connectivity decides whether
	/// the boxes start enabled or offlineText is shown. Phone mode stays reachable either way.
	/// </summary>
	public void Start() {
		if(checkSerial()){
			continueGame();
		} else {
			macAdress = getMacAddress();
			
			showSerialUi = true;
			if(Application.internetReachability != NetworkReachability.NotReachable) {
				// Connected to the internet
				enableSerialUi = true;
				serialState = enterSerialText;
			} else {
				enableSerialUi = false;
				serialState = offlineText;
			}
		}
	}

	public void OnGUI() {
		if(showSerialUi){
			float sHeight = showPhoneActivation ? 350f : 300f;
			// Centres a 640-pixel-wide group; phone mode is 50 pixels taller, so its top is
			// Screen.height/2 − 175 instead of − 150.
			GUI.BeginGroup(new Rect(Screen.width * 0.5f - 640 * 0.5f, Screen.height * 0.5f - sHeight * 0.5f, 640, sHeight));
			GUI.Label(new Rect(0, 0, 640, sHeight), "", bgStyle);
			
			if(!showPhoneActivation){
				GUI.Label(new Rect(20, 20, 360, 40), headlineText, headlineStyle);
				
				GUI.enabled = enableSerialUi;
				serialBlock1 = GUI.TextField(new Rect(30, 90, 80, 40), serialBlock1, inputGroupStyle);
				// Trim runs after truncation, so a box holding spaces ends up shorter than 4 and
				// keeps the check button disabled.
				serialBlock1 = serialBlock1.Substring(0, Mathf.Min(4, serialBlock1.Length)).Trim().ToUpper();
				serialBlock2 = GUI.TextField(new Rect(120, 90, 80, 40), serialBlock2, inputGroupStyle);
				serialBlock2 = serialBlock2.Substring(0, Mathf.Min(4, serialBlock2.Length)).Trim().ToUpper();
				serialBlock3 = GUI.TextField(new Rect(210, 90, 80, 40), serialBlock3, inputGroupStyle);
				serialBlock3 = serialBlock3.Substring(0, Mathf.Min(4, serialBlock3.Length)).Trim().ToUpper();
				serialBlock4 = GUI.TextField(new Rect(300, 90, 80, 40), serialBlock4, inputGroupStyle);
				serialBlock4 = serialBlock4.Substring(0, Mathf.Min(4, serialBlock4.Length)).Trim().ToUpper();
				
				// Example: "ABCD", "EFGH", "IJKL" and "MNOP" sum to 16 and enable the button; one
				// short box makes the total 15 or less.
				GUI.enabled = enableSerialUi && 16 == ( serialBlock1.Length + serialBlock2.Length + serialBlock3.Length + serialBlock4.Length  ); // 16-digit-check
				if (GUI.Button(new Rect(410, 90, 200, 40), checkText, confirmBtnStyle)) {
					StartCoroutine(downloadSerialInformation());
				}
				GUI.enabled = true;
				
				if(serialState != ""){
					GUI.Label(new Rect(20, 90, 400, 40), serialState,stateStyle);
				}
			} else {
				GUI.Label(new Rect(20, 20, 360, 40), phoneActivationText, headlineStyle);

				serialBlock1 = GUI.TextField(new Rect(30, 90, 80, 40), serialBlock1, inputGroupStyle);
				serialBlock1 = serialBlock1.Substring(0, Mathf.Min(4, serialBlock1.Length)).Trim().ToUpper();
				serialBlock2 = GUI.TextField(new Rect(120, 90, 80, 40), serialBlock2, inputGroupStyle);
				serialBlock2 = serialBlock2.Substring(0, Mathf.Min(4, serialBlock2.Length)).Trim().ToUpper();
				serialBlock3 = GUI.TextField(new Rect(210, 90, 80, 40), serialBlock3, inputGroupStyle);
				serialBlock3 = serialBlock3.Substring(0, Mathf.Min(4, serialBlock3.Length)).Trim().ToUpper();
				serialBlock4 = GUI.TextField(new Rect(300, 90, 80, 40), serialBlock4, inputGroupStyle);
				serialBlock4 = serialBlock4.Substring(0, Mathf.Min(4, serialBlock4.Length)).Trim().ToUpper();

				hashBlock = GUI.TextField(new Rect(30, 140, 350, 40), hashBlock, inputHashStyle);
				hashBlock = hashBlock.Trim().ToUpper();

                // Also requires a non-empty hash, and enableSerialUi still applies, so a pending
                // online check blocks this button too.
                GUI.enabled = enableSerialUi && 16 == (serialBlock1.Length + serialBlock2.Length + serialBlock3.Length + serialBlock4.Length) && hashBlock.Length > 0; // 16-digit-check

                if (GUI.Button(new Rect(410, 90, 200, 40), checkText, confirmBtnStyle)) {

                    // Stores the typed serial and hash as if a server had returned them, and
                    // checkSerial then decides. On a mismatch the values stay in PlayerPrefs and
                    // only the message text changes.
                    serial = ( serialBlock1 + serialBlock2 + serialBlock3 + serialBlock4  );
					serial = serial.Substring(0, Mathf.Min(16, serial.Length)).Trim().ToUpper();
					hashBlock = hashBlock.Trim().ToUpper().Replace(" ", "");
					PlayerPrefs.SetString(PREF_SERIAL_KEY, serial);
					PlayerPrefs.SetString(PREF_HASH_KEY, hashBlock);

					if (checkSerial()) {
						showSerialUi = false;
						continueGame();
					} else {
						phoneActivationError = true;
					}
				}
                GUI.enabled = true;

                GUI.Label(new Rect(20, 125, 450, 40), (phoneActivationError ? phoneErrorText : phoneInfoText) + "\n\nActivation Code: " + macAdress, statePhoneStyle);
			}
			
			// Switches between online and phone modes; the icon shows the mode a click switches
			// to.
			if(GUI.Button(new Rect(570, sHeight-60, 40, 40), !showPhoneActivation ? phoneIcon : netIcon, phoneBtnStyle)) {
				showPhoneActivation = !showPhoneActivation;
			}
			
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Recomputes the hash from the stored serial and the current machine identifier, so a
	/// different first-ranked adapter or a cleared activation key makes a formerly valid activation
	/// fail. getSHA1Hash yields uppercase hex and the comparison is exact, so a stored hash must be
	/// uppercase to match.
	/// </summary>
	private bool checkSerial(){
		if (PlayerPrefs.HasKey(PREF_SERIAL_KEY) && PlayerPrefs.HasKey(PREF_HASH_KEY) && getSHA1Hash(SALT + PlayerPrefs.GetString(PREF_SERIAL_KEY) + getMacAddress()) == PlayerPrefs.GetString(PREF_HASH_KEY) ) {
			return true;
			
		}
		return false;
		
	}
	
	/// <summary>
	/// The UI is locked here and unlocked again on every outcome path below.
	/// </summary>
	private IEnumerator downloadSerialInformation()
	{
		enableSerialUi = false;
		serialState = "";
		serial = (serialBlock1 + serialBlock2 + serialBlock3 + serialBlock4);
		serial = serial.Substring(0, Mathf.Min(16, serial.Length)).Trim().ToUpper();
		
		WWWForm sForm = new WWWForm(); 
		sForm.AddField( "serial", serial); 
        sForm.AddField( "gameCode", GAME_CODE);
        sForm.AddField( "mac", getMacAddress());
		
        WWW www = new WWW(SERIAL_INFO_URL, sForm);
		
		// Yielding the WWW object resumes the coroutine when the request finishes.
		yield return www;
		
		if (www.isDone) {
			if(www.error == "" || www.error == null){
				/* Server responded without error message */
				
				try {
					WbJsonParser parser = new WbJsonParser(www.text);
					Dictionary<string, System.Object> dict = parser.Parse();
					
					// A missing "code" key or a non-numeric value throws and lands in the catch,
					// which shows internalErrorText.
					WbSerialServerResponse response = (WbSerialServerResponse)Convert.ToInt32(dict["code"]);
					
					if(response == WbSerialServerResponse.NoError){
						// The serial is stored only after the server returns NoError; if the
						// returned hash fails checkSerial, the dialog re-enables with no message.
						PlayerPrefs.SetString(PREF_SERIAL_KEY, serial);
						PlayerPrefs.SetString(PREF_HASH_KEY, Convert.ToString(dict["hash"]));
						
						if(checkSerial()){
							/* Serial was successfully registered */
							showSerialUi = false;
							continueGame();
						}
					}else if(response == WbSerialServerResponse.InvalidSerial){
						serialState = serialInvalidText;
					}else if(response == WbSerialServerResponse.TooManyRegistrations){
						serialState = tooManyRegistrationsText;
					}else if(response == WbSerialServerResponse.InternalError){
						serialState = internalErrorText;
					}
					enableSerialUi = true;
				} catch (System.Exception ex1) { 
					DebugManager.Log("Error while parsing Serial-Information JSON.\nDetails: " + ex1.Message); 
					serialState = internalErrorText;
					enableSerialUi = true;
				};
				
			}else{
				DebugManager.Log("Error while downloading Serial-Information\nUrl: " + SERIAL_INFO_URL + "\nDetails: " + www.error);
				serialState = internalErrorText;
				enableSerialUi = true;
			}
		}else{
			DebugManager.Log("Error while downloading Serial-Information\nUrl: " + SERIAL_INFO_URL + "\nDetails: " + www.error);
			serialState = internalErrorText;
			enableSerialUi = true;
		}

	}

	/// <summary>
	/// Picks one adapter to identify the machine. It drops tunnels and adapters whose address has
	/// fewer than 12 characters. The sort puts later entries of networkInterfaceTypes first and
	/// unlisted types last, since IndexOf gives those -1. Adapters of the same type go fastest
	/// first. Example: an Ethernet adapter and a Wireless80211 adapter give the Ethernet address.
	/// </summary>
	string getMacAddress(){
        List<NetworkInterfaceType> networkInterfaceTypes = new List<NetworkInterfaceType>();
        networkInterfaceTypes.Add(NetworkInterfaceType.Wireless80211);
        networkInterfaceTypes.Add(NetworkInterfaceType.Ethernet);
        networkInterfaceTypes.Add(NetworkInterfaceType.FastEthernetFx);
        networkInterfaceTypes.Add(NetworkInterfaceType.FastEthernetT);
        networkInterfaceTypes.Add(NetworkInterfaceType.Ethernet3Megabit);

        List<NetworkInterface> networkInterfaceSorted = new List<NetworkInterface>(NetworkInterface.GetAllNetworkInterfaces());
        networkInterfaceSorted.RemoveAll(delegate (NetworkInterface n) { return n.GetPhysicalAddress().ToString().Length < 12 || n.NetworkInterfaceType == NetworkInterfaceType.Tunnel; });
        networkInterfaceSorted.Sort(
            delegate (NetworkInterface a, NetworkInterface b) {
                if (a.NetworkInterfaceType != b.NetworkInterfaceType) {
                    return networkInterfaceTypes.IndexOf(a.NetworkInterfaceType) > networkInterfaceTypes.IndexOf(b.NetworkInterfaceType) ? -1 : 1;
                } else
					return a.Speed > b.Speed ? -1 : 1;
			}
		);

        if(networkInterfaceSorted.Count > 0){
            return networkInterfaceSorted[0].GetPhysicalAddress().ToString().ToUpper();
        } else {
            if(PlayerPrefs.HasKey(PREF_ACTIVATION_KEY))
                return PlayerPrefs.GetString(PREF_ACTIVATION_KEY);

            // Without a usable adapter, a random 6-digit number is saved once and then reused, so
            // the identifier stays stable on that device.
            int activationKey = UnityEngine.Random.Range(100000, 999999); // 6 Ziffern
            PlayerPrefs.SetString(PREF_ACTIVATION_KEY, activationKey.ToString());

            return activationKey.ToString();
        }
	}

	/// <summary>
	/// Returns the SHA-1 of the UTF-8 text as 40 uppercase hex characters. Each byte is padded to
	/// two digits, so 0x0A becomes "0a" before uppercasing.
	/// </summary>
	public string getSHA1Hash(string text) {
	
		SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
		
		byte[] data = Encoding.UTF8.GetBytes(text);
		byte[] hash;
		
		hash = sha1.ComputeHash(data);
		
		string hashText = null;
		string hexa = null;
		
		for( int i = 0; i < hash.Length; i++) {

			hexa = Convert.ToString(hash[i], 16);
			
			if(hexa.Length == 1)
				 hexa = "0" + hexa;
			
			hashText = hashText + hexa;
		}   
		
		return hashText.ToUpper();
	}
	
	
	/// <summary>
	/// Inspector context-menu action that clears the serial and hash so the dialog shows on the
	/// next start; the fallback activation key is kept.
	/// </summary>
	[ ContextMenu("Remove Serial Player Prefs") ]
	public void removeSerialPlayerPrefs(){
		if(PlayerPrefs.HasKey(PREF_SERIAL_KEY)){
			PlayerPrefs.DeleteKey(PREF_SERIAL_KEY);
		}
		if(PlayerPrefs.HasKey(PREF_HASH_KEY)){
			PlayerPrefs.DeleteKey(PREF_HASH_KEY);
		}
	}
}
