/*
 * Builds a square water mesh that follows the player and reshapes it every frame from Perlin
 * noise, while scrolling two material textures. Outside the main menu it also keeps a set of
 * floating objects around the player, spawns tidal waves on a timer and spawns the boss once.
 * Start has to run first, because it allocates waterSim and the mesh and stores player. Update,
 * CheckFloatsam, SpawnTidal and SpawnBoss all read player. In main menu mode Start returns early,
 * so player stays unset and Update only animates the waves and the textures.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Water : MonoBehaviour
{
	/// <summary>
	/// Created once in Start and reused. Waves clears and refills it every frame, then hands it to
	/// both the MeshFilter and the MeshCollider.
	/// </summary>
	Mesh waveMesh;		

	public float scrollSpeed = 0.5f;
	public int areaSize = 10;
	private Vector2 chunkPos;
    private GameObject waveObject;
	public GameManager gMan;
	private GameObject player;
	/// <summary>
	/// Prefabs are picked at random by index, so this list must hold at least one entry.
	/// </summary>
	public List<GameObject> floatSam = new List<GameObject>();
	/// <summary>
	/// Holds the live instances so CheckFloatsam can despawn them and top the count back up.
	/// </summary>
	private List<GameObject> spawnedFloatSam = new List<GameObject>();
    /// <summary>
    /// Index 0 is the normal wave and index 1 is the wave used while a boss fight is on, so two
    /// entries are needed.
    /// </summary>
    public List<GameObject> tidalWaves = new List<GameObject>();
	public float despawnDistance = 20;
	public int maxFloatsam = 20;
	private Vector2 floatOffset;
    public float distortSpeed = 0.5f;

    //array for storing our wave height (x) values
    private Vector2[,] waterSim;
    public GameObject boss;
    public Transform world;
    /// <summary>
    /// The time at which the next tidal wave spawns.
    /// </summary>
    private float tidalTime;
    private bool spawnedBoss;
    public bool mainMenu;
    
	void Start ()
	{
		//create our waterSim array, size based on our mesh size
		waterSim = new Vector2[areaSize + 1, areaSize + 1];
		//create our waveMesh
		waveMesh = new Mesh();
		//if mainMenu is true, don't bother spawning the floatsam
		if(mainMenu)
			return;
		//get our player object
        player = gMan.localPlayer; 
        // The integer Range excludes its upper bound, so the first wave comes 10 to 29 seconds
        // after start.
        tidalTime = Time.time + Random.Range(10, 30);


        //spawn in our floatsam


        for (int i = 0; i < maxFloatsam; i++)
		{
			// Start scatters pieces anywhere inside a disc of radius 10 around the player.
			Vector2 pos = Random.insideUnitCircle * 10;
			Vector3 spawnPos = new Vector3(pos.x, -0.5f, pos.y) + player.transform.position;
			GameObject newFloatSam = Instantiate(floatSam[Random.Range(0, floatSam.Count)], spawnPos, transform.rotation, world);
			spawnedFloatSam.Add(newFloatSam);
		}
	}
	
	void Update ()
	{
		//get our texture scroll speed based on this update
		float offset = Time.time * scrollSpeed;
		if(mainMenu)
		{
			Waves();
			GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offset + floatOffset.x, floatOffset.y));
            GetComponent<Renderer>().material.SetTextureOffset("_SecondTex", new Vector2(Time.time * 0.1f + floatOffset.x, Time.time * 0.1f + floatOffset.y));
		}
		else
		{
            // The spawnedBoss check keeps either trigger from spawning a second boss.
            if (Input.GetKeyDown("p") && !spawnedBoss)
                SpawnBoss();
            
            if (gMan.rescued >= 10 && !spawnedBoss)
                SpawnBoss();

            // The interval shrinks as difficulty grows. For example, difficulty 2 gives 10 to 15
            // seconds. After the game is won and no boss is active, no waves spawn.
            if (Time.time > tidalTime && !gMan.boss && !gMan.won)
            {
                tidalTime = Time.time + Random.Range(20f / gMan.difficulty, 30f / gMan.difficulty);
                SpawnTidal(0);
            }
            else if (Time.time > tidalTime && gMan.boss)
            {
                // The integer Range gives a 1 or 2 second gap during the boss fight, using wave
                // prefab 1.
                tidalTime = Time.time + Random.Range(1, 3);
                SpawnTidal(1);
            }

			//set our water chunk to follow the player
			transform.position = new Vector3(player.transform.position.x, 0, player.transform.position.z);
            //store our texture offset from the water position
            floatOffset.x = transform.position.x;
            // The chunk's world x and z are added into both texture offsets, so the texture shifts
            // as the chunk moves.
            floatOffset.y = transform.position.z;
            //update our textures so they match how the water should be, marine!
            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(offset + floatOffset.x, floatOffset.y));
            GetComponent<Renderer>().material.SetTextureOffset("_SecondTex", new Vector2(Time.time * 0.1f + floatOffset.x, Time.time * 0.1f + floatOffset.y));
            Waves();
			CheckFloatsam();
		}
	}

	void CheckFloatsam()
	{
		//if we have any floatsams
		if(spawnedFloatSam.Count > 0)
		{
			// Destroys each piece that is farther than despawnDistance from the player.
			for (int i = 0; i < spawnedFloatSam.Count; i++)
			{
				//if the floatsam is too far away, destroy it
				if(player && Vector3.Distance(spawnedFloatSam[i].transform.position, player.transform.position) > despawnDistance)
				{
					Destroy(spawnedFloatSam[i]);
					spawnedFloatSam.RemoveAt(i);
				}
			}
		}
		//if we have less than our max, spawn some more
		if(spawnedFloatSam.Count < maxFloatsam)
		{
			// Normalizing puts new pieces on the rim of a radius 10 circle. At most one piece is
			// added per frame.
			Vector2 pos = Random.insideUnitCircle.normalized * 10;
			Vector3 spawnPos = new Vector3(pos.x, -0.5f, pos.y) + player.transform.position;
			GameObject newFloatSam = Instantiate(floatSam[Random.Range(0, floatSam.Count)], spawnPos, transform.rotation, world);
			spawnedFloatSam.Add(newFloatSam);
		}


    }
    
    void SpawnTidal(int num)
    {
        // The wave is placed on a ring of radius 30 around the player and rotated to face the
        // player.
        Vector2 pos = Random.insideUnitCircle.normalized * 30;
        Vector3 spawnPos = new Vector3(pos.x, -1.2f, pos.y) + player.transform.position;
        GameObject newTidal = Instantiate(tidalWaves[num], spawnPos, Quaternion.LookRotation(-(spawnPos - player.transform.position)), world);
        // Keeps only the yaw, so the wave stays upright.
        newTidal.transform.rotation = Quaternion.Euler(0, newTidal.transform.rotation.eulerAngles.y, 0);
    }

    void SpawnBoss()
    {
        Vector2 pos = Random.insideUnitCircle.normalized * 25;
        Vector3 spawnPos = new Vector3(pos.x, -1.2f, pos.y) + player.transform.position;
        GameObject newBoss = Instantiate(boss, spawnPos, Quaternion.LookRotation(-(spawnPos - player.transform.position)), world);
        newBoss.transform.rotation = Quaternion.Euler(0, newBoss.transform.rotation.eulerAngles.y, 0);
        // Called after the boss exists and before spawnedBoss is set.
        gMan.BossInfo();
        spawnedBoss = true;
    }

    void Waves()
	{
		//Update our water mesh
		waveMesh.Clear();
		
		// For example, areaSize 10 gives 100 quads, 200 triangles, 121 vertices and 600 indices.
		int faceCount = areaSize * areaSize;
		int triCount = faceCount * 2;
		int xVertices = areaSize + 1;
		int yVertices = areaSize + 1;
		int vertexCount = xVertices * yVertices;
		
		Vector3[] vertices = new Vector3[vertexCount];
		Vector3[] normals = new Vector3[vertexCount];
		Vector2[] uvs = new Vector2[vertexCount];
		Vector2[] uv2 = new Vector2[vertexCount];

		int[] faceVertices = new int[triCount * 3];

		for (int i = 0, y = 0; y < yVertices; y++)
		{
			for (int x = 0; x < xVertices; x++, i++)
			{
				//get our perlin
				float waveNoise;
				//if not main menu, use the set vars
				if(!mainMenu)
					waveNoise = Mathf.PerlinNoise((x * 0.2f) + (chunkPos.x * 16 * 0.2f) + (Time.time *  gMan.enviroVars.waveSpeed), (y * 0.1f) + (chunkPos.y * 16 * 0.1f) + (Time.time * gMan.enviroVars.waveSpeed)) * gMan.enviroVars.waveSize;
				else
					waveNoise = Mathf.PerlinNoise((x * 0.2f) + (chunkPos.x * 16 * 0.2f) + (Time.time * 0.1f), (y * 0.1f) + (chunkPos.y * 16 * 0.1f) + (Time.time * 0.1f)) * 0.03f;
				float distortTime = Time.time * distortSpeed;
				float ripple = Mathf.PerlinNoise((x * 0.2f) + (chunkPos.x * 16 * 0.2f) + (Time.time * 0.5f), (y * 0.2f) + (chunkPos.y * 16 * 0.2f) + (Time.time * 0.5f)) * 0.5f;
				// The height is the wave noise plus a ripple of up to 0.5.
				waterSim[x, y].x = waveNoise + ripple;
				// Assign the latest matrix values
				vertices[(y * xVertices) + x] = new Vector3((x * 2) - areaSize, waterSim[x,y].x, (y * 2) - areaSize);
				normals[(y * xVertices) + x] = Vector3.up;
				// The sine and cosine terms bend the UVs over time, so the texture wobbles.
				uvs[(y * xVertices) + x] = new Vector2((x * 2) + Mathf.Sin((y + distortTime) * 1) * 1, (y * 2) + Mathf.Cos((x + distortTime) * 0.5f) * 1);
				uv2[(y * xVertices) + x] = new Vector2((x * 2) + Mathf.Sin(y + distortTime * 0.1f) * 1, (y * 2) + Mathf.Cos((x + distortTime * 0.5f) * 0.1f) * 1);
			}
		}

		//define our tris
		for (int y = 0; y < areaSize; y++)
		{
			for (int x = 0; x < areaSize; x++)
			{
				// The quad index selects its six slots in faceVertices.
				int i = (y * areaSize) + x;

				int baseTri = i * 6;
				// Splits each quad into two triangles that share the diagonal from (x,y) to
				// (x+1,y+1).
				faceVertices[baseTri + 0] = (y + 0) * xVertices + x + 0;
				faceVertices[baseTri + 1] = (y + 1) * xVertices + x + 0;
				faceVertices[baseTri + 2] = (y + 1) * xVertices + x + 1;
				faceVertices[baseTri + 3] = (y + 0) * xVertices + x + 0;
				faceVertices[baseTri + 4] = (y + 1) * xVertices + x + 1;
				faceVertices[baseTri + 5] = (y + 0) * xVertices + x + 1;
			}
		}
		
        //assign all our data
		waveMesh.vertices = vertices;
		// Vertices are assigned before the triangles, because Unity checks each index against the
		// current vertex count.
		waveMesh.triangles = faceVertices;
		waveMesh.normals = normals;
		waveMesh.uv = uvs;
		waveMesh.uv2 = uv2;
		
		//get our components and update accordingly
		MeshFilter mF = gameObject.GetComponent<MeshFilter>();
		MeshRenderer mR = gameObject.GetComponent<MeshRenderer>();
		// Reassigns the collider's mesh so physics matches the new wave shape.
		gameObject.GetComponent<MeshCollider>().sharedMesh = waveMesh;
		mR.sortingLayerName="Foreground";
		mF.mesh = waveMesh;
	}
}
