/*
 * Builds the stage once in Awake: a ground strip on layer 9, raised platforms on layer 11 from
 * level1Blocks, pickups from itemList, and three scenery rows of randomly chosen, randomly spaced
 * prefabs. PlayerAnimator's collision handlers read these two layers to tell ground from platform.
 * Restart destroys and rebuilds only the pickups, then resets the player through
 * PlayerAnimator.Instance and hides the popup and damage sprites, so ground and scenery stay.
 * PlayerAnimator reads fireAnimator and the damage sprites through Instance.
 */
using UnityEngine;
using System.Collections.Generic;
using AnimationOrTween;
/// <summary>
/// A platform's starting x and its length in unit tiles.
/// </summary>
[System.Serializable]
public class GroundBlock
{
	public float start;
	public int lenght;
}
/// <summary>
/// A pickup prefab placed at x = position, on the ground when level is 0 and on platform height
/// otherwise.
/// </summary>
[System.Serializable]

public class Item
{
	public GameObject item;
	public int level;
	public float position;
	public float layer;
}

public class StageManager : MonoBehaviour
{
	public static StageManager Instance;
	public GameObject background;
	public GameObject groundStart;
	public GameObject groundMiddle;
	public GameObject groundEnd;
	public List<GameObject> treesL1= new List<GameObject>();
	public float treesL1Y;
	public float treesL1Z=2;
	public float treeL1Offsets=8;
	public List<GameObject> treesL2= new List<GameObject>();
	public float treesL2Y=-1.5f;
	public float treesL2Z=4;
	public float treeL2Offsets =5;
	public List<GameObject> mountainsL3= new List<GameObject>();
	public float mountainsY=-1.5f;
	public float mountainsZ=8;
	public float mountainsOffsets =12;
	
