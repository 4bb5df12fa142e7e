/*
 * Runs one networked player avatar in a Photon room. The owning client turns on cameras, audio,
 * movement, hunger and the HUD; remote copies show a nickname canvas and freeze their rigidbody.
 * Equipment changes go from UpdateAmo and DropAmo into the buffered AmoReceived RPC, which swaps
 * item and body meshes on every client, while UpdateStats folds item values into Damage, currAmo
 * and Armor. Damage and death run through the OnDmgReceived RPC, OnShowBody undoes a death, and
 * the Hungry coroutine drains food and then health. Melee, arrows, resource gathering, boat riding
 * and build-placement coroutines are also here, and OnPhotonSerializeView streams animator flags,
 * currHp and isDie from the owner to the copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NetworkPlayer : Photon.MonoBehaviour 
{
    /// <summary>
    /// Frozen on remote copies in Awake, and made kinematic by Boat while riding.
    /// </summary>
    Rigidbody rb;
	PlayerMoveController moveController;
	PlayerAmoSlot playerAmoSlot;
	InventoryController inventory;
	AudioSource audio;
	public AudioClip[] clips; 
	public CameraLookRotation cameraLook;
	public Camera[] myCamera;
	public Animator ManAnimator;
    public Animator GirlAnimator;
	public Animator anim;
	public GameObject dieClouds;
	public Canvas playerCan;
	public Text playerNick;
    public GameObject ManModel;
    public GameObject GirlModel;
	/// <summary>
	/// Parallel to playerAmo: entry i is the item id worn through mesh playerAmo[i]. UpdateAmo and
	/// DropAmo loop over playerAmo.Length and index this array, so it must be at least that long.
	/// </summary>
	public int[] playerAmoId;
    public GameObject[] playerGirlAmo;
	public GameObject[] playerAmo;
	public GameObject[] GirlBody;
	public GameObject[] ManBody;
	public GameObject spawner;
	public SpawnController spawnTroller;
	/// <summary>
	/// Item id that UpdateAmo looks up to pick a mesh to hide; values of 99 or more mean no mesh is
	/// hidden.
	/// </summary>
	public int setCurrAmo = 100;
	
	public float Damage;
	public float Armor;

	/// <summary>
	/// Owner sets it in Awake and in OnShowBody; on remote copies OnPhotonSerializeView overwrites
	/// it each time the stream is read.
	/// </summary>
	public float currHp;
	public float currAmo;
	public float currFood;
	public int score;
	public int playerId;
	public  Transform bowCrosshair;
	public Game Manager;
	/// <summary>
	/// While true, OnDmgReceived ignores hits and the Hungry loop exits; it is also streamed to
	/// remote copies.
	/// </summary>
	public bool isDie;
	bool isGirl;
	CapsuleCollider capsuleCollider;
	//building
	public Transform castObject;
	public GameObject buildStoper;
	public bool building;
	public bool canBuild;
	public GameObject build;
    /// <summary>
    /// Index into Bodys that is hidden on death and shown again by OnShowBody; 0 by default, 1
    /// after ImGirlReceived.
    /// </summary>
    int bodyId;
    public GameObject[] Bodys;
	public bool isHungry;

    //BeastController
    BeastController onBeast;
    /// <summary>
    /// Set only by touching a dead beast whose asists list holds the local player's ID; Loot does
    /// nothing unless it is true.
    /// </summary>
    bool ontheBeast;
	//BoatController
	public bool ontheBoat;
	/// <summary>
	/// Trigger transform saved in OnTriggerEnter; Boat and DropBoat dereference it, so the boat
	/// trigger must have been entered first.
	/// </summary>
	Transform boat;

	void Awake ()
	{
	    playerId = photonView.ownerId;
		//components
		rb = GetComponent<Rigidbody>();
		capsuleCollider = GetComponent<CapsuleCollider>();
		// The scene must hold objects with these tags, or GetComponent is called on null and Awake
		// throws before the rest of setup runs.
		Manager = GameObject.FindGameObjectWithTag ("ItemDatabase").GetComponent<Game>();
		playerAmoSlot = GameObject.FindGameObjectWithTag("PlayerAmo").GetComponent<PlayerAmoSlot>();
		inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InventoryController>();
		audio = GetComponent<AudioSource>();
		moveController = GetComponent<PlayerMoveController>();
        // Man animator by default; ImGirlReceived replaces it, and every later animator call goes
        // through anim.
        anim = ManAnimator;
	
		//check if player is mine
		if (photonView.isMine)
		{
			currHp = 100;
			currFood = 100;


            // Started only here for the owner; StarterHungry restarts it after the loop has ended.
            StartCoroutine(Hungry());
            // RayAttack skips colliders on an object named "me", so the local player never hits
            // itself.
            name ="me";
			GetComponent<AudioListener>().enabled = true;
			GetComponentInChildren<UnityStandardAssets.Cameras.ProtectCameraFromWallClip>().enabled = true;
			GetComponent<AudioListener>().enabled = true;
			moveController.enabled = true;
			GetComponentInChildren<SpawnController>().enabled = true;
			Manager.UpdateHpText(currHp);
			Manager.MyPlayerSearch(this);
			spawner.SetActive(true);
            if(PlayerPrefs.GetInt("Girl") > 0)
            {
                // Buffered to all clients, so players who join later also switch this avatar to
                // the girl model.
                photonView.RPC("ImGirlReceived", PhotonTargets.AllBuffered);
                bodyId = 1;
            }
            // A stored Level above 0 (set by SavePosition) makes the manager place this player in
            // the second level.
            if (PlayerPrefs.GetInt("Level", 0) > 0)
                Manager.LoadLevel2(this.transform);


            for (int i = 0; i < myCamera.Length; i++)
			{
			    myCamera[i].enabled = true;
				myCamera[i].GetComponentInParent<CameraCulling>().enabled = true;
			}
        }
		else
		{
			playerCan.enabled = true;
			playerNick.text = PhotonPlayer.Find (photonView.ownerId).name;
            rb.constraints = RigidbodyConstraints.FreezeAll; // убирает лаги при движении
			// OnPhotonPlayerDisconnected finds the departed player's object by exactly this name.
			name = "Network Player " + photonView.ownerId;
        }


        // Runs for owner and remote copies alike.
        Manager.AddPNList(photonView);



    }
	
	void Update ()
	{
	}

    

    /// <summary>
    /// Runs on every client; it also sets isGirl, which makes AmoReceived use the girl mesh arrays.
    /// </summary>
    [PunRPC]
    public void ImGirlReceived()
    {
        anim = GirlAnimator;
        ManModel.SetActive(false);
        GirlModel.SetActive(true);
        isGirl = true;
        bodyId = 1;
    }

	
	//managing backpack stats and mesh
	[PunRPC]
	public void AmoReceived (int goOn, int offGo)
	{

		// offGo is hidden first, then goOn is shown, and 100 skips either step. The index pairs
		// 4/9, 6/11, 8/3 and 2/7 each share one body-part mesh that is shown when the item comes
		// off and hidden when it goes on. Example: swapping 4 for 9 sends offGo 4, goOn 9:
		// playerAmo[4] off, ManBody[0] on, playerAmo[9] on, ManBody[0] off again, so the body part
		// stays hidden. Any other index changes only the item mesh.
		if(!isGirl)
		{
			if(offGo != 100)
			{
				playerAmo[offGo].SetActive(false);
				//mesh on
				if(offGo == 4 || offGo == 9)
					ManBody[0].SetActive(true);
				else if(offGo == 6 || offGo == 11)
					ManBody[2].SetActive(true);
				else if(offGo == 8 || offGo == 3)
					ManBody[1].SetActive(true);
				else if(offGo == 2 || offGo == 7)
					ManBody[4].SetActive(true);
			}
		
			if(goOn != 100)
			{
				playerAmo[goOn].SetActive(true);

				//mesh off
				if(goOn == 4 || goOn == 9)
					ManBody[0].SetActive(false);
				else if(goOn == 6 || goOn == 11)
					ManBody[2].SetActive(false);
				else if(goOn == 8 || goOn == 3)
					ManBody[1].SetActive(false);
				else if(goOn == 2 || goOn == 7)
					ManBody[4].SetActive(false);
			}
		}
		else
		{
			// Same index rules as the man branch, applied to playerGirlAmo and GirlBody.
			if(offGo != 100)
			{
				playerGirlAmo[offGo].SetActive(false);
				//mesh on
				if(offGo == 4 || offGo == 9)
					GirlBody[0].SetActive(true);
				else if(offGo == 6 || offGo == 11)
					GirlBody[2].SetActive(true);
				else if(offGo == 8 || offGo == 3)
					GirlBody[1].SetActive(true);
				else if(offGo == 2 || offGo == 7)
					GirlBody[4].SetActive(true);
			}

			if(goOn != 100)
			{
				playerGirlAmo[goOn].SetActive(true);

				//mesh off
				if(goOn == 4 || goOn == 9)
					GirlBody[0].SetActive(false);
				else if(goOn == 6 || goOn == 11)
					GirlBody[2].SetActive(false);
				else if(goOn == 8 || goOn == 3)
					GirlBody[1].SetActive(false);
				else if(goOn == 2 || goOn == 7)
					GirlBody[4].SetActive(false);
			}
		}

	}

	//managing items stats
	public void DropAmo(int id)
	{
		//drop
		for(int i = 0; i<playerAmo.Length; i++)
		{
			// Sends one hide RPC for every mesh index whose item id matches, so a duplicate id in
			// playerAmoId sends several.
			if(id == playerAmoId[i])
				photonView.RPC ("AmoReceived", PhotonTargets.AllBuffered, 100, i);
		}
	}
    
	public void UpdateAmo(int id)
	{
		//wear

		for(int i = 0; i<playerAmo.Length; i++)
		{
			if(id == playerAmoId[i])
			{
				// Example: id matches at i=3 with setCurrAmo 100 sends AmoReceived(3, 100),
				// showing mesh 3 only; with setCurrAmo 5 and playerAmoId[7] == 5 it sends
				// AmoReceived(3, 7), showing mesh 3 and hiding mesh 7.
				if(setCurrAmo < 99)
				{
				for(int j = 0; j<playerAmoId.Length; j++)
				{
					if(setCurrAmo == playerAmoId[j])
					photonView.RPC ("AmoReceived", PhotonTargets.AllBuffered, i, j);
				}
				}
				else
		     	photonView.RPC ("AmoReceived", PhotonTargets.AllBuffered, i, 100);
			}
		}
	}

    /// <summary>
    /// Weapon values replace Damage and Amo values replace currAmo, while OffHand, Food and Craft
    /// change nothing. Every other type adds value to Armor, or subtracts it when id is 100, so
    /// removing gear must pass the same value with id 100.
    /// </summary>
    public void UpdateStats(float value, Item.ItemType type, int id)
    {//applying of item stats and type definition
		//wear
		if(type == Item.ItemType.Weapon)
		{
		     Damage = value;
            // Ids 6 and 9 switch the animator's WeaponId to 1 and show the crosshair; every other
            // weapon id sets 0 and hides it.
            if ((id == 6)||(id==9))
                {
                    anim.SetInteger("WeaponId", 1);
                    Manager.crosshair.SetActive(true);
                }
             else
                {
                    anim.SetInteger("WeaponId", 0);
                    Manager.crosshair.SetActive(false);
                }
		}
        else if(type == Item.ItemType.Amo)
        {
            currAmo = value;
        }
        else if (type == Item.ItemType.OffHand)
        {
        
        }
		else if (type == Item.ItemType.Food)
		{

        }
    else
        if (type == Item.ItemType.Craft)
        {
        }
        else if(type!=Item.ItemType.Weapon)
        {
        if (id != 100)
        {
            print(type);
            Armor+=value;
            
        }
        else
            Armor-=value;
        }
    }

	/// <summary>
	/// Runs on every client, so each copy computes currHp itself; the owner's value is then
	/// streamed over the others.
	/// </summary>
	[PunRPC]
	public void OnDmgReceived (float dmg, int who)
	{
		if(isDie)
		{
			return;
		}

		audio.PlayOneShot(clips[3]);
		//cost
		if(Armor > 0)
		{
			// Armor scales damage by 10/Armor. Example: 30 damage with Armor 20 costs 30 / 2 = 15
			// hp; with Armor 5 it costs 30 / 0.5 = 60, so armor below 10 raises damage.
			currHp -= (dmg / (Armor / 10));
		}
		else
		{
			currHp -= dmg;
		}
		//UI
		if(photonView.isMine)
			Manager.UpdateHpText(currHp);

		cameraLook.UpdateHpBar(currHp);

		// die
        
        if(currHp <= 0)
		{
		    isDie = true;
		    Instantiate(dieClouds, transform.position + Vector3.up, transform.rotation);
		    Bodys[bodyId].SetActive(false);
		    if (photonView.isMine)
		    {
                moveController.enabled = false;
               // who is the attacker's Photon player ID; Hungry passes the owner's own ID.
               Manager.OnKillText(PhotonPlayer.Find(who).name);
		       Manager.Respawn(gameObject);
                PlayerPrefs.SetInt("Level", 0);

            }
        }
    }

	//RPC GameFlow
	[PunRPC]
	public void OnShowBody()//RPC static show body
	{
	    
		// Owner restores 100 hp and 50 food and ends hunger; every client clears isDie and shows
		// the body again.
		if(photonView.isMine)
		{
		    currHp = 100;
		    currFood = 50;
		    
			Manager.OffKilText();
			Manager.UpdateHpText(currHp);
			Manager.UpdateFoodText(currFood);
			isHungry = false;
		}

		isDie = false;
        cameraLook.UpdateHpBar (100);
        Bodys[bodyId].SetActive(true);
       
    }


	public void OnGetPvPBonus (int id)
	{
	}
	
	/// <summary>
	/// isDie is cleared first because the Hungry loop exits at once while it is true.
	/// </summary>
	public void StarterHungry()
	{
		isDie = false;
		StartCoroutine(Hungry());
		
	}
	
	/// <summary>
	/// Owner loop: one food every 3 s until food reaches 0, then one hp every second. From 100 food
	/// hunger begins after 300 s, and 100 hp lasts another 100 ticks.
	/// </summary>
	IEnumerator Hungry ()
	{
		while(!isDie)
		{
			if(photonView.isMine)
			{
				if(!isHungry)
				{
					currFood -= 1;
					Manager.UpdateFoodText(currFood);

					//die

					if(currFood <= 0)
					{
						isHungry = true;
					}
					yield return new WaitForSeconds(3);
				}
				else
				{
					currHp -= 1;
					Manager.UpdateHpText(currHp);

					//die

					if(currHp <= 0)
					{
						// Reaching 0 hp sends a 1-point OnDmgReceived to all so the usual death
						// path runs everywhere, then isDie ends this loop.
						if(photonView.isMine)
						photonView.RPC("OnDmgReceived", PhotonTargets.All, 1f, PhotonNetwork.player.ID);
						isDie = true;
					}
					yield return new WaitForSeconds(1);
				}
			}
		}
	}
	


	//weapons managment
	public void RayAttack()
	{
		// Sphere of radius 1 centered one unit ahead of the player and 0.2 units up.
		Collider[] cols = Physics.OverlapSphere(transform.position + transform.forward + Vector3.up/5, 1);

		foreach(Collider col in cols)
		{
			if(col.CompareTag("Player"))
			{
				if(col.gameObject.name != "me" && photonView.isMine)
				{
					// The kill check uses raw Damage, not the armor-scaled amount OnDmgReceived
					// applies; a hit expected to kill a living player adds one item 2 to the
					// attacker's inventory.
					if(col.GetComponent<NetworkPlayer>().currHp <= Damage)
					{
						print ("add");
						//newcome on first getting dmg
						if(!col.GetComponent<NetworkPlayer>().isDie)
						{
							print ("add!");
							inventory.AddItem(2, 1);
						}
					}
					//all get the damage
					col.GetComponent<PhotonView>().RPC("OnDmgReceived", PhotonTargets.All, Damage, PhotonNetwork.player.ID);
				}
			}

			// The resource counter and Destroy are not limited to the owner, so they run wherever
			// RayAttack runs; only the owner gets the item and slot refresh.
			if(col.CompareTag("Wood"))
			{
				// Wood needs the tool in slot 3 to be named "axe" or have item id 10.
				if(playerAmoSlot.amoSlots[3].item.itemName == "axe" || playerAmoSlot.amoSlots[3].item.itemId == 10)
				{
					audio.PlayOneShot(clips[0]); 
					col.GetComponent<ResourceController>().resCount--;
					if(photonView.isMine)
					{
						inventory.AddItem(1, 1);
						// Refreshes the inventory slot at idSlotUpdate so the added item shows.
						inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
					}

					if(col.GetComponent<ResourceController>().resCount <= 0)
						Destroy(col.gameObject);
				}
			}



			else if(col.CompareTag("Stone"))
			{
				// Stone and ore both need item id 4 in slot 3; stone gives item 3, ore gives item
				// 2.
				if(playerAmoSlot.amoSlots[3].item.itemId == 4)
				{
					audio.PlayOneShot(clips[1]); 
					col.GetComponent<ResourceController>().resCount--;
					if(photonView.isMine)
					{
						inventory.AddItem(3, 1);
						inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
					}

					if(col.GetComponent<ResourceController>().resCount <= 0)
						Destroy(col.gameObject);
				}
			}


			else if(col.CompareTag("Ore"))
			{
				if(playerAmoSlot.amoSlots[3].item.itemId == 4)
				{
					audio.PlayOneShot(clips[1]); 
					col.GetComponent<ResourceController>().resCount--;
					if(photonView.isMine)
					{
						inventory.AddItem(2, 1);
						inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
					}

					if(col.GetComponent<ResourceController>().resCount <= 0)
						Destroy(col.gameObject);
				}
			}

            else if (col.CompareTag("Beast"))
            {
                if (photonView.isMine)
                {
                    // Beasts use their own OnDamageReceived RPC, sent only by the owner.
                    col.GetComponent<PhotonView>().RPC("OnDamageReceived", PhotonTargets.All, Damage, PhotonNetwork.player.ID);
                }
            }
        }
	}

	
	public void Attack()
	{
		// Clears the Attack flag before the hit, so the next serialized frame sends it as false.
		anim.SetBool("Attack", false);
		RayAttack();
	}
	
	public void Shoting()
	{
		anim.SetBool("Attack", false);
		ArrowShot();
	

	}
	
	//weapon managment
	void ArrowShot()
	{		
	    // Only the owner fires, and only with arrows left.
	    if(currAmo > 0 && photonView.isMine)
		{
	      // Aims along a ray through the screen center of the main camera.
	      Ray shootRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2,Screen.height / 2,0));
		  bowCrosshair.rotation = Quaternion.LookRotation(shootRay.direction);
		  audio.PlayOneShot(clips[2]);
		  // Network instantiation makes the arrow appear on every client; damage and fromId are
		  // set only on this client's instance.
		  GameObject arrow = PhotonNetwork.Instantiate("arrowInst", bowCrosshair.position, bowCrosshair.rotation, 0);
		  // Impulse of 100 along the aim plus 1/11 upward lift.
		  arrow.GetComponent<Rigidbody>().AddForce((shootRay.direction + Vector3.up/11) * 100, ForceMode.Impulse);
		  arrow.GetComponent<ArrowController>().damage = Damage;
		  arrow.GetComponent<ArrowController>().fromId = PhotonNetwork.player.ID;
		  currAmo--;
		  // Keeps the amo slot's count in step with currAmo.
		  playerAmoSlot.ArrowDecrement();
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
        //BeastController

        if (other.gameObject.CompareTag("Beast") && photonView.isMine)
        {
            onBeast = other.gameObject.GetComponent<BeastController>();

            // Loot is offered only for a dead beast whose asists list contains the local player's
            // ID.
            if (onBeast.isDie == true)
            {
                for (int i = 0; i < onBeast.asists.Count; i++)
                {
                    if (PhotonNetwork.player.ID == onBeast.asists[i])
                    {
                        ontheBeast = true;
                        Manager.lootButton.SetActive(true);
                    }
                }
            }
        }
		
        else if(other.gameObject.CompareTag("Fire") && photonView.isMine)
		{
			Manager.GoCampfire(true);
		}

		//boat
		else if(other.gameObject.CompareTag("Boat") && photonView.isMine && !ontheBoat)
		{
			Manager.ComeBoat(true);
		    boat = other.transform;
		}

			//1level and 2level
		
		if(ontheBoat)
		{
			if (other.gameObject.CompareTag("Level1"))
			{
				DropBoat();
                PlayerPrefs.SetInt("Level", 0);
			}

			if (other.gameObject.CompareTag("Level2"))
			{
				DropBoat();
				SavePosition();
			}
		}
	}

	//2level save
	void SavePosition ()
	{
        //memory 2level
			PlayerPrefs.SetInt ("Level", 1);
	}
	
	void OnTriggerExit(Collider other)
	{
        //BeastController
		if(other.gameObject.CompareTag("Beast") && Manager.lootButton.activeInHierarchy)
        {
            
                ontheBeast = false;
                Manager.lootButton.SetActive(false);
           
        }

		//fireplace
        if(other.gameObject.CompareTag("Fire") && photonView.isMine)
		{
			Manager.GoCampfire(false);
		}

		//boat
		else if(other.gameObject.CompareTag("Boat") && photonView.isMine)
		{
			Manager.ComeBoat(false);
		}
	}
	
    
    public void Loot()
    {
       // Destroys the beast on this client only and adds 1 to 3 of item 5, since the int
       // Random.Range excludes its upper bound.
       if (ontheBeast)
       {
            
           Destroy(onBeast.gameObject);
           Manager.lootButton.SetActive(false);
           inventory.AddItem(5, Random.Range(1, 4));
           inventory.Slots[inventory.idSlotUpdate].GetComponent<SlotScript>().SlotUpdate();
        ontheBeast = false;
       }

	}

	void DropBoat()
	{
		// Unparents before restoring physics so the rigidbody is not moved with the boat; the
		// manager then places player and boat using targetLevel.
		transform.SetParent(null);
		anim.SetBool("Boat", false);
		capsuleCollider.isTrigger = false;
		rb.isKinematic = false;
		ontheBoat = false;
		boat.gameObject.GetComponentInParent<BoatController>().move = false;
		Manager.BoatAndPlayerRe (transform, boat.parent, boat.gameObject.GetComponentInParent<BoatController>().targetLevel);
	}

	public void Boat()
	{
		boat.gameObject.GetComponentInParent<BoatController>().StartMove();
		Manager.ComeBoat(false);
		// Trigger collider and kinematic body stop physics from fighting the parenting while the
		// boat carries the player.
		capsuleCollider.isTrigger = true;
		rb.isKinematic = true;
		transform.SetParent(boat);
		transform.position = boat.position;
		transform.rotation = boat.rotation;
		anim.SetBool("Boat", true);
		ontheBoat = true;
	}

	public void Building (GameObject buildName)
	{
		// The placement coroutine runs until building is cleared; an item id in slot 2 that
		// matches no branch sets the flag but starts no coroutine.
		building = true;
		//base
		
		if(playerAmoSlot.amoSlots[2].item.itemId == 17)
		{
			StartCoroutine(BuildCast(buildName));
		}//bonfire
		else if(playerAmoSlot.amoSlots[2].item.itemId == 12)
		{
			StartCoroutine(BuildOnTerra(buildName));
		}//walls
		else if(playerAmoSlot.amoSlots[2].item.itemId == 18 
		     || playerAmoSlot.amoSlots[2].item.itemId == 19 
		     || playerAmoSlot.amoSlots[2].item.itemId == 20)
		{
			StartCoroutine(BuildWalls(buildName));
		}//door
		else if(playerAmoSlot.amoSlots[2].item.itemId == 21)
		{
			StartCoroutine(BuildDoor(buildName));
		}//roof
		else if(playerAmoSlot.amoSlots[2].item.itemId == 22)
		{
			StartCoroutine(BuildRoof(buildName));
		}
        //boat

        else if (playerAmoSlot.amoSlots[2].item.itemId == 33)
        {
            // Passes the prefab name because PhotonNetwork.Instantiate loads prefabs by name from
            // Resources.
            StartCoroutine(BuildBoat(buildName.name));
        }
    }


    IEnumerator BuildBoat (string buildName)
    {
        buildStoper.SetActive(true);
        print("inst: " + buildName);
        // The only placer that is networked from the start; the others instantiate locally.
        GameObject _building = PhotonNetwork.Instantiate(buildName, buildStoper.transform.position, Quaternion.identity, 0);
        build = _building;

        while (building)
        {
            RaycastHit hit;
            if (_building != null)
            {
                // Each placer casts 5.5 units from castObject along its forward axis and marks the
                // piece placeable only on its matching tag.
                if (Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
                {
                    if (hit.collider.CompareTag("Water"))
                    {
                        _building.transform.position = hit.point;
                        _building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
                        _building.GetComponent<BuildingForWater>().canBuild = true;
                        canBuild = true;
                    }
                    else
                    {
                        _building.transform.position = hit.point;

                        _building.GetComponent<BuildingForWater>().canBuild = false;
                        canBuild = false;
                    }
                }
            }
            // Repositions once per physics step until building is cleared.
            yield return new WaitForFixedUpdate();
        }
        // Checks the build field, not the local, so clearing build while the loop runs skips
        // finalizing and UseBuild.
        if (build != null)
        {
            // Buffered RPC so every client, including later joiners, runs DisableComponent on the
            // boat.
            _building.GetComponent<PhotonView>().RPC("DisableComponent",PhotonTargets.AllBuffered);
            playerAmoSlot.UseBuild();
            audio.PlayOneShot(clips[4]);
        }
    }

        
	IEnumerator BuildDoor (GameObject buildName)
	{
		buildStoper.SetActive(true);
		GameObject _building;
		_building = Instantiate(buildName, buildStoper.transform.position, Quaternion.identity);
		build = _building;

		while(building)
		{
			RaycastHit hit;
			if(_building != null)
			{
				if(Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
				{
					if(hit.collider.CompareTag("Door"))
					{
						// Snaps to the hit collider's own position and rotation instead of the hit
						// point.
						_building.transform.position = hit.collider.transform.position;
						_building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);

						
						_building.GetComponent<BuildingForBaseController>().canBuild = true;
						canBuild = true;
							
					}
					else
					{
						_building.transform.position = hit.point;
						
						_building.GetComponent<BuildingForBaseController>().canBuild = false;
						canBuild = false;
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
		
		if(build != null)
		{
            // The local piece is finalized with SendMessage, then SetId and the item is used up.
            _building.transform.SendMessage("DisableComponent");
            _building.GetComponent<BuildingId>().SetId();
			playerAmoSlot.UseBuild();
			audio.PlayOneShot(clips[4]);
		}
	}
	
	IEnumerator BuildRoof (GameObject buildName)
	{
		buildStoper.SetActive(true);
		GameObject _building;
		_building = Instantiate(buildName, buildStoper.transform.position, Quaternion.identity);
		build = _building;

		while(building)
		{
			RaycastHit hit;
			if(_building != null)
			{
				if(Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
				{
					
					if(hit.collider.CompareTag("Roof"))
					{
						_building.transform.position = hit.collider.transform.position;

						//rotate
						_building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x+90, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
						
						_building.GetComponent<BuildingForBaseController>().canBuild = true;
						canBuild = true;
							
					}
					else
					{
						_building.transform.position = hit.point;
						
						_building.GetComponent<BuildingForBaseController>().canBuild = false;
						canBuild = false;
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
		
		if(build != null)
		{
            _building.transform.SendMessage("DisableComponent");
            _building.GetComponent<BuildingId>().SetId();
            playerAmoSlot.UseBuild();
			audio.PlayOneShot(clips[4]);
		}
	}
	
	
	IEnumerator BuildWalls (GameObject buildName)
	{
		buildStoper.SetActive(true);
		GameObject _building;
		_building = Instantiate(buildName, buildStoper.transform.position, Quaternion.identity);
		build = _building;

		while(building)
		{
			RaycastHit hit;
			if(_building != null)
			{
				if(Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
				{
					
					if(hit.collider.CompareTag("Wall"))
					{
						_building.transform.position = hit.collider.transform.position;
						_building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x +90, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
						
						_building.GetComponent<BuildingForBaseController>().canBuild = true;
						canBuild = true;	
					}
					else
					{
						_building.transform.position = hit.point;
						
						_building.GetComponent<BuildingForBaseController>().canBuild = false;
						canBuild = false;
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
		
		if(build != null)
		{
            _building.transform.SendMessage("DisableComponent");
            _building.GetComponent<BuildingId>().SetId();
            playerAmoSlot.UseBuild();
			audio.PlayOneShot(clips[4]);
		}
	}
	
	IEnumerator BuildOnTerra (GameObject buildName)
	{
		buildStoper.SetActive(true);
		GameObject _building;
		_building = Instantiate(buildName, buildStoper.transform.position, Quaternion.identity);
		build = _building;

		while(building)
		{
			RaycastHit hit;
			if(_building != null)
			{
				if(Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
				{
					// Terrain pieces always follow the hit point; only the Arena tag faces them
					// along the surface normal and allows placing.
					_building.transform.position = hit.point;
					if(hit.collider.CompareTag("Arena"))
					{
						_building.transform.rotation = Quaternion.LookRotation(hit.normal);
						_building.GetComponent<BuildingOnTerraController>().canBuild = true;
						canBuild = true;
					}
					else
					{
						_building.GetComponent< BuildingOnTerraController>().canBuild = false;
						canBuild = false;
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
		
		if(build != null)
		{
            _building.transform.SendMessage("DisableComponent");
            _building.GetComponent<BuildingId>().SetId();
            playerAmoSlot.UseBuild();
			audio.PlayOneShot(clips[4]);
		}
	}
	
	IEnumerator BuildCast (GameObject buildName)
	{
		buildStoper.SetActive(true);
		GameObject _building;
		_building = Instantiate(buildName, buildStoper.transform.position, Quaternion.identity);
		build = _building;

		while(building)
		{
			RaycastHit hit;
			if(_building != null)
			{
				if(Physics.Raycast(castObject.position, castObject.forward, out hit, 5.5f))
				{
                    if (hit.collider.CompareTag("Base"))
                    {
                        // On a Base target the piece sits one unit above its transform; elsewhere
                        // it follows the hit point and turns with the player's yaw.
                        _building.transform.position = hit.collider.transform.position + Vector3.up;
                        _building.transform.rotation = Quaternion.Euler(hit.collider.transform.eulerAngles.x + 90, hit.collider.transform.eulerAngles.y, hit.collider.transform.eulerAngles.z);
                        _building.GetComponent<BuildingModelController>().buildIt = true;
                        canBuild = true;
                    }
                    else
                    {
                    _building.transform.position = hit.point; 
					_building.transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
                    _building.GetComponent<BuildingModelController>().buildIt = false;

                    }
				}
			}
			yield return new WaitForFixedUpdate();
		}
		
		if(build != null)
		{
            // Only pieces with BuildingModelController are finalized, but the item is used and the
            // sound plays either way.
            if (_building.GetComponent<BuildingModelController>())
            {
                _building.transform.SendMessage("DisableComponent");
                _building.GetComponent<BuildingId>().SetId();
            }
			playerAmoSlot.UseBuild();
			audio.PlayOneShot(clips[4]);
		}
	}
	
	
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		
		// Reads must match writes in order and type: Run, Boat, Jump, WeaponId, Attack, currHp,
		// isDie; a new value must be added at the same position on both sides.
		if(stream.isWriting)
		{
		   //moves
			stream.SendNext(anim.GetBool("Run"));
			stream.SendNext(anim.GetBool("Boat"));
		   stream.SendNext(anim.GetBool("Jump"));
		   stream.SendNext(anim.GetInteger("WeaponId"));
		   stream.SendNext(anim.GetBool("Attack"));
		   stream.SendNext(currHp);
		   stream.SendNext(isDie);
		}
		else
		{
		    //moves
			    anim.SetBool("Run", (bool)stream.ReceiveNext());
				anim.SetBool("Boat", (bool)stream.ReceiveNext());
	        	anim.SetBool("Jump", (bool)stream.ReceiveNext());
			    anim.SetInteger("WeaponId", (int)stream.ReceiveNext());
			    anim.SetBool("Attack", (bool)stream.ReceiveNext());
			    currHp = (float)stream.ReceiveNext();
			    isDie = (bool)stream.ReceiveNext();
		}
	}
	
    void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer)
    {
        // Only the master client destroys the avatar, found by the name Awake gives remote copies.
        if(PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.Destroy(GameObject.Find("Network Player " + otherPlayer.ID));
        }
    }
}
