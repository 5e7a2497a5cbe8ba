using UnityEngine;
using UnityEngine.UI; 
using System.Linq;

public class Witch : MonoBehaviour 
{
    public GameObject dropletPrefab;            // Reference to the dropletPrefab. 
    public float secondsBetweenDrops = 1f;      // How long between each dropSpawn.
    public float dropletStartingHeight = 10f;   // How high above the witch we want the drop to spawn.

	/// <summary>
	/// Static, so it survives scene loads; each cauldron visit raises it and the next scene's drops
	/// start from the new value.
	/// </summary>
	public static int dropStartNumber = 17;
    protected int dropNumber;					// How many drops to spawn in per alert.
    private GameObject witchGO;     			// The witch GameObject.
    protected Projector shadow;     			// Stores the projector component found from the drop.
    protected SphereCollider dropCollider;  	// Stores the collider component found.

    public GameObject quillPrefab, winePrefab, clockPrefab, meatPrefab;

	// Add the ingredients (items) to the world!
	public static int numItems = 4;

	// Levelstuff
	public int terrainWidth = 40;         		// Width of the terrain (used to determine shadows) 
	public int terrainHeight = 170;          	// Height of the terrain (used to determine shadows)
	/// <summary>
	/// Static so the Beach/Forest alternation survives Application.LoadLevel.
	/// </summary>
	public static bool firstLevel = true;

    // Initial setup.
    void Start()
    {
        // Getting a reference to the witch
		witchGO = GameObject.FindGameObjectWithTag("Witch");

        // Calls DropDrop() right away, then repeatedly at a random interval between 0 and secondsBetweenDrops.
        InvokeRepeating("DropDrop", 0.0f, Random.Range(0f, secondsBetweenDrops));

		// Add the items
		DropItems();

		Debug.Log ("DSN = " + dropStartNumber);
		Debug.Log ("mobSpeed = " + Mob.speed);
    }

    // Update is called to add shadow to drop detected.
    void Update()
    {
        addShadow ();
    }

	// DropItems sets the quill, wine, clock, and meat on the terrain
	void DropItems() 
	{

		for (int i = 0; i < numItems; i++)
		{
			quillPrefab = Instantiate(quillPrefab);

			Vector3 newPosition;
			// Integer overload of Random.Range excludes the max, so x is a whole number from 5 to
			// 34.
			newPosition.x = Random.Range (5, 35);
			// Float overload; items land between 5 units ahead of the witch and 10 short of the
			// terrain's far end.
			newPosition.z = Random.Range(witchGO.transform.position.z + 5, terrainHeight-10);

			newPosition.y = 4f;
			quillPrefab.transform.position = newPosition;
		}


		for (int i = 0; i < numItems; i++)
		{
			winePrefab = Instantiate(winePrefab);

			Vector3 newPosition;
			newPosition.x = Random.Range (5, 35);
			newPosition.z = Random.Range(witchGO.transform.position.z + 5, terrainHeight-10);
			newPosition.y = 4f;
			winePrefab.transform.position = newPosition;
		}

		for (int i = 0; i < numItems; i++)
		{
			clockPrefab = Instantiate(clockPrefab);

			Vector3 newPosition;
			newPosition.x = Random.Range (5, 35);
			newPosition.z = Random.Range(witchGO.transform.position.z + 5, terrainHeight-10);
			newPosition.y = 4f;
			clockPrefab.transform.position = newPosition;
		}



		for (int i = 0; i < numItems; i++)
		{
			meatPrefab = Instantiate(meatPrefab);
			Vector3 newPosition;
			newPosition.x = Random.Range (5, 35);
			
			newPosition.z = Random.Range(witchGO.transform.position.z + 5, terrainHeight-10);

			newPosition.y = 4f;
			meatPrefab.transform.position = newPosition;
		}
	}

    // Spawns drops across the terrain ahead of the witch; the further she has advanced, the fewer drops.
    void DropDrop()
    {        
		// Cast binds before division, so z is truncated first and then integer-divided: with 17
		// and the witch at z = 45, 45 / 10 = 4 and 13 drops spawn. Once z passes about 10 ×
		// dropStartNumber the count is zero or negative and the loop spawns nothing.
		dropNumber = (dropStartNumber - ((int)witchGO.transform.position.z / 10)); 

        for (int i = 0; i < dropNumber; i++)
        {
            // Instantiate the dropletPrefab.
            var droplet = Instantiate(dropletPrefab);

            // Set the spawn position.
            Vector3 newPosition = witchGO.transform.position;
            // Integer overload, so x runs 0 to terrainWidth - 1.
            newPosition.x = Random.Range(0, terrainWidth);
            // Starting 1 unit behind the witch lets drops also fall just behind her.
            newPosition.z = Random.Range(witchGO.transform.position.z - 1, terrainHeight);
            newPosition.y = dropletStartingHeight;

            // Assign that newPosition to the instantiated dropletPrefab.
            droplet.transform.position = newPosition;
        }
    }

