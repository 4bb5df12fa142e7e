/*
 * Plays the Game scene end to end. Each test reaches a world room through ToGame, then drives
 * input, RPCs and the fake server, advancing time with Run before each check. The tests cover
 * spawning and remote avatars, movement, hunger, damage and respawn, gathering, arrows, beast
 * loot, building, the boat between levels, the campfire UI, state streaming and leaving, and
 * clouds and popups.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Input = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

public class WorldTests : WorldPlay
{
    /// <summary>
    /// Sums the stack values of every inventory entry with that id, so split stacks count together;
    /// entries of id 1 holding 3 and 2 give 5.
    /// </summary>
    int Count(int id) { return inventory.Item.Where(i => i.itemId == id).Sum(i => i.itemValue); }

    [Fact]
    public void PlayerEntersWorldAndOthersShowTheirNick()
    {
        // Set before entering, so the local avatar spawns with the girl model and uses its
        // animator.
        PlayerPrefs.SetInt("Girl", 1);
        ToGame();
        Assert.Equal(new Vector3(0, 1, 0), me.transform.position);
        Assert.True(me.photonView.isMine);
        Assert.Equal("100", Game.hpText.text);
        Assert.True(me.GirlModel.activeSelf);
        Assert.Equal(me.GirlAnimator, me.anim);
        var other = Other("Wolf", new Vector3(5, 1, 5));
        // Remote avatars are renamed by owner id and show the joining client's nick on an enabled
        // canvas.
        Assert.Equal("Network Player " + other.photonView.ownerId, other.name);
        Assert.Equal("Wolf", other.playerNick.text);
        Assert.True(other.playerCan.enabled);
        // The buffered RPC marks the remote avatar as a girl; the lethal 200 damage then hides its
        // model until OnShowBody shows the girl model and disables its movement.
        other.photonView.RPC("ImGirlReceived", PhotonTargets.AllBuffered);
        other.photonView.RPC("OnDmgReceived", PhotonTargets.All, 200f, me.photonView.ownerId);
        Assert.False(other.GirlModel.activeSelf);
        other.photonView.RPC("OnShowBody", PhotonTargets.All);
        Assert.True(other.GirlModel.activeSelf);
        Assert.False(other.ManModel.activeSelf);
        Assert.False(other.GetComponent<PlayerMoveController>().enabled);
        Assert.Equal(2, Game.players.Count);

        // With Level at 1, returning to the Lobby and rejoining spawns the avatar at the level two
        // point instead of the origin.
        PlayerPrefs.SetInt("Level", 1);
        Loading.Load(LoadingScene.Lobby);
        Run(0.1f);
        Lobby.JoinOrCreateRoom();
        Run(0.2f);
        Assert.Equal(Game.level2Point.position, Find<NetworkPlayer>("me").transform.position);
    }

    [Fact]
    public void MovesJumpsFromGroundOnlyAndTurns()
    {
        ToGame();
        // Full forward input for one second must leave z between 4 and 6 and set the Run flag.
        Input.SetAxis("Vertical", 1);
        Run(1);
        Assert.InRange(me.transform.position.z, 4, 6);
        Assert.True(me.anim.GetBool("Run"));
        Input.SetAxis("Vertical", 0);
        Input.SetButtonDown("Jump");
        Run(0.2f);
        Assert.True(me.transform.position.y > 1.5f);
        Assert.True(me.anim.GetBool("Jump"));
        Input.SetButtonUp("Jump");
        Run(2);
        // After two seconds the jump has landed, and y is back at 1 to one decimal place.
        Assert.Equal(1, me.transform.position.y, 1);
        // At height 6 the player is airborne, so Jump adds no lift and vertical velocity stays
        // negative.
        Place(new Vector3(0, 6, 0));
        Input.SetButtonDown("Jump");
        Run(0.1f);
        Assert.True(me.GetComponent<Rigidbody>().velocity.y < 0);
        Input.SetButtonUp("Jump");
        Input.SetAxis("Mouse X", 1);
        Run(0.1f);
        Assert.NotEqual(0, me.transform.eulerAngles.y);
    }

    [Fact]
    public void HungerEmptiesFoodThenHp()
    {
        ToGame();
        // Food at 2 runs out within 6.1 seconds; the next 5 hungry seconds must take between 2 and
        // 5 hp from 100.
        me.currFood = 2;
        Run(6.1f);
        Assert.True(me.isHungry);
        Assert.Equal("0", Game.foodText.text);
        Run(5);
        Assert.InRange(me.currHp, 95, 98);
    }

    [Fact]
    public void ArmourDividesDamageAndDeathRespawns()
    {
        ToGame();
        var wolf = Other("Wolf", new Vector3(5, 1, 5));
        // With armour 20, a hit of 30 removes only 15 hp, leaving 85 and a bar filled to 0.85.
        me.Armor = 20;
        me.photonView.RPC("OnDmgReceived", PhotonTargets.All, 30f, wolf.photonView.ownerId);
        Assert.Equal(85, me.currHp);
        Assert.Equal(0.85f, me.cameraLook.hpBar.fillAmount);
        // Set so the death can be seen to reset it to 0.
        PlayerPrefs.SetInt("Level", 1);
        me.photonView.RPC("OnDmgReceived", PhotonTargets.All, 200f, wolf.photonView.ownerId);
        Assert.True(me.isDie);
        Assert.False(me.ManModel.activeSelf);
        Assert.False(me.GetComponent<PlayerMoveController>().enabled);
        Assert.Equal("Killed by Wolf", Game.killText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
        Assert.NotNull(GameObject.Find("dieClouds(Clone)"));
        // After 3.1 seconds the player has respawned with 100 hp and 49 food, the model and
        // movement are back and the clouds are gone; 3 more seconds lower food to 48.
        Run(3.1f);
        Assert.False(me.isDie);
        Assert.Equal(100, me.currHp);
        Assert.Equal(49, me.currFood);
        Assert.True(me.ManModel.activeSelf);
        Assert.False(Game.killText.gameObject.activeSelf);
        Assert.True(me.GetComponent<PlayerMoveController>().enabled);
        Assert.Null(GameObject.Find("dieClouds(Clone)"));
        Run(3);
        Assert.Equal(48, me.currFood);
    }

    [Fact]
    public void MeleeGathersWithTheRightTool()
    {
        ToGame();
        var stone = GameObject.Find("Stone");
        Place(new Vector3(14, 1, 8.5f));
        // Dragging a slot onto the ammo slot equips it; the slot 0 item gathers nothing from the
        // stone and no Attack animation starts.
        inventory.Slots[0].GetComponent<SlotScript>().OnDrag(null);
        amo.OnDrop(null);
        Press("Attack");
        Assert.Equal(0, Count(3));
        Assert.False(me.anim.GetBool("Attack"));

        var tree = GameObject.Find("Wood");
        float count = tree.GetComponent<ResourceController>().resCount;
        Place(new Vector3(10, 1, 8.5f));
        // One press for each unit of resCount yields exactly that many of item 1 and removes the
        // tree.
        for (int i = 0; i < count; i++) Press("Attack");
        Assert.Equal((int)count, Count(1));
        Assert.Null(GameObject.Find("Wood"));

        // The slot 1 item gets one of item 3 from the stone and one of item 2 from what stands
        // near x 18.
        inventory.Slots[1].GetComponent<SlotScript>().OnDrag(null);
        amo.OnDrop(null);
        Place(new Vector3(14, 1, 8.5f));
        Press("Attack");
        Assert.Equal(1, Count(3));
        Place(new Vector3(18, 1, 8.5f));
        Press("Attack");
        Assert.Equal(1, Count(2));
    }

    [Fact]
    public void ArrowHitsAnotherPlayer()
    {
        ToGame();
        // Five of item 14 and then item 6 are equipped, which shows the crosshair. One shot leaves
        // 4 and takes the target 6 units ahead from 100 to 70 hp, and the arrow object is gone
        // after 0.5 seconds.
        Equip(14, 5);
        Equip(6);
        Assert.True(Game.crosshair.activeSelf);
        var wolf = Other("Wolf", new Vector3(0, 1, 6));
        wolf.currHp = 100;
        Press("Attack");
        Assert.Equal(4, me.currAmo);
        Run(0.5f);
        Assert.Equal(70, wolf.currHp);
        Assert.Null(GameObject.Find("arrowInst(Clone)"));
    }

    [Fact]
    public void BeastIsLootedByItsHunterAndSpawnerRefills()
    {
        ToGame();
        Run(1);
        var beasts = GameObject.FindGameObjectsWithTag("Beast");
        // Three beasts spawn, all more than 25 units from the origin.
        Assert.Equal(3, beasts.Length);
        Assert.All(beasts, b => Assert.True(Vector3.Distance(b.transform.position, Vector3.zero) > 25));
        var wolf = Other("Wolf", new Vector3(50, 1, 50));
        var stranger = beasts[1].GetComponent<BeastController>();
        // A beast killed by another player gives the local player no loot button, even standing on
        // it.
        stranger.photonView.RPC("OnDamageReceived", PhotonTargets.All, 100f, wolf.photonView.ownerId);
        Place(stranger.transform.position);
        Assert.False(Game.lootButton.activeSelf);

        Equip(11);
        var beast = beasts[0];
        // From 1.6 units behind, two attacks with item 11 kill the beast and record only the local
        // player in asists.
        Place(beast.transform.position + new Vector3(0, 1, -1.6f));
        Press("Attack");
        Press("Attack");
        Assert.True(beast.GetComponent<BeastController>().isDie);
        Assert.Equal(new[] { PhotonNetwork.player.ID }, beast.GetComponent<BeastController>().asists);
        Place(beast.transform.position + new Vector3(0, 1, 0));
        Assert.True(Game.lootButton.activeSelf);
        // Looting yields 1 to 3 of item 5 and destroys the beast; one second later four beasts
        // carry the tag.
        Game.OnLootButton();
        Run(0.1f);
        Assert.InRange(Count(5), 1, 3);
        Assert.False(beast);
        Run(1);
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Beast").Length);
    }

    [Fact]
    public void WallSnapsToWallAndIsPlacedOnAttack()
    {
        ToGame();
        // One extra wall is added before equipping; after placing, ammo slot 2 still holds item 18
        // and the inventory holds none.
        inventory.AddItem(18, 1);
        Equip(18);
        Assert.True(me.building);
        // At z 5 the preview cannot be placed, so Attack leaves building mode on; at z 10 it snaps
        // to (-10, 1.5, 12).
        Place(new Vector3(-10, 1, 5));
        Press("Attack");
        Assert.True(me.building);
        Assert.False(me.canBuild);
        Place(new Vector3(-10, 1, 10));
        Assert.True(me.canBuild);
        var wall = me.build;
        Assert.Equal(new Vector3(-10, 1.5f, 12), wall.transform.position);
        Press("Attack");
        // Placing gives the wall a positive id, disables its follow controller, enables its
        // collider and starts a new preview.
        Assert.True(wall.GetComponent<BuildingId>().id > 0);
        Assert.False(wall.GetComponent<BuildingForBaseController>().enabled);
        Assert.True(wall.GetComponentInChildren<BoxCollider>().enabled);
        Assert.NotEqual(wall, me.build);
        Assert.Equal(18, amo.amoSlots[2].item.itemId);
        Assert.Equal(0, Count(18));
    }

    [Fact]
    public void BaseSwappedForWallSnapsAndPlacesOneWall()
    {
        ToGame();
        inventory.AddItem(18, 1);
        inventory.AddItem(18, 1);
        // Equipping item 18 after item 17 puts the base back into the inventory. The wall placed
        // at the snap point stays there 0.5 seconds later, one item 18 remains, and two objects
        // carry the Roof tag.
        Equip(17);
        Equip(18);
        Assert.Equal(1, Count(17));
        Place(new Vector3(-10, 1, 10));
        var wall = me.build;
        Assert.Equal(new Vector3(-10, 1.5f, 12), wall.transform.position);
        Press("Attack");
        Run(0.5f);
        Assert.Equal(new Vector3(-10, 1.5f, 12), wall.transform.position);
        Assert.False(wall.GetComponent<BuildingForBaseController>().enabled);
        Assert.Equal(1, Count(18));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Roof").Length);
    }

    [Fact]
    public void BoatSailsToLevelTwoAndSavesIt()
    {
        ToGame();
        Place(new Vector3(0, 1, 47));
        // The boat button is off at z 47 and on at z 49.
        Assert.False(Game.boatButton.activeSelf);
        Place(new Vector3(0, 1, 49));
        Assert.True(Game.boatButton.activeSelf);
        Game.OnBoatButton();
        Assert.False(Game.boatButton.activeSelf);
        // A 15 second voyage stores Level 1, lands the player at the level one land point in z and
        // leaves the boat at its level one point. The 16 second return stores 0.
        Run(15);
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal(Game.landPoints[1].position.z, me.transform.position.z, 0);
        Assert.Equal(Game.boatPoints[1].position, GameObject.Find("boat").transform.position);
        Assert.False(me.ontheBoat);

        Place(Game.boatPoints[1].position + new Vector3(0, 1, 0));
        Game.OnBoatButton();
        Run(16);
        Assert.Equal(0, PlayerPrefs.GetInt("Level"));
        Assert.Equal(Game.landPoints[0].position.z, me.transform.position.z, 0);
        Assert.Equal(Game.boatPoints[0].position, GameObject.Find("boat").transform.position);
    }

    [Fact]
    public void CampfireUiFollowsTheFire()
    {
        ToGame();
        Place(new Vector3(-10, 1, 0));
        // The campfire UI shows at (-10, 1, 0) and hides 5 units further back.
        Assert.True(Game.campfireUI.activeSelf);
        Place(new Vector3(-10, 1, -5));
        Assert.False(Game.campfireUI.activeSelf);
    }

    [Fact]
    public void StreamOfOwnerIsReadByCopyAndLeaverIsRemoved()
    {
        // A room already holding one player is created first, so the local client joins it as a
        // non-master.
        PhotonServer.AddPlayer(PhotonServer.AddRoom("Camp", new ExitGames.Client.Photon.Hashtable { { "Wd", 1 } }, 8), "Master");
        ToGame();
        Assert.False(PhotonNetwork.isMasterClient);
        var copy = Other("Wolf", new Vector3(5, 1, 5));
        me.currHp = 70;
        me.anim.SetBool("Run", true);
        me.anim.SetInteger("WeaponId", 1);
        // Serialize streams the owner's hp and the animator's Run and WeaponId values into the
        // copy.
        PhotonServer.Serialize(me.photonView, copy.photonView);
        Assert.Equal(70, copy.currHp);
        Assert.True(copy.anim.GetBool("Run"));
        Assert.Equal(1, copy.anim.GetInteger("WeaponId"));
        // Removing the copy's owner destroys its avatar within 0.1 seconds.
        PhotonServer.RemovePlayer(copy.photonView.owner);
        Run(0.1f);
        Assert.False(copy);
    }

    [Fact]
    public void CloudsWrapAndEffectsAreRemoved()
    {
        ToGame();
        var cloud = GameObject.Find("Cloud0");
        // Just short of 2600 in z, one short step wraps the cloud back below -1500.
        cloud.transform.localPosition = new Vector3(0, 100, 2599.99f);
        Run(0.1f);
        Assert.True(cloud.transform.localPosition.z < -1500);
        // Adding an item spawns an upItem popup that still exists after 0.5 seconds and is gone by
        // 1.1.
        inventory.AddItem(1, 1);
        var popup = GameObject.Find("upItem(Clone)");
        Run(0.5f);
        Assert.True(popup);
        Run(0.6f);
        Assert.False(popup);
    }
}
