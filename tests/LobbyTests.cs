/*
 * Checks the lobby menu from start to finish: nickname entry, gender, clearing the character,
 * settings, the rate and quit dialogs, the server list, creating and joining rooms, and the
 * rewarded ad. Rooms and other players are set up through PhotonServer before ToLobby. Run
 * advances frames, so queued Photon callbacks are delivered and timed list refreshes happen.
 * Loading.Load(LoadingScene.Lobby) reloads the lobby to check what was kept in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : Play
{
    [Fact]
    public void FirstRunSavesNickOfOneToTenCharacters()
    {
        // ToLobby(null) opens with the create-character field. Save is enabled only for names of 1
        // to 10 characters: "" (0) and "ElevenChars" (11) fail and "TenCharsOk" (10) passes, each
        // checked after one frame.
        ToLobby(null);
        Run(0.1f);
        var lobby = Lobby;
        Assert.True(lobby.CreateCharacterField.activeSelf);
        foreach (var typed in new[] { "", "ElevenChars", "TenCharsOk" })
        {
            lobby.changeNameText.text = typed;
            Run(0.02f);
            Assert.Equal(typed == "TenCharsOk", lobby.saveNickBtn.interactable);
        }
        // Saving stores Nick, sets FirstRun to 0 and switches to the nickname field showing the
        // name.
        lobby.OnSaveNick();
        Assert.Equal("TenCharsOk", PlayerPrefs.GetString("Nick"));
        Assert.Equal(0, PlayerPrefs.GetInt("FirstRun"));
        Assert.True(lobby.nicknameField.activeSelf);
        Assert.Equal("TenCharsOk", lobby.nickname.text);
    }

    [Fact]
    public void GenderIsShownAndKept()
    {
        ToLobby();
        Run(0.1f);
        // Choosing the girl swaps the model, the button's sprite and width (90), and stores Girl
        // 1. After a reload the girl model and InventoryIcons[1] still show; OnChangeDude stores
        // 0.
        Lobby.OnChangeGirl();
        Assert.True(Lobby.girlModel.activeSelf);
        Assert.False(Lobby.manModel.activeSelf);
        Assert.Equal("b_female-active", Lobby.girlButton.GetComponent<Image>().sprite.name);
        Assert.Equal(90, Lobby.girlButton.GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(1, PlayerPrefs.GetInt("Girl"));
        Loading.Load(LoadingScene.Lobby);
        Run(0.1f);
        Assert.True(Lobby.girlModel.activeSelf);
        Assert.True(Lobby.InventoryIcons[1].activeSelf);
        Lobby.OnChangeDude();
        Assert.True(Lobby.manModel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Girl"));
    }

    [Fact]
    public void ClearedCharacterStartsAsFirstRun()
    {
        ToLobby();
        Run(0.1f);
        Lobby.inventory.AddItem(1, 5);
        PlayerPrefs.SetInt("AmoId_3", 7);
        PlayerPrefs.SetInt("AmoValue_3", 1);
        // After 4.1 s the 5 wood are saved as ItemValue_2. Clearing empties Nick and AmoValue_3,
        // leaves only items 0 and 4, and brings back the create-character field.
        Run(4.1f);
        Assert.Equal(5, PlayerPrefs.GetInt("ItemValue_2"));
        Lobby.OnClearCharacter();
        Assert.True(Lobby.clearCharacterPopup.activeSelf);
        // Cancel only hides the popup; ClearCharacter does the wipe.
        Lobby.CancelClearCharacter();
        Assert.False(Lobby.clearCharacterPopup.activeSelf);
        Lobby.ClearCharacter();
        Run(0.1f);
        Assert.True(Lobby.CreateCharacterField.activeSelf);
        Assert.Equal("", PlayerPrefs.GetString("Nick"));
        Assert.Equal(new[] { 0, 4 }, Lobby.inventory.Item.Where(i => i.itemName != null).Select(i => i.itemId));
        Assert.Equal(0, PlayerPrefs.GetInt("AmoValue_3"));
    }

    [Fact]
    public void SettingsAreAppliedAndSaved()
    {
        ToLobby();
        Run(0.1f);
        Lobby.OnOpenSettings();
        Lobby.audioS.value = 0.3f;
        // While settings are open, the volume follows the audio slider (0.3 after a few frames).
        // After closing, moving the slider to 1 changes nothing, and quality 0 is applied on
        // close.
        Run(0.05f);
        Assert.Equal(0.3f, AudioListener.volume);
        Lobby.videoS.value = 0;
        Lobby.sens.value = 0.9f;
        Lobby.OnCloseSettings();
        Assert.False(Lobby.settingsView.activeSelf);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Lobby.audioS.value = 1;
        Run(0.05f);
        Assert.Equal(0.3f, AudioListener.volume);
        Loading.Load(LoadingScene.Lobby);
        // Quality is forced to 5 after Load but before the reloaded lobby's frames run. The lobby
        // puts back 0 from the saved settings, along with sensitivity 0.9 and audio 0.3.
        QualitySettings.SetQualityLevel(5);
        Run(0.1f);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Equal(0.9f, Lobby.sens.value);
        Assert.Equal(0.3f, Lobby.audioS.value);
    }

    [Fact]
    public void RateViewOpensOnceAndDialogsOpenAndClose()
    {
        ToLobby();
        // ShowRate 0 followed by a reload brings up the rate view. After OnRateUs it stays hidden
        // on the next load.
        PlayerPrefs.SetInt("ShowRate", 0);
        Loading.Load(LoadingScene.Lobby);
        Run(0.1f);
        Assert.True(Lobby.rateView.activeSelf);
        Lobby.OnRateUs();
        Assert.False(Lobby.rateView.activeSelf);
        Loading.Load(LoadingScene.Lobby);
        Run(0.1f);
        Assert.False(Lobby.rateView.activeSelf);
        Lobby.OnQuitButton();
        Assert.True(Lobby.quitLayer.activeSelf);
        Lobby.OnCancelQuit();
        Assert.False(Lobby.quitLayer.activeSelf);
        // Confirming the quit is checked through Application.quitting.
        Lobby.OnEnterQuit();
        Assert.True(Application.quitting);
    }

    [Fact]
    public void ServerListShowsWorldRoomsAndFullOneDisablesJoin()
    {
        // Four rooms exist before the lobby opens: Forest with 1 player, Full with 8 of 8, an
        // Arena room with only the Ar property, and Glade with 1. The list shows the three Wd
        // rooms in order and selects the first.
        var forest = PhotonServer.AddRoom("Forest", new ExitGames.Client.Photon.Hashtable { { "Wd", 1 } }, 8);
        PhotonServer.AddPlayer(forest, "Other");
        var full = PhotonServer.AddRoom("Full", new ExitGames.Client.Photon.Hashtable { { "Wd", 1 } }, 8);
        for (int i = 0; i < 8; i++) PhotonServer.AddPlayer(full, "P" + i);
        PhotonServer.AddRoom("Arena", new ExitGames.Client.Photon.Hashtable { { "Ar", 2 } }, 8);
        var glade = PhotonServer.AddRoom("Glade", new ExitGames.Client.Photon.Hashtable { { "Wd", 1 } }, 8);
        PhotonServer.AddPlayer(glade, "Third");
        ToLobby();
        Lobby.OnOpenServerList();
        Run(1.1f);
        var list = Find<ServerList>("Main Camera");
        var slots = list.slots.Select(s => s.GetComponent<ServerSlot>()).ToList();
        Assert.Equal(new[] { "Forest", "Full", "Glade" }, slots.Select(s => s.serverName));
        Assert.Equal("1 / 8", slots[0].playersCountText.text);
        Assert.Equal("Forest", Lobby.serverName);
        Assert.True(Lobby.joinButton.interactable);
        // Selecting the full room disables Join. Selecting Glade keeps it selected through 10 s of
        // refreshes.
        slots[1].OnPointerDown(null);
        Assert.Equal("Full", Lobby.serverName);
        Assert.False(Lobby.joinButton.interactable);
        slots[2].OnPointerDown(null);
        Run(10f);
        Assert.Equal("Glade", Lobby.serverName);
        // When Forest's only player leaves, RemovePlayer drops the empty room. After the next
        // refresh Glade is second, and the Select highlight follows it to list.slots[1].
        PhotonServer.RemovePlayer(forest.players.Single());
        Run(10f);
        var select = GameObject.FindGameObjectWithTag("Select").GetComponent<RectTransform>();
        Assert.Equal(list.slots[1].GetComponent<RectTransform>().anchoredPosition, select.anchoredPosition);
        // The Game scene loads once Loading gets OnJoinedRoom, and the client is in Glade.
        Lobby.JoinRoom();
        Run(0.1f);
        Assert.Equal("Game", Host.scene);
        Assert.Equal(glade, PhotonNetwork.room);
    }

    [Fact]
    public void CreatedRoomIsListedAndRandomJoinCreatesWhenNoRoom()
    {
        ToLobby();
        Lobby.OnOpenCreateField();
        // An 11-character room name disables Create; "Camp" enables it.
        Lobby.createRoomName.text = "ElevenChars";
        Run(0.02f);
        Assert.False(Lobby.createButton.interactable);
        Lobby.createRoomName.text = "Camp";
        Run(0.02f);
        Assert.True(Lobby.createButton.interactable);
        // The creator is the room's first player and so isMasterClient, and the room is listed
        // with Wd 1.
        Lobby.CreateRoom();
        Run(0.1f);
        Assert.Equal("Game", Host.scene);
        Assert.Equal("Camp", PhotonNetwork.room.name);
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.Equal(new[] { "Camp" }, PhotonNetwork.GetRoomList().Where(r => r.customProperties["Wd"].Equals(1)).Select(r => r.name));

        Host.Reset();
        Scenes.Register();
        ToLobby();
        // A search for a missing room fails, Loading's object is destroyed, and the scene stays
        // Lobby.
        Lobby.serachNameText.text = "Nowhere";
        Lobby.SerachRoom();
        Run(0.1f);
        Assert.Equal("Lobby", Host.scene);
        // With no rooms, the random join fails and Loading creates a room with Wd 1 and 8 places,
        // holding only this client, whose name is "Hunter".
        Lobby.JoinOrCreateRoom();
        Run(0.1f);
        Assert.Equal("Game", Host.scene);
        Assert.Same(PhotonNetwork.player, PhotonServer.rooms.Single().players.Single());
        Assert.Equal(1, PhotonNetwork.room.customProperties["Wd"]);
        Assert.Equal(8, PhotonNetwork.room.maxPlayers);
        Assert.Equal("Hunter", PhotonNetwork.playerName);

        // the same machine then plays a second client: it lists that room and joins it at random
        var first = PhotonNetwork.room;
        // Replacing room and player stops inRoom and isMasterClient from seeing the first client.
        // The first player object stays in first.players, and connecting gives the new one the
        // next ID.
        PhotonNetwork.room = null;
        PhotonNetwork.player = new PhotonPlayer(-1, "");
        ToLobby("Second");
        Lobby.OnOpenServerList();
        Run(1.1f);
        // The only room is selected. The random join finds it because its Wd property is listed
        // for the lobby, and it then holds 2 players.
        Assert.Equal(first.name, Lobby.serverName);
        Lobby.JoinOrCreateRoom();
        Run(0.1f);
        Assert.Same(first, PhotonNetwork.room);
        Assert.Equal(2, first.playerCount);
    }

    [Fact]
    public void RewardedAdGivesThreeOfEach()
    {
        ToLobby();
        Run(0.1f);
        // The stub ad reports Finished at once, so ShowAd gives 3 each of items 1, 2 and 3 and
        // hides the reward view.
        Lobby.OnOpenRewardView();
        Lobby.ShowAd();
        Assert.False(Lobby.rewardView.activeSelf);
        foreach (var id in new[] { 1, 2, 3 })
            Assert.Equal(3, Lobby.inventory.Item.First(i => i.itemId == id).itemValue);
    }

    [Fact]
    public void PreviewShowsSavedEquipmentAndSkyDrifts()
    {
        // Saved item 7 in slot 3 turns on the preview slot's icon and playerAmoPhysic[13].
        PlayerPrefs.SetInt("AmoId_3", 7);
        PlayerPrefs.SetInt("AmoValue_3", 1);
        ToLobby();
        Run(0.1f);
        var menu = Find<PlayerMenu>("Character");
        Assert.True(menu.playerAmoSlots[3].transform.GetChild(1).GetComponent<Image>().enabled);
        Assert.True(menu.playerAmoPhysic[13].activeSelf);
        // A horizontal axis of 1 turns the preview within 0.5 s.
        CrossPlatform(1);
        var before = menu.transform.eulerAngles.y;
        Run(0.5f);
        Assert.NotEqual(before, menu.transform.eulerAngles.y);
        var cloud = GameObject.Find("Cloud0").transform;
        // A cloud placed just short of x 2000 wraps to below -1900 within 0.1 s.
        cloud.localPosition = new Vector3(1999.99f, 50, 0);
        Run(0.1f);
        Assert.True(cloud.localPosition.x < -1900);
    }

    /// <summary>
    /// The stub keeps this axis value until it is set again or reset.
    /// </summary>
    static void CrossPlatform(float h) { UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetAxis("Horizontal", h); }
}
