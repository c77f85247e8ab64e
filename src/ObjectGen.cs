/*
 * Scatters a randomly chosen set of prop objects inside the current room and switches between
 * fixed prop layouts for the safe room and the tutorial rooms. Awake caches scene objects by name
 * while they are still active, and Start then hides the tutorial items. GenerateObjects measures
 * the room, picks a count from its area, hides every active object tagged "Objects", and then
 * draws that many distinct numbers from 1 to 18. Each accepted number shows the matching objectNN
 * at a random x/z inside the walls. The random spot is left in randomObjectX/randomObjectZ by
 * ObjectReposition, which callers read right after calling it.
 */
using UnityEngine;

[System.Serializable]
public class ObjectGen : MonoBehaviour {
	public RoomGen roomGen;
	public float randomObjectZ;
	public float randomObjectX;
	/// <summary>
	/// Raw float from Random.Range; it is rounded into randomObjectNumber to pick which of the 18
	/// objects to place.
	/// </summary>
	public float randomWholeNumber;
	public int randomObjectNumber;
	public float roomDifX;
	public float roomDifZ;
	/// <summary>
	/// Width times depth between wall centres, refreshed every frame by Update and read by
	/// AmountObjectsToGenerate.
	/// </summary>
	public float roomArea;
	
	public float objectRangeLeft;
	public float objectRangeRight;
	public float objectRangeFront;
	public float objectRangeEnd;
	/// <summary>
	/// A float, but only ever set to the whole counts 7, 10 or 15.
	/// </summary>
	public float objectsToGen;
	
	public GameObject object01;
	public GameObject object02;
	public GameObject object03;
	public GameObject object04;
	public GameObject object05;
	public GameObject object06;
	public GameObject object07;
	public GameObject object08;
	public GameObject object09;
	public GameObject object10;
	public GameObject object11;
	public GameObject object12;
	public GameObject object13;
	public GameObject object14;
	public GameObject object15;
	public GameObject object16;
	public GameObject object17;
	public GameObject object18;
	public GameObject[] objects;
	public GameObject torchPickup;
	
	public GameObject meleeWeaponPickup;
	public GameObject flareGunCrate;
	public GameObject tutorialTable;
	
	public GameObject toolRack01;
	public GameObject toolRack02;
	public GameObject tableSafeRoom;
	public GameObject safeRoomAmmo01;
	public GameObject safeRoomAmmo02;
	public GameObject safeRoomAmmo03;
	public GameObject safeRoomBattery01;
	public GameObject safeRoomBattery02;
	public GameObject safeRoomBattery03;
	public GameObject safeRoomBattery04;
	
	/// <summary>
	/// Numbers already accepted during the current GenerateObjects pass, used to reject duplicates.
	/// </summary>
	public UnityScript.Lang.Array randomArray;
	public int[] rArrayBuiltIn;
	
	public void Awake ()
	{
		QualitySettings.vSyncCount = 1;

		// Needs a "Scripts" object carrying RoomGen; its four wall references are read every
		// frame.
		roomGen = GameObject.Find("Scripts").GetComponent<RoomGen>();

		// GameObject.Find only returns active objects, so these must be active at load; Start
		// hides some of them afterwards.
		object01 = GameObject.Find("Object01");
		object02 = GameObject.Find("Object02");
		object03 = GameObject.Find("Object03");
		object04 = GameObject.Find("Object04");
		object05 = GameObject.Find("Object05");
		object06 = GameObject.Find("Object06");
		object07 = GameObject.Find("Object07");
		object08 = GameObject.Find("Object08");
		object09 = GameObject.Find("Object09");
		object10 = GameObject.Find("Object10");
		object11 = GameObject.Find("Object11");
		object12 = GameObject.Find("Object12");
		object13 = GameObject.Find("Object13");
		object14 = GameObject.Find("Object14");
		object15 = GameObject.Find("Object15");
		object16 = GameObject.Find("Object16");
		object17 = GameObject.Find("Object17");
		object18 = GameObject.Find("Object18");
		torchPickup = GameObject.Find("TorchPickup");
		
		meleeWeaponPickup = GameObject.Find("MeleeWeaponPickup");
		flareGunCrate = GameObject.Find("FlareGunCrate");
		tutorialTable = GameObject.Find("TutorialTable");
		
		toolRack01 = GameObject.Find("ToolRack01");
		toolRack02 = GameObject.Find("ToolRack02");
		tableSafeRoom = GameObject.Find("TableSafeRoom");
		safeRoomAmmo01 = GameObject.Find("SafeRoomAmmo01");
		safeRoomAmmo02 = GameObject.Find("SafeRoomAmmo02");
		safeRoomAmmo03 = GameObject.Find("SafeRoomAmmo03");
		safeRoomBattery01 = GameObject.Find("SafeRoomBattery01");
		safeRoomBattery02 = GameObject.Find("SafeRoomBattery02");
		safeRoomBattery03 = GameObject.Find("SafeRoomBattery03");
		safeRoomBattery04 = GameObject.Find("SafeRoomBattery04");
		
		randomArray = new UnityScript.Lang.Array();
	}
	