    // Enables the shadow and collider of drops close to the witch.
    void addShadow()
    {
        GameObject[] drops = GameObject.FindGameObjectsWithTag("Drop");

        foreach (GameObject dropGO in drops)
        {
			// Strict bounds: drops from 1 unit behind to 5 ahead and within 5 units sideways. Only
			// these get a collider and a shadow, so drops outside the box cannot hit her.
			if ((witchGO.transform.position.z - 1 < dropGO.transform.position.z) && (dropGO.transform.position.z < witchGO.transform.position.z + 5) && (witchGO.transform.position.x - 5 < dropGO.transform.position.x) && (dropGO.transform.position.x < witchGO.transform.position.x + 5))
            {
                shadow = dropGO.GetComponentInChildren<Projector>();
                dropCollider = dropGO.GetComponentInParent<SphereCollider>();

                dropCollider.enabled = true;
                shadow.enabled = true;
            }
        }
    }

    // If Drops hit Witch, then Witch gets hurt!
    void OnCollisionEnter(Collision coll) 
	{
		Debug.Log ("Collided, probably with floor.");

		GameObject objectCollided = coll.gameObject;

		// Collided with a drop! Ouch!!
		if (objectCollided.tag == "Drop")
		{		
			Destroy(objectCollided);
			Debug.Log("Hit Droplet!!!");
			// Health is reread from the label, so the label must end in an integer after its last
			// space or int.Parse throws.
			Canvas.health = int.Parse(Canvas.healthText.text.Split(' ').LastOrDefault());
			Canvas.health --;
			Canvas.healthText.text = "Health: " + Canvas.health;
			// Strictly below zero, so health 0 still lets play continue.
			if (Canvas.health < 0)
			{
				ModelPanel.BringUpPanel("You have lost all health!\n\nDo you want to play again?");
			}
		}

		// Collided with the mob! Get out of there...
		if (objectCollided.tag == "Mob2")
		{		
			Debug.Log("Hit mob!!");
			ModelPanel.BringUpPanel("The mob got to you!\n\nDo you want to play again?");
		}

		// Collided with a item! Score one!
        if (objectCollided.tag == "Quill")
        {
			Debug.Log ("Hit Quill!");
            Destroy(objectCollided);           
            Canvas.quillText.text = "QUILL [FULL]";
        }

        if (objectCollided.tag == "Meat")
        {
			Debug.Log ("Hit Meat!");
            Destroy(objectCollided);
            Canvas.meatText.text = "MEAT [FULL]";
        }

        if (objectCollided.tag == "Clock")
        {
			Debug.Log ("Hit Clock!");
            Destroy(objectCollided);
            Canvas.clockText.text = "CLOCK [FULL]";
        }

        if (objectCollided.tag == "Wine")
        {
			Debug.Log ("Hit Wine!");
            Destroy(objectCollided);
            Canvas.wineText.text = "WINE [FULL]";
        }

		// If all ingredients are collected
		if (objectCollided.tag == "Cauldron")
		{
			Debug.Log ("Hit Cauldron!");

            // Relies on the exact label strings set in the ingredient branches above; changing one
            // text breaks the check.
            if (Canvas.wineText.text == "WINE [FULL]" && Canvas.meatText.text == "MEAT [FULL]" && Canvas.quillText.text == "QUILL [FULL]" && Canvas.clockText.text == "CLOCK [FULL]")
            {
				// Properly alternates between Beach and Forest levels, adjusting num drops and number items to spawn
				if (firstLevel) {
					// LoadLevel takes effect after this frame, so the code below still runs and
					// updates the static values before the new scene starts.
					Application.LoadLevel("_Salem_Beach");
					firstLevel = false;
				} else {
					Application.LoadLevel("_Salem_Forest");
					firstLevel = true;
				}

				// Everytime the witch exits the cauldron, your scores get updated...
			    dropStartNumber += 3;
				Debug.Log ("dropStartNumber = " + dropStartNumber);

				// Damn witches...days don't come until you make it through.
				Canvas.days = int.Parse(Canvas.daysText.text.Split(' ').LastOrDefault());
				Canvas.days ++;

				Canvas.daysText.text = "Days: " + Canvas.days;

				Canvas.health = int.Parse(Canvas.healthText.text.Split(' ').LastOrDefault());
				// Surviving a day restores one health point.
				Canvas.health ++;
				Canvas.healthText.text = "Health: " + Canvas.health;

				// Increase the speed of the mob after each survived day.
				Mob.speed += .4f;

				// Each day gets a little tougher...fewer ingredients to find!
				if (Canvas.days < 4)
				{
					numItems = 3;
				} else
				{
					numItems = 2;
				}

				// Record high score.
				if (Canvas.days > Canvas.highScore)
				{
					Canvas.updateHighScore(Canvas.days);
				}

				// Ya did it! The next level awaits...
            } else 
            { 
                ModelPanel.BringUpPanel("You did not collect all items! Your potion cannot be completed.\nPlay again?");
            }
		}
	}
}
