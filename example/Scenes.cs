// The host's part of the game, as the Unity editor's scenes and prefabs would hold it: the objects, tags and
// references that the scripts look up, built in plain code, and the animation events of the attack and pick-up clips.
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every prefab and scene of the game in code. Register must run before Host.LoadScene,
/// because LoadScene looks up the scene builders that Register stores.
/// </summary>
public static class Scenes
{
    /// <summary>The paid build of the game: ten rows of slots and a starting stock. The free one is the default.</summary>
    public static bool paidVersion;

    /// <summary>
    /// Each object made here joins the Host's live objects. The exception is while a prefab is
    /// being registered: then the object stays an asset, and its scripts never wake until a copy is
    /// instantiated.
    /// </summary>
    static GameObject O(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the local position stays at zero. Later localPosition
        // assignments are therefore relative to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        // The field is written directly instead of through SetActive, so no Awake is triggered and
        // no coroutines are pruned. Children of an inactive object count as inactive too.
        go.activeSelf = active;
        return go;
    }
    static Text Label(string name, GameObject parent, bool active = true) { return O(name, parent, null, active).AddComponent<Text>(); }
    static Image Icon(string name, GameObject parent) { return O(name, parent).AddComponent<Image>(); }
    /// <summary>
    /// Places the box by its localPosition, so under a parent the position is relative to that
    /// parent. With trigger false the collider is solid.
    /// </summary>
    static GameObject Box(string name, string tag, Vector3 position, Vector3 size, bool trigger = false, GameObject parent = null)
    {
        var go = O(name, parent, tag);
        go.transform.localPosition = position;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return go;
    }
    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
    /// <summary>
    /// Appends the index to the name, in order: Many(2, "Page", inv) makes Page0 and Page1 under
    /// inv.
    /// </summary>
    static GameObject[] Many(int count, string name, GameObject parent, bool active = true)
    {
        return Enumerable.Range(0, count).Select(i => O(name + i, parent, null, active)).ToArray();
    }
    /// <summary>A slot of the equipment panels: child 0 the frame, child 1 the item's image.</summary>
    static GameObject EquipSlot(string name, GameObject parent)
    {
        var slot = O(name, parent);
        Icon("Frame", slot);
        Icon("Icon", slot).enabled = false;
        return slot;
    }

