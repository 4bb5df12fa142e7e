/*
 * Runs the main menu scene, keeping player choices in PlayerPrefs so they survive scene loads and
 * restarts. Awake applies stored video quality, and Start then shows either the first-run
 * character creation panel or the saved nickname, gender model and a one-time rating prompt.
 * Update enables the save-nick and create-room buttons only while their text fields hold an
 * acceptable length. Button handlers set the Photon player name from the nickname text before any
 * join or create call, then start loading the game or arena scene. The settings panel writes its
 * slider values back to PlayerPrefs on close, and a finished rewarded ad adds items to the
 * inventory.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class Lobby : MonoBehaviour
{
    AudioSource audio;
    public string serverName;
    public InventoryController inventory;
    public GameObject CreateCharacterField;
    public Button saveNickBtn;
    public Text changeNameText;
    public Text nickname;
    public GameObject nicknameField;
    public GameObject clearCharacterPopup;
    public GameObject manModel;
    public GameObject girlModel;
    public GameObject manButton;
    public GameObject girlButton;
    /// <summary>
    /// Only while this is true does Update check the nickname length; it is set on a first run and
    /// cleared by OnSaveNick.
    /// </summary>
    bool enterName = false;
    public Canvas inventoryCanvas;
    public GameObject[] InventoryIcons;
    public GameObject rewardView;
    public GameObject rateView;
    public GameObject quitLayer;
    public GameObject settingsView;
    public Slider sens, audioS;
    public AudioController menuC;
    /// <summary>
    /// Gates room-name checking in Update; the create panel's open and close handlers set and clear
    /// it.
    /// </summary>
    bool enterServerName = false;
    public GameObject serverList;
    public Button joinButton;
    public void OnOpenServerList()
    {
        // Closing settings first writes the current slider values to PlayerPrefs, so changes are
        // not lost when the server list replaces the menu.
        if (settingsView.activeInHierarchy)
        {
            OnCloseSettings();
        }
        serverList.SetActive(true);
    }
    public void OnCloseServerList()
    {
        serverList.SetActive(false);
    }
    private int qulityId;
    public Slider videoS;
    private void Awake()
    {
        // ClearCharacter sets the Delete flag and reloads this scene, so the wipe happens here on
        // the next load; DeleteAll also removes the flag itself, so the wipe runs once.
        if (PlayerPrefs.GetInt("Delete") > 0)
            PlayerPrefs.DeleteAll();
        // Quality defaults to level 2 when no value is stored, and the slider is set to match so
        // that closing settings writes back the same level.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("VideoQ", 2));
        videoS.value = PlayerPrefs.GetInt("VideoQ", 2);
    }
    void Start()
    {
        audio = GetComponent<AudioSource>();
        Debug.Log("connect");
        audioS.value = PlayerPrefs.GetFloat("Audio", 1);
        sens.value = PlayerPrefs.GetFloat("Sens", 0.5f);
		//.set up main character data
        if (PlayerPrefs.GetInt("FirstRun", 1) > 0)
        {
            CreateCharacterField.SetActive(true);
            nicknameField.SetActive(false);
            enterName = true;
        }
		else
        {
			//.first run - off
            nicknameField.SetActive(true);
            nickname.text = PlayerPrefs.GetString("Nick");
			//.gir = on
            if (PlayerPrefs.GetInt("Girl") > 0)
            {
                
                InventoryIcons[0].SetActive(false);
                InventoryIcons[1].SetActive(true);
                girlModel.SetActive(true);
                manModel.SetActive(false);
            }
            else
            {
				//.gir = off, character = male
                InventoryIcons[0].SetActive(true);
                InventoryIcons[1].SetActive(false);
                manModel.SetActive(true);
                girlModel.SetActive(false);
            }
			//.open rate view at start
            if (PlayerPrefs.GetInt("ShowRate", 0) < 1)
            {

                rateView.SetActive(true);
                PlayerPrefs.SetInt("ShowRate", 1);
            }
        }
        print(PhotonNetwork.countOfPlayers+ " player online");
    }
    public void OnRateUs()
    {
        rateView.SetActive(false);
        Application.OpenURL("market://details?id=com.valnelia.survivalcraftfree");
    }
    public void OnCloseRateUs()
    {
        rateView.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
		//.settings of nickname field
        if (enterName == true)
        {
            // The save button is enabled only for lengths 1 to 10: for example, 11 characters or
            // an empty field both leave it disabled.
            if (changeNameText.text.Length > 10)
            {
				//.length of nickname
                saveNickBtn.interactable = false;
            }
            else
            {
                if (changeNameText.text.Length != 0)
                {
					//.length of string is correct
                    saveNickBtn.interactable = true;
                }
                else
                {
					//.field is empty
                    saveNickBtn.interactable = false;
                }
            }
        }
        if (enterServerName == true)
        {
            // Same 1 to 10 length rule as the nickname, applied to the room name typed in the
            // create panel.
            if (createRoomName.text.Length > 10)
            {
                createButton.interactable = false;
            }
            else
            {
                if (createRoomName.text.Length != 0)
                {
                    createButton.interactable = true;
                }
                else
                {
                    createButton.interactable = false;
                }
            }
        }
    }
    public void JoinRoom()
    {
		//button Join Room
        audio.Play();
        // The player name is set before joining so the room receives the current nickname.
        PhotonNetwork.playerName = nickname.text;
        PhotonNetwork.JoinRoom(serverName);

        Loading.Load(LoadingScene.Game);
    }
    public GameObject searchField;
    public Text serachNameText;
    public void SerachRoom()
    {
        audio.Play();
        PhotonNetwork.playerName = nickname.text;
        // Joins by the exact typed name, which is also the only way to reach a room made with the
        // password toggle on, since those rooms are hidden from listings.
        PhotonNetwork.JoinRoom(serachNameText.text);

        Loading.Load(LoadingScene.Game);
    }
    public void OnOpenSearchField()
    {
        audio.Play();
        searchField.SetActive(true);
    }
    public void OnCloseSearchField()
    {
        audio.Play();
        searchField.SetActive(false);
    }
    public void JoinOrCreateRoom()
    {
        audio.Play();

        PhotonNetwork.playerName = nickname.text;
        // Matchmaking only picks rooms whose lobby-visible properties include Wd equal to 1 and
        // that have a max of 8 players, which matches what CreateRoom sets.
        PhotonNetwork.JoinRandomRoom(new ExitGames.Client.Photon.Hashtable(){{"Wd", 1}}, 8);
        Loading.Load(LoadingScene.Game);
    }
    //create or connect to room
    public GameObject createField;
    public Button createButton;
    public Text createRoomName;
    public Toggle createPass;
    public void OnOpenCreateField()
    {
        audio.Play();
        enterServerName = true;
        createField.SetActive(true);
    }
    public void OnCloseCreateField()
    {
        audio.Play();
        enterServerName = false;
        createField.SetActive(false);
    }
    public void CreateRoom()
    {
        PhotonNetwork.playerName = nickname.text;
        // Listing Wd as a lobby property makes it visible to random-join filtering; without it
        // JoinOrCreateRoom could not match this room.
        RoomOptions options = new RoomOptions() { customRoomPropertiesForLobby = new string[] { "Wd" } };
        options.customRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "Wd", 1 } };
        // With the toggle on, the room is not listed and can only be joined by name through
        // SerachRoom.
        if (createPass.isOn)
        {
            options.isVisible = false;
        }
        else
        {
            options.isVisible = true;
        }
        options.maxPlayers = 8;
        PhotonNetwork.CreateRoom(createRoomName.text, options, TypedLobby.Default);
        Loading.Load(LoadingScene.Game);
    }
    public void JoinOrCreateArena()
    {
        if (settingsView.activeInHierarchy)
        {
            OnCloseSettings();
        }
        audio.Play();

        PhotonNetwork.playerName = nickname.text;
        // Uses a different property filter than JoinOrCreateRoom, so arena matchmaking and normal
        // rooms do not mix, and it loads the arena scene instead of the game scene.
        PhotonNetwork.JoinRandomRoom(new ExitGames.Client.Photon.Hashtable() { { "Ar", 2 } }, 8);
        Loading.Load(LoadingScene.Arena);
    }
    public void OnChangeGirl()
    {
        //button change character
        audio.Play();

        manModel.SetActive(false);
        girlModel.SetActive(true);
        InventoryIcons[0].SetActive(false);
        InventoryIcons[1].SetActive(true);
        // The selected button gets the active sprite and a size of 90 against 80 for the other
        // one, marking the current choice.
        manButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("b_male");
        manButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
        girlButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("b_female-active");
        girlButton.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
        // Start reads this flag on later launches to pick which model and inventory icon to show.
        PlayerPrefs.SetInt("Girl", 1);
    }
    public void OnChangeDude()
    {
        //button change character
        audio.Play();

        girlModel.SetActive(false);
        manModel.SetActive(true);
        InventoryIcons[0].SetActive(true);
        InventoryIcons[1].SetActive(false);
        manButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("b_male_active");
        manButton.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
        girlButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("b_female");
        girlButton.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
        PlayerPrefs.SetInt("Girl", 0);
    }
    public void OnSaveNick()
    {
		//button save nick
        audio.Play();
        nickname.text = changeNameText.text;
        PlayerPrefs.SetString("Nick", changeNameText.text);
        enterName = false;
        CreateCharacterField.SetActive(false);
        nicknameField.SetActive(true);
        // Clearing the first-run flag makes the next Start skip character creation and show the
        // saved nickname.
        PlayerPrefs.SetInt("FirstRun", 0);
    }
    public void OnClearCharacter()
    {
		//button clear character
        audio.Play();
        clearCharacterPopup.SetActive(true);
    }
    public void CancelClearCharacter()
    {
        audio.Play();
        clearCharacterPopup.SetActive(false);
    }
    public void ClearCharacter()
    {
        audio.Play();

        PlayerPrefs.SetInt("Delete", 1);

        Loading.Load(LoadingScene.Lobby);
    }
    public void OnQuitButton()
    {
        quitLayer.SetActive(true);
    }
    public void OnCancelQuit()
    {
        quitLayer.SetActive(false);
    }
    public void OnEnterQuit()
    {
        Application.Quit();
    }
    public void OnOpenSettings()
    {
        settingsView.SetActive(true);
        // Pairs with OnCloseSettings, which sets menuC.change back to false.
        menuC.StartUpdateAudio();

    }
    public void OnCloseSettings()
    {
        // The slider value is truncated to an int and used both as the stored level and as the
        // quality index applied right away.
        PlayerPrefs.SetInt("VideoQ", (int)videoS.value);
        PlayerPrefs.SetFloat("Sens", sens.value);
        PlayerPrefs.SetFloat("Audio", audioS.value);
        QualitySettings.SetQualityLevel((int)videoS.value);
        menuC.change = false;
        settingsView.SetActive(false);
    }
    public void OnOpenInventory()
    {
        audio.Play();
        inventoryCanvas.enabled = true;
    }
    public void OnCloseInventory()
    {
        audio.Play();
        inventoryCanvas.enabled = false;
    }
    public void OnOpenRewardView()
    {
        rewardView.SetActive(true);
    }
    public void OnCloseRewarView()
    {
        rewardView.SetActive(false);
    }
	//method handle show ad-view and receive item
    public void ShowAd()
    {
        // If the ad is not ready nothing happens and the reward view stays open.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Each AddItem call is followed at once by a refresh of the slot at idSlotUpdate,
                // read again each time, so each refresh uses the index current after that add.
                inventory.AddItem(1, 3);
                inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                inventory.AddItem(2, 3);
                inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                inventory.AddItem(3, 3);
                inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
                // Only a finished ad closes the reward view; skipped or failed results grant
                // nothing and leave it open.
                rewardView.SetActive(false);
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