	public void Start ()
	{
		// Hidden only after Awake has cached them, so the references stay usable for the tutorial
		// layouts.
		torchPickup.SetActive(false);
		meleeWeaponPickup.SetActive(false);
		flareGunCrate.SetActive(false);
		tutorialTable.SetActive(false);
		
		// Starting count until the first GenerateObjects call recomputes it from the room area.
		objectsToGen = 7;
	}
	
	public void Update ()
	{
		// Calculating room area
		roomDifX = roomGen.rightWall.transform.position.x - roomGen.leftWall.transform.position.x;
		roomDifZ = roomGen.frontWall.transform.position.z - roomGen.endWall.transform.position.z;
		
		// For example, walls at x 0 and 30 and z 40 and 0 give 30 by 40, an area of 1200.
		roomArea = roomDifX * roomDifZ;
	}
	
	public void GenerateObjects ()
	{
		// Measures the walls as they stand now, so the count uses the current room's area.
		Update();
		// Reads the roomArea that was just recomputed, so the count matches the room as it stands
		// now.
		AmountObjectsToGenerate();
		
		// Empties the picks of the previous room so all 18 numbers are available again.
		randomArray.Clear();
		
		// Only active tagged objects are found, so this hides whatever the previous room left
		// showing.
		objects = GameObject.FindGameObjectsWithTag("Objects");
		
		for(int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(false);
		}
		
		// Compares an int with the float count; each pass places exactly one new, distinct object.
		for(int i = 0; i < objectsToGen; i++)
		{
			Debug.Log("Generating object");
			RandomWholeNumber();
		}
	}
	
	public void GenerateSafeRoomObjects ()
	{
		objects = GameObject.FindGameObjectsWithTag("Objects");
		
		for(int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(false);
		}
		
		toolRack01.SetActive(true);
		toolRack02.SetActive(true);
		tableSafeRoom.SetActive(true);
		safeRoomAmmo01.SetActive(true);
		safeRoomAmmo02.SetActive(true);
		safeRoomAmmo03.SetActive(true);
		safeRoomBattery01.SetActive(true);
		safeRoomBattery02.SetActive(true);
		safeRoomBattery03.SetActive(true);
		safeRoomBattery04.SetActive(true);
	}
	
	public void GenerateFlareTutorialRoomObjects ()
	{
		// Hides every active prop so that only the crate is left showing in this room.
		objects = GameObject.FindGameObjectsWithTag("Objects");
		
		for(int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(false);
		}
		
		// The tutorial table is hidden here, and the crate is switched on at a fresh spot, keeping
		// its own height.
		tutorialTable.SetActive(false);
		
		// Fills randomObjectX/randomObjectZ, which are read just below.
		ObjectReposition();
		
		flareGunCrate.SetActive(true);
		Vector3 position = flareGunCrate.transform.position;
		position.x = randomObjectX;
		position.z = randomObjectZ;
		flareGunCrate.transform.position = position;
	}
	
	public void GenerateMeleeTutorialRoomObjects ()
	{
		objects = GameObject.FindGameObjectsWithTag("Objects");
		
		for(int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(false);
		}
		
		tutorialTable.SetActive(true);
		meleeWeaponPickup.SetActive(true);
		torchPickup.SetActive(true);
	}
	
	public void HideObjects ()
	{
		objects = GameObject.FindGameObjectsWithTag("Objects");
		
		for(int i = 0; i < objects.Length; i++)
		{
			objects[i].SetActive(false);
		}
	}
	
	public void AmountObjectsToGenerate ()
	{
		// Below 803 gives 7, from 803 up to just under 1734 gives 10, and above 1734 gives 15, so
		// an area of 1200 gives 10. An area of exactly 1734 matches no branch, so the previous
		// count is kept.
		if(roomArea < 803) 
		{
			objectsToGen = 7;
		} else if (!(roomArea < 803) && roomArea < 1734) 
		{
			objectsToGen = 10;
		} else if (roomArea > 1734) 
		{
			objectsToGen = 15;
		}
	}
	
	public void ObjectReposition ()
	{
		// Pulls each bound 4 units in from its wall so a placed object starts away from the walls.
		// With walls at x 0 and 30, x is drawn between 4 and 26.
		objectRangeLeft = roomGen.leftWall.transform.position.x + 4;
		objectRangeRight = roomGen.rightWall.transform.position.x - 4;
		objectRangeFront = roomGen.frontWall.transform.position.z - 4;
		objectRangeEnd = roomGen.endWall.transform.position.z + 4;
		
		// Results go into shared fields rather than being returned, so the caller must read them
		// before the next call overwrites them.
		randomObjectX = Random.Range(objectRangeRight, objectRangeLeft);
		randomObjectZ = Random.Range(objectRangeEnd, objectRangeFront);
	}
	