    /// <summary>
    /// Each RegisterPrefab call runs its builder at once, with prefab building switched on, so
    /// those objects become assets outside the scene. Scene builders are only stored here and are
    /// run on each LoadScene.
    /// </summary>
    public static void Register()
    {
        Host.RegisterPrefab("slot", () =>
        {
            var slot = O("slot");
            slot.AddComponent<SlotScript>();
            Icon("Icon", slot);
            Label("Count", slot);
            return slot;
        });
        Host.RegisterPrefab("ServerSlot", () =>
        {
            var slot = O("ServerSlot");
            var s = slot.AddComponent<ServerSlot>();
            s.serverNameText = Label("Name", slot);
            s.playersCountText = Label("Players", slot);
            return slot;
        });
        Host.RegisterPrefab("upItem", () =>
        {
            var up = O("upItem");
            up.AddComponent<Image>();
            up.AddComponent<Destroyer>();
            up.AddComponent<PopupClip>();
            Label("Count", up).enabled = false;
            return up;
        });
        Host.RegisterPrefab("dieClouds", () =>
        {
            var clouds = O("dieClouds");
            clouds.AddComponent<ParticleSystem>().duration = 2;
            clouds.AddComponent<ParticleDestroyer>();
            return clouds;
        });
        Host.RegisterPrefab("arrowInst", () =>
        {
            var arrow = O("arrowInst");
            arrow.AddComponent<PhotonView>();
            arrow.AddComponent<Rigidbody>().mass = 5;
            var col = arrow.AddComponent<SphereCollider>();
            col.radius = 0.1f;
            col.isTrigger = true;
            arrow.AddComponent<ArrowController>();
            return arrow;
        });
        Host.RegisterPrefab("beast", () =>
        {
            var beast = Box("beast", "Beast", Vector3.zero, V(2, 2, 2), true);
            beast.AddComponent<PhotonView>();
            beast.AddComponent<BeastController>();
            return beast;
        });
        Host.RegisterPrefab("boat", () => Boat(false));
        // RegisterPrefab runs each builder before the loop moves on, so every building name gets
        // its own prefab made by Building.
        foreach (var b in new[] { "base", "bonfire", "wall", "wall with window", "wall with door", "door", "roof" })
            Host.RegisterPrefab(b, () => Building(b));
        Host.RegisterPrefab("Player", Player);

        Host.RegisterScene("Login", () =>
        {
            var login = O("Login").AddComponent<Login>();
            login.failMenu = O("FailMenu", null, null, false);
        });
        Host.RegisterScene("Lobby", Lobby);
        Host.RegisterScene("Game", World);
        // Game and Arena share one builder; only Host.scene tells them apart.
        Host.RegisterScene("Arena", World);

        // the attack clips' animation event (none where the avatar's Awake failed): melee calls Attack, the bow (WeaponId 1) calls Shoting
        Host.beforeFrame += () =>
        {
            // This handler runs at the start of every frame, ahead of Start, FixedUpdate and
            // Update. The message therefore goes out again on each frame that the Attack flag
            // stays set. Only players that are active in the hierarchy are found.
            foreach (var player in GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<NetworkPlayer>()))
                if (player.anim != null && player.anim.GetBool("Attack"))
                    player.SendMessage(player.anim.GetInteger("WeaponId") == 1 ? "Shoting" : "Attack");
        };
    }

    /// <summary>
    /// paidVersion is copied when the inventory is built, so changing Scenes.paidVersion only
    /// affects inventories built by later scene loads.
    /// </summary>
    static InventoryController Inventory(GameObject canvas, bool menu)
    {
        var inv = O("Inventory", canvas, "Inventory").AddComponent<InventoryController>();
        inv.menuInventory = menu;
        inv.slotsPrefab = Resources.Load<GameObject>("slot");
        inv.upItemPrefab = Resources.Load<GameObject>("upItem");
        inv.pages = Many(2, "Page", inv.gameObject);
        // Only the first page starts shown; the second page and everything under it are inactive
        // in the hierarchy.
        inv.pages[1].activeSelf = false;
        inv.pageButtons = Many(2, "PageButton", inv.gameObject);
        inv.pageName = Label("PageName", inv.gameObject);
        inv.dragtItemGameObject = O("DragItem", inv.gameObject, null, false);
        inv.dragtItemGameObject.AddComponent<Image>();
        inv.tolltip = O("Tooltip", inv.gameObject, null, false);
        Label("Name", inv.tolltip);
        Icon("Frame", inv.tolltip);
        Label("Desc", inv.tolltip);
        inv.mainCanvas = canvas.transform;
        // The cast holds because every GameObject here is created with a RectTransform.
        inv.Canvas = (RectTransform)canvas.transform;
        inv.GIFT = O("Gift", inv.gameObject, null, false);
        inv.giftIcons = Many(2, "GiftIcon", inv.GIFT, false);
        inv.slotsClose = Many(8, "Closed", inv.gameObject);
        // During a scene build, AddComponent wakes nothing, because the Host wakes scripts only
        // after the whole scene exists.
        inv.localManager = inv.gameObject.AddComponent<MyLanguageManager>();
        inv.paidVersion = paidVersion;
        return inv;
    }

    static void Lobby()
    {
        // The Lobby, ServerList and AudioController scripts all sit on this camera object.
        var cam = O("Main Camera", null, "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioSource>();
        var lobby = cam.AddComponent<Lobby>();
        var list = cam.AddComponent<ServerList>();
        var data = O("ItemDatabase", null, "ItemDatabase").AddComponent<ItemDatabase>();
        var canvas = O("Canvas");
        canvas.AddComponent<Canvas>();
        var invCanvas = O("InventoryCanvas", canvas);
        lobby.inventoryCanvas = invCanvas.AddComponent<Canvas>();
        lobby.inventoryCanvas.enabled = false;
        lobby.inventory = Inventory(invCanvas, true);
        lobby.CreateCharacterField = O("CreateCharacter", canvas, null, false);
        lobby.changeNameText = Label("NameInput", lobby.CreateCharacterField);
        lobby.saveNickBtn = O("SaveNick", lobby.CreateCharacterField).AddComponent<Button>();
        lobby.nicknameField = O("NicknameField", canvas, null, false);
        lobby.nickname = Label("Nickname", lobby.nicknameField);
        lobby.clearCharacterPopup = O("ClearCharacter", canvas, null, false);
        lobby.manButton = O("ManButton", canvas);
        lobby.manButton.AddComponent<Image>();
        lobby.girlButton = O("GirlButton", canvas);
        lobby.girlButton.AddComponent<Image>();
        lobby.InventoryIcons = Many(2, "InventoryIcon", canvas);
        lobby.rewardView = O("RewardView", canvas, null, false);
        lobby.rateView = O("RateView", canvas, null, false);
        lobby.quitLayer = O("QuitLayer", canvas, null, false);
        lobby.settingsView = O("Settings", canvas, null, false);
        lobby.sens = O("Sens", lobby.settingsView).AddComponent<Slider>();
        lobby.audioS = O("Audio", lobby.settingsView).AddComponent<Slider>();
        lobby.videoS = O("Video", lobby.settingsView).AddComponent<Slider>();
        // The AudioController is given audioS, the settings view's own slider, so StartUpdateAudio
        // copies that slider into the listener volume every frame.
        lobby.menuC = cam.AddComponent<AudioController>();
        lobby.menuC.audioSlider = lobby.audioS;
        lobby.serverList = O("ServerList", canvas, null, false);
        list.listParent = O("List", lobby.serverList).transform;
        list.serverSlot = Resources.Load<GameObject>("ServerSlot");
        O("Select", lobby.serverList, "Select");
        lobby.joinButton = O("Join", lobby.serverList).AddComponent<Button>();
        lobby.searchField = O("SearchField", canvas, null, false);
        lobby.serachNameText = Label("SearchInput", lobby.searchField);
        lobby.createField = O("CreateField", canvas, null, false);
        lobby.createButton = O("Create", lobby.createField).AddComponent<Button>();
        lobby.createRoomName = Label("RoomInput", lobby.createField);
        lobby.createPass = O("Private", lobby.createField).AddComponent<Toggle>();

        var character = O("Character");
        var menu = character.AddComponent<PlayerMenu>();
        menu.data = data;
        lobby.manModel = O("ManModel", character);
        lobby.girlModel = O("GirlModel", character, null, false);
        // Makes eight equipment slots, AmoSlot0 to AmoSlot7, each with a frame and a hidden icon,
        // directly under the canvas.
        menu.playerAmoSlots = Enumerable.Range(0, 8).Select(i => EquipSlot("AmoSlot" + i, canvas)).ToArray();
        // The menu holds the Worn array itself, not a copy, so a write through playAmoId changes
        // Worn for every later build.
        menu.playAmoId = Worn;
        // Makes one hidden mesh object per Worn id, index-aligned: index 2 holds Wear35, the mesh
        // for item 35. The girl model gets a parallel set.
        menu.playerAmoPhysic = Worn.Select(id => O("Wear" + id, lobby.manModel, null, false)).ToArray();
        menu.playerAmoPhysicGirl = Worn.Select(id => O("Wear" + id, lobby.girlModel, null, false)).ToArray();
        // Three clouds, each turned 90 degrees about the vertical axis.
        for (int i = 0; i < 3; i++)
        {
            var cloud = O("Cloud" + i);
            cloud.transform.localRotation = Quaternion.Euler(0, 90, 0);
            cloud.AddComponent<MenuSkyEngine>();
        }
    }

    /// <summary>The item ids of the worn meshes, by index: tools, then simple and glass armour, then weapons.</summary>
    static readonly int[] Worn = { 0, 4, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 6, 7, 8, 9, 10, 11, 12, 13 };

    /// <summary>
    /// The mover, the camera-rig scripts and the spawner start disabled. A disabled script gets no
    /// Start or Update from the Host until something enables it.
    /// </summary>
    static GameObject Player()
    {
        var root = O("Player", null, "Player");
        root.AddComponent<PhotonView>();
        root.AddComponent<Rigidbody>();
        root.AddComponent<CapsuleCollider>();
        root.AddComponent<AudioSource>();
        root.AddComponent<AudioListener>().enabled = false;
        var move = root.AddComponent<PlayerMoveController>();
        move.enabled = false;
        move.moveSpeed = 5;
        move.jumpVel = 5;
        move.forcedo = 0.2f;
        root.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        var p = root.AddComponent<NetworkPlayer>();
        // The chained assignment makes the network player's ManModel and the mover's ManBody the
        // same object. The same holds for GirlModel, which starts inactive.
        p.ManModel = move.ManBody = O("ManModel", root);
        p.GirlModel = move.GirlBody = O("GirlModel", root, null, false);
        p.ManAnimator = p.ManModel.AddComponent<Animator>();
        p.GirlAnimator = p.GirlModel.AddComponent<Animator>();
        p.Bodys = new[] { p.ManModel, p.GirlModel };
        // Each model gets five parts, Body0 to Body4.
        p.ManBody = Many(5, "Body", p.ManModel);
        p.GirlBody = Many(5, "Body", p.GirlModel);
        // Uses the same index alignment as the lobby: playerAmo[i] is the man's mesh for Worn[i].
        // An instantiated copy gets its own clone of each array.
        p.playerAmoId = Worn;
        p.playerAmo = Worn.Select(id => O("Wear" + id, p.ManModel, null, false)).ToArray();
        p.playerGirlAmo = Worn.Select(id => O("Wear" + id, p.GirlModel, null, false)).ToArray();
        p.clips = Enumerable.Range(0, 5).Select(i => new AudioClip()).ToArray();
        p.dieClouds = Resources.Load<GameObject>("dieClouds");
        var rig = O("CameraRig", root);
        rig.AddComponent<CameraCulling>().enabled = false;
        rig.AddComponent<UnityStandardAssets.Cameras.ProtectCameraFromWallClip>().enabled = false;
        // The camera sits 0.7 above the rig and carries the MainCamera tag.
        var cam = O("Camera", rig, "MainCamera");
        cam.transform.localPosition = V(0, 0.7f, 0);
        move.ThreePers = cam.AddComponent<Camera>();
        move.ThreePers.enabled = false;
        p.myCamera = new[] { move.ThreePers };
        p.castObject = O("BuildCast", cam).transform;
        p.castObject.localRotation = Quaternion.Euler(30, 0, 0);
        p.buildStoper = O("BuildStoper", root, null, false);
        p.bowCrosshair = O("BowCrosshair", root).transform;
        p.bowCrosshair.localPosition = V(0, 0.7f, 0.6f);
        p.spawner = O("Spawner", root);
        p.spawnTroller = p.spawner.AddComponent<SpawnController>();
        p.spawnTroller.enabled = false;
        // The same name the beast prefab is registered under in Register.
        p.spawnTroller.beastPrefab = new[] { "beast" };
        p.spawnTroller.MaxBeast = 3;
        p.spawnTroller.playerPos = root.transform;
        var overhead = O("PlayerCanvas", root);
        p.playerCan = overhead.AddComponent<Canvas>();
        p.playerCan.enabled = false;
        p.cameraLook = overhead.AddComponent<CameraLookRotation>();
        p.cameraLook.hpBar = Icon("HpBar", overhead);
        p.playerNick = Label("Nick", overhead);
        return root;
    }

    /// <summary>
    /// Only the prefab (inScene false) gets BuildingForWater. That script's Awake turns off every
    /// collider below the boat, the Seat trigger included, until DisableComponent runs. The boat
    /// that World places keeps its seat working from the start.
    /// </summary>
    static GameObject Boat(bool inScene)
    {
        var boat = O("boat");
        boat.AddComponent<PhotonView>();
        // Starts at 1; Game.BoatAndPlayerRe switches it to the other level after each landing.
        boat.AddComponent<BoatController>().targetLevel = 1;
        if (!inScene) boat.AddComponent<BuildingForWater>();
        Box("Seat", "Boat", V(0, 1, 0), V(3, 2, 4), true, boat);
        return boat;
    }

    /// <summary>
    /// Base, bonfire and the other buildings each get a different controller, all derived from
    /// BuildingOnTerraController. Every copy's colliders therefore start off. For example, "wall
    /// with door" gets Solid, DoorPoint and RoofPoint, while "door" and "roof" get only Solid.
    /// </summary>
    static GameObject Building(string name)
    {
        var b = O(name);
        b.AddComponent<BuildingId>();
        if (name == "base")
        {
            b.AddComponent<BuildingModelController>();
            Box("Floor", "Base", V(0, 0, 0), V(4, 0.2f, 4), false, b);
            Box("WallPoint", "Wall", V(0, 1.5f, 2), V(4, 3, 0.2f), true, b);
        }
        else if (name == "bonfire")
        {
            b.AddComponent<BuildingOnTerraController>();
            Box("Fire", "Fire", Vector3.zero, V(2, 2, 2), true, b);
        }
        else
        {
            b.AddComponent<BuildingForBaseController>();
            // A null tag keeps the default, Untagged.
            Box("Solid", null, Vector3.zero, V(4, 3, 0.2f), false, b);
            if (name == "wall with door") Box("DoorPoint", "Door", Vector3.zero, V(1, 2, 0.3f), true, b);
            if (name.StartsWith("wall")) Box("RoofPoint", "Roof", V(0, 1.6f, 0), V(4, 0.2f, 4), true, b);
        }
        return b;
    }

    static void World()
    {
        var db = O("ItemDatabase", null, "ItemDatabase");
        var data = db.AddComponent<ItemDatabase>();
        // Game's Awake spawns the player at a spawn point that is only set further down. This
        // works because the Host wakes no script until the whole scene is built. ItemDatabase,
        // added first, wakes before Game.
        var game = db.AddComponent<Game>();
        var canvas = O("MainCanvas");
        canvas.AddComponent<Canvas>();
        var main = canvas.AddComponent<MainCanvas>();
        game.hpText = Label("Hp", canvas);
        game.foodText = Label("Food", canvas);
        game.killText = Label("KillText", canvas, false);
        game.crosshair = O("Crosshair", canvas, null, false);
        game.lootButton = O("LootButton", canvas, null, false);
        game.boatButton = O("BoatButton", canvas, null, false);
        game.campfireUI = O("CampfireUI", canvas, null, false);

        // Unlike the lobby's, this inventory canvas is a root object, not a child of MainCanvas.
        var invCanvas = O("InventoryCanvas");
        main.inventoryCanvas = invCanvas.AddComponent<Canvas>();
        main.inventoryCanvas.enabled = false;
        main.inventoryButtons = Many(2, "LayerButton", invCanvas);
        var inv = Inventory(invCanvas, false);
        main.inventoryLayers = Many(2, "Layer", inv.gameObject);
        main.inventoryLayers[1].activeSelf = false;
        // The pages move under layer 0, so hiding that layer hides them as well.
        foreach (var page in inv.pages) page.transform.SetParent(main.inventoryLayers[0].transform, false);
        inv.vas = main;
        // Replaces the canvas that Inventory set with the main HUD canvas.
        inv.mainCanvas = canvas.transform;
        // the equipment slots come first in the scene, so they start before their panel
        var types = new[] { Item.ItemType.Head, Item.ItemType.Chest, Item.ItemType.OffHand, Item.ItemType.Weapon, Item.ItemType.Legs, Item.ItemType.Arms, Item.ItemType.Shoes, Item.ItemType.Amo };
        var slots = types.Select((type, i) => EquipSlot("AmoSlot" + i, null).AddComponent<PlayerSlot>()).ToList();
        var amo = O("PlayerAmo", main.inventoryLayers[0], "PlayerAmo").AddComponent<PlayerAmoSlot>();
        inv.amoSlot = amo;
        amo.inventory = inv;
        // Pairs slot i with types[i], so amoSlots follows the order of types: Head at 0, Amo at 7.
        // If the class leaves amoSlots null, Attach has already filled it with a new list.
        for (int i = 0; i < types.Length; i++)
        {
            slots[i].transform.SetParent(amo.transform, false);
            slots[i].type = types[i];
            slots[i].inventory = inv;
            amo.amoSlots.Add(slots[i]);
        }
        // The same seven names, in the same order, as the building prefabs registered in Register.
        // buildingPrefabs[i] is loaded by buldingNames[i].
        amo.buldingNames = new[] { "base", "bonfire", "wall", "wall with window", "wall with door", "door", "roof" };
        amo.buildingPrefabs = amo.buldingNames.Select(n => Resources.Load<GameObject>(n)).ToArray();

        var hot = O("HotBar", canvas);
        main.bar = hot.AddComponent<HotBar>();
        main.bar.anim = hot.AddComponent<Animator>();
        // Five hot-bar slots, each tied to the equipment panel and each with a hidden icon.
        for (int i = 0; i < 5; i++)
        {
            var slot = O("HotSlot" + i, hot).AddComponent<HotSlot>();
            slot.inventoryPlayer = amo;
            Icon("Icon", slot.gameObject).enabled = false;
        }
        main.bar.ChangeField = O("ChangeField", hot, null, false);

        // the world: ground, resources, fire, water with the boat and its two levels
        Box("Ground", "Arena", V(0, -0.5f, 0), V(400, 1, 400));
        // There is one spawn point, so Game's random pick always gives index 0.
        game.spawnPoints = new[] { O("Spawn", null).transform };
        game.spawnPoints[0].position = V(0, 1, 0);
        foreach (var res in new[] { "Wood", "Stone", "Ore" })
            Box(res, res, V(res == "Wood" ? 10 : res == "Stone" ? 14 : 18, 1, 10), V(1, 2, 1)).AddComponent<ResourceController>();
        Box("Campfire", "Fire", V(-10, 1, 0), V(2, 2, 2), true);
        // This base is a plain box without a building controller, so its colliders stay on. Its
        // WallPoint child at local (0, 1.5, 2) sits at world (-10, 1.5, 12).
        var basePlaced = Box("Base", "Base", V(-10, 0, 10), V(4, 0.2f, 4));
        Box("WallPoint", "Wall", V(0, 1.5f, 2), V(4, 3, 0.2f), true, basePlaced);
        // The water is centred at z 80 and is 100 long, so it spans z 30 to 130. Its top is at
        // 0.1.
        Box("Water", "Water", V(0, -0.4f, 80), V(60, 1, 100), true);
        var boat = Boat(true);
        boat.transform.position = V(0, 0, 50);
        Box("Level1", "Level1", V(0, 1, 40), V(60, 4, 2), true);
        Box("Level2", "Level2", V(0, 1, 120), V(60, 4, 2), true);
        // Example: with targetLevel 1, BoatAndPlayerRe puts the boat at z 115, turned back, and
        // the player at z 135. It then sets the boat's next target to 0.
        game.boatPoints = new[] { O("Level1Boat").transform, O("Level2Boat").transform };
        game.boatPoints[0].position = V(0, 0, 45);
        game.boatPoints[1].position = V(0, 0, 115);
        game.boatPoints[1].rotation = Quaternion.Euler(0, 180, 0); // back towards level 1
        game.landPoints = new[] { O("Level1Land").transform, O("Level2Land").transform };
        game.landPoints[0].position = V(0, 1, 35);
        game.landPoints[1].position = V(0, 1, 135);
        // The same transform as landPoints[1], so LoadLevel2 puts the player where a boat landing
        // at level 2 does.
        game.level2Point = game.landPoints[1];
        for (int i = 0; i < 3; i++) O("Cloud" + i).AddComponent<SkyEngine>();
    }
}

/// <summary>The pick-up popup's clip: a short one, whose end event calls Destr.</summary>
public class PopupClip : MonoBehaviour
{
    /// <summary>
    /// Seconds to wait before the Destr message is sent.
    /// </summary>
    public float length = 1;

    /// <summary>
    /// Host.Call starts a Start that returns IEnumerator as a coroutine. Destr then reaches every
    /// script on the object, and a script without a Destr method is skipped.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(length);
        SendMessage("Destr");
    }
}