	/// <summary>
	/// Number of unit ground tiles, also used to size the scenery rows.
	/// </summary>
	public int stageLenght = 540;
	public float level1Offset =2;
	public List<GroundBlock> level1Blocks = new List<GroundBlock>();
	public List<Item> itemList = new List<Item>();
	public List<GameObject> itemsInGame = new List<GameObject>();
	public UISprite popUp;
	public FireAnimator fireAnimator;
	public UISprite damageUp;
	public UISprite damageDown;
	void Awake ()
	{
		Instance = this;
		CreateGroundLevel0(stageLenght);
		CreateGroundLevel1 ();
		GeneratedItems();
		GeneratedTreesL1();
		GeneratedTreesL2();
		GeneratedMontains();
	}
	public void  Restart ()
	{
		// Only tracked pickups are destroyed, and ground and scenery stay for the next run.
		foreach (GameObject item in itemsInGame)
		{
			Destroy(item);
		}
		itemsInGame.Clear();
		// Rebuilding also reassigns fireAnimator from the new first pickup.
		GeneratedItems();
		PlayerAnimator.Instance.WaitingToRun();
		popUp.gameObject.SetActive(false);
		damageUp.gameObject.SetActive(false);
		damageDown.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start ()
	{
		AudioManager.Instance.StartMusic(AudioManager.Instance.intro);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	void CreateGroundLevel0(int lenght)
	{
		// One parent holds all tiles, and a single BoxCollider2D on it covers them instead of one
		// per tile.
		GameObject masterGround = new GameObject();
		masterGround.name = "masterGround";
		for(int i=0; i<lenght;i++)
		{
			Vector3 positionGround = new Vector3(i,0,0);
			GameObject groundBlock = Instantiate(groundMiddle,positionGround,Quaternion.identity) as GameObject;
			groundBlock.transform.parent = masterGround.transform;
		}
		BoxCollider2D boxCollider = masterGround.AddComponent<BoxCollider2D>();
		// Tiles sit at x 0 to length-1: for 540 the collider is centred at 270, 540 wide and 1
		// high.
		boxCollider.center = new Vector2(lenght * 0.5f ,0.5f);
		boxCollider.size = new Vector2(lenght,1);
		// Layer 9 is read by PlayerAnimator as Ground0.
		masterGround.layer = 9;
	}
	void CreateGroundLevel1()
	{
		// Declared outside the inner loop so it still holds the block length afterwards for sizing
		// the collider.
		int lenght=0;
		for(int i =0;i < level1Blocks.Count;i++)
		{
			GroundBlock groundBlock = level1Blocks[i];
			GameObject masterPlataform = new GameObject();
			masterPlataform.name = "plataform"+ i;

			GameObject currentPart = groundStart;
			Vector3 currentPosition = new Vector3(groundBlock.start,level1Offset,0);
			for(lenght = 0; lenght < groundBlock.lenght; lenght ++)
			{
				// The end check comes last, so 3 tiles give start, middle, end, and a single tile
				// gets groundEnd.
				if(lenght!=0)
				   currentPart =groundMiddle;
				if(lenght == groundBlock.lenght -1)
					currentPart =groundEnd;
				GameObject level1Ground = Instantiate(currentPart,currentPosition + new Vector3(lenght,0,0),Quaternion.identity) as GameObject;
				level1Ground.transform.parent = masterPlataform.transform;

			}
			BoxCollider2D boxCollider = masterPlataform.AddComponent<BoxCollider2D>();
			// Start 20 and length 6 give a centre x of 23 and a width of 6.
			boxCollider.center = new Vector2(currentPosition.x + lenght*0.5f ,level1Offset + 0.5f);
			boxCollider.size = new Vector2(lenght,1);
			// Layer 11 is read by PlayerAnimator as Ground1.
			masterPlataform.layer = 11;
		}
		
	}
	void GeneratedItems()
	{
		for (int i=0; i<itemList.Count; i++)
		{
			Item currentItem = itemList [i];
			Vector3 currentPosition = Vector3.zero;
			currentPosition.x = currentItem.position;
			currentPosition.z = 0.1f;
			// Pickups sit half a unit above their surface, at z 0.1.
			if(currentItem.level ==0)
				currentPosition.y = 0.5f;
			else
				currentPosition.y = level1Offset +0.5f;
			GameObject itemInGame = Instantiate(currentItem.item,currentPosition,Quaternion.identity) as GameObject;
			itemsInGame.Add(itemInGame);
			// The first listed pickup must carry FireAnimator, since StartRun calls FireShutdown
			// on it.
			if(i == 0)
			{
				fireAnimator = itemInGame.GetComponent<FireAnimator>();
			}
		}
		
	}
	void GeneratedTreesL1()
	{
		// 540 / 8 = 67.5 rounds up to 68 trees, and each step adds 0 to 4 extra units, so the row
		// can pass the stage end.
		int treeCount = Mathf.CeilToInt( stageLenght/ treeL1Offsets);
		float position = 0;
		for(int i=0; i< treeCount;i++)
		{
			GameObject masterTrees = new GameObject();
			masterTrees.name = "TreesL1";
			Vector3 positionGround = new Vector3(position,treesL1Y,treesL1Z);
			// The integer Random.Range excludes its maximum, so any list index can be picked.
			GameObject currentTree = Instantiate(treesL1[Random.Range(0,treesL1.Count)],positionGround,Quaternion.identity) as GameObject;
			currentTree.transform.parent = masterTrees.transform;
			position += treeL1Offsets + Random.Range(0f,4f);
		}
		
	}
	void GeneratedTreesL2()
	{
		// 540 / 5 gives 108 trees starting at x 2.
		int treeCount = Mathf.CeilToInt( stageLenght/ treeL2Offsets);
		float position = 0+2;
		for(int i=0; i< treeCount;i++)
		{
			GameObject masterTrees = new GameObject();
			masterTrees.name = "TreesL2";
			Vector3 positionGround = new Vector3(position,treesL2Y,treesL2Z);
			GameObject currentTree = Instantiate(treesL2[Random.Range(0,treesL2.Count)],positionGround,Quaternion.identity) as GameObject;
			currentTree.transform.parent = masterTrees.transform;
			position += treeL2Offsets + Random.Range(0f,4f);
		}
		
	}
	void GeneratedMontains()
	{
		// 540 / 12 gives 45 mountains, each under its own parent.
		int mountainCount = Mathf.CeilToInt( stageLenght/ mountainsOffsets);
		float position = 0+2;
		for(int i=0; i<mountainCount;i++)
		{
			GameObject masterMountains = new GameObject();
			masterMountains.name = "Mountains";
			Vector3 positionGround = new Vector3(position,mountainsY,mountainsZ);
			GameObject currentMountain = Instantiate(mountainsL3[Random.Range(0,mountainsL3.Count)],positionGround,Quaternion.identity) as GameObject;
			currentMountain.transform.parent = masterMountains.transform;
			position += mountainsOffsets + Random.Range(0f,4f);
		}
		
	}

}