	public void RandomWholeNumber ()
	{
		bool rNumberGenerated = false;
		// Randomly generate whole number to determine which object gets repositioned to random location in the room
		randomWholeNumber = Random.Range(1f,18f);
		
		// Rounding the range 1 to 18 gives whole numbers 1 to 18. 1 covers only 1 to 1.5 and 18
		// only 17.5 to 18, so these two come up about half as often as 2 to 17.
		randomObjectNumber = (int)Mathf.Round(randomWholeNumber);
		
		// Checks if an array has been created yet, if it hasn't, it creates one using the first randomly generated number
		if(randomArray.length == 0)
		{
			// The first random number generated gets stored in the array
			randomArray.Push(randomObjectNumber);
			
			// The first pick of a pass needs no duplicate check.
			RandomObjects();
			Debug.Log("First number accepted");
		} else
		{
			// Sorts array to prepare for check
			randomArray.Sort();
			// Converts the randomArray array to a builtin array
			rArrayBuiltIn = randomArray.ToBuiltin(typeof(int)) as int[];
			
			// Performs a check to see if the number already exists within the array
			for(int i = 0; i < rArrayBuiltIn.Length; i++)
			{
				// A linear scan over every stored number, so it finds a match whatever the order.
				if(rArrayBuiltIn[i] == randomObjectNumber) rNumberGenerated = true;
			}
			
			// Runs the function again if array already has this number
			if(rNumberGenerated == true)
			{
				rNumberGenerated = false;
				// Draws again until an unused number comes up. The count is at most 15 of 18
				// numbers, so a free number always remains.
				RandomWholeNumber();
			} else {
				// Stores the random number in the array
				rNumberGenerated = false;
				// Recorded before placing, so later draws in this pass reject this number.
				randomArray.Push(randomObjectNumber);
				
				// Runs the next segment of code using the random number that just got generated
				RandomObjects();
			}
		}
	}
	
	public void RandomObjects ()
	{
		int objectNo;
		
		// Values outside 1 to 18 match no branch, and nothing is placed for them.
		objectNo = randomObjectNumber;
		
		if(objectNo == 1)
		{
			// Each branch follows the same pattern: get a fresh spot, show the object, and move it
			// in x/z while it keeps its own height.
			ObjectReposition();
			
			object01.SetActive(true);
			Vector3 position = object01.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object01.transform.position = position;
			
		} else if(objectNo == 2)
		{
			ObjectReposition();
			
			object02.SetActive(true);
			Vector3 position = object02.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object02.transform.position = position;
			
		}  else if(objectNo == 3)
		{
			ObjectReposition();
			
			object03.SetActive(true);
			Vector3 position = object03.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object03.transform.position = position;
			
		}  else if(objectNo == 4)
		{
			ObjectReposition();
			
			object04.SetActive(true);
			Vector3 position = object04.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object04.transform.position = position;
			
		}  else if(objectNo == 5)
		{
			ObjectReposition();
			
			object05.SetActive(true);
			Vector3 position = object05.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object05.transform.position = position;
			
		}  else if(objectNo == 6)
		{
			ObjectReposition();
			
			object06.SetActive(true);
			Vector3 position = object06.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object06.transform.position = position;
			
		}  else if(objectNo == 7)
		{
			ObjectReposition();
			
			object07.SetActive(true);
			Vector3 position = object07.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object07.transform.position = position;
		} else if(objectNo == 8)
		{
			ObjectReposition();
			
			object08.SetActive(true);
			Vector3 position = object08.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object08.transform.position = position;
		} else if(objectNo == 9)
		{
			ObjectReposition();
			
			object09.SetActive(true);
			Vector3 position = object09.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object09.transform.position = position;
		} else if(objectNo == 10)
		{
			ObjectReposition();
			
			object10.SetActive(true);
			Vector3 position = object10.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object10.transform.position = position;
		} else if(objectNo == 11)
		{
			ObjectReposition();
			
			object11.SetActive(true);
			Vector3 position = object11.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object11.transform.position = position;
		} else if(objectNo == 12)
		{
			ObjectReposition();
			
			object12.SetActive(true);
			Vector3 position = object12.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object12.transform.position = position;
		} else if(objectNo == 13)
		{
			ObjectReposition();
			
			object13.SetActive(true);
			Vector3 position = object13.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object13.transform.position = position;
		} else if(objectNo == 14)
		{
			ObjectReposition();
			
			object14.SetActive(true);
			Vector3 position = object14.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object14.transform.position = position;
		} else if(objectNo == 15)
		{
			ObjectReposition();
			
			object15.SetActive(true);
			Vector3 position = object15.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object15.transform.position = position;
		} else if(objectNo == 16)
		{
			ObjectReposition();
			
			object16.SetActive(true);
			Vector3 position = object16.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object16.transform.position = position;
		} else if(objectNo == 17)
		{
			ObjectReposition();
			
			object17.SetActive(true);
			Vector3 position = object17.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object17.transform.position = position;
		} else if(objectNo == 18)
		{
			ObjectReposition();
			
			object18.SetActive(true);
			Vector3 position = object18.transform.position;
			position.x = randomObjectX;
			position.z = randomObjectZ;
			object18.transform.position = position;
		}
	}
}
