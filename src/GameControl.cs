/*
 * Runs each stage. Stage letters appear, then eggs and then snakes spawn one at a time. The player
 * taps or clicks to walk, picks up an egg and carries it to the nest. Static fields are shared
 * with AI: stopTime freezes agents, a snake raises playerHurt and this class handles it, and
 * playerLives drives the animations. Delivering every egg shows the well-done letters and calls
 * SpawnLevel. Running out of time or lives shows the game-over letters and loads Title.
 * letterTimer times every letter sequence and is reset between them.
 */
using UnityEngine;

public class GameControl : MonoBehaviour {
	
	/// <summary>
	/// The egg currently parented to the player's hand, otherwise null; cleared on delivery and in
	/// SpawnLevel.
	/// </summary>
	public static GameObject holdingEgg;
	public static bool stopTime;
	public static bool playerHurt;
	public static int playerLives;
	public TextMesh timeTextA;
	public TextMesh timeTextB;
	public Transform nest;
	public GameObject playerPrefab;
	public GameObject burst;
	public GameObject dazedStar;
	public GameObject[] eggPrefab;
	public GameObject[] snakePrefab;
	public GameObject[] wellDoneLetters;
	public GameObject[] gameOverLetters;
	public GameObject[] stageLetters;
	public GameObject[] livesEmpty;
	public GameObject[] livesFull;
	public Transform[] nestEggPosition;
	public AudioClip[] burstSound;
	public AudioClip eggSpawnSound;
	public AudioClip snakeSpawnSound;
	public AudioClip collectEggSound;
	public AudioClip dropEggSound;
	public AudioClip playerHurtSound;
	public AudioClip playerDeadSound;
	public AudioClip timeUpSound;
	private bool spawned;
	private bool soundPlayed;
	private Transform[] stars=new Transform[5];
	private Material[] starMaterial=new Material[5];
	private float[] starAlpha=new float[6];
	private int eggsCollected;
	private int eggsToCollect;
	private int stage;
	private int i;
	private int snakesToSpawn;
	private int eggsCreated;
	private int snakesCreated;
	private RaycastHit hit;
	private TextMesh stageTextA;
	private TextMesh stageTextB;
	private string stageString;
	private GameObject playerObject;
	private GameObject[] allEggs;
	private GameObject[] allSnakes;
	private Transform playerWalkTarget;
	private Transform playerHand;
	private Transform playerHead;
	private Transform allStars;
	private float letterTimer;
	private float spawnTimer;
	private float playTimer;
	private Vector3 newPosition;
	private AI newAI;
	private AI playerAI;
	private string timeString;
	
	void Start () {
		
		playerObject=Instantiate(playerPrefab,Vector3.zero,Quaternion.identity) as GameObject;
		playerHand=playerObject.transform.Find("Model/Armature/Bone/Bone_001/Bone_002/Hand");
		playerHead=playerObject.transform.Find("Model/Armature/Bone/Bone_001/Bone_002/Bone_006");
		playerHand.Rotate(-Vector3.forward*90);
		
		playerWalkTarget=new GameObject("WalkTarget").transform;
		playerAI=playerObject.GetComponent<AI>();
		playerAI.walkTarget=playerWalkTarget;
		
		stageTextA=stageLetters[5].GetComponent<TextMesh>();
		stageTextB=stageLetters[6].GetComponent<TextMesh>();
		
		playerLives=3;
		
		allStars=new GameObject("DazedStarCentre").transform;
		allStars.position=playerObject.transform.position;
		
		for(i=0;i<5;i++){
			// Every star starts at the same spot. The centre is then turned to i*72 degrees before
			// parenting, which swings the stars already parented with it. Star k ends up (4-k)*72
			// degrees round, so the five are evenly spaced.
			stars[i]=(Instantiate(dazedStar,new Vector3(playerObject.transform.position.x,playerObject.transform.position.y+1.25f,playerObject.transform.position.z-0.75f),Quaternion.Euler(270,0,0)) as GameObject).transform;
			allStars.eulerAngles=new Vector3(0,i*72,0);
			stars[i].transform.parent=allStars;
			starMaterial[i]=stars[i].gameObject.renderer.material;
			// The stars start fully transparent and fade in only once lives reach zero.
			starMaterial[i].SetColor("_Color",new Vector4(1,1,1,0));
		}

		foreach(GameObject life in livesEmpty){
			// Empty life icons stay hidden until a life is lost.
			life.SetActive(false);
		}
		
		SpawnLevel();
	}
	
	public void SpawnLevel () {
		
		// Both arrays are null on the first call; afterwards the previous stage's eggs and snakes
		// are replaced by a burst that is destroyed after 5 s.
		if(allEggs!=null){
			foreach(GameObject egg in allEggs){
				Destroy(Instantiate(burst,egg.transform.position,Quaternion.identity),5);
				Destroy(egg);
			}
		}
		
		if(allSnakes!=null){
			foreach(GameObject snake in allSnakes){
				Destroy(Instantiate(burst,snake.transform.position,Quaternion.identity),5);
				Destroy(snake);
			}
		}
		
		stage++;
		eggsToCollect++;
		eggsCollected=0;
		eggsCreated=0;
		snakesCreated=0;
		spawned=false;
		stopTime=false;
		playerHurt=false;
		soundPlayed=false;
		holdingEgg=null;
		playTimer=60;
		spawnTimer=0;
		letterTimer=0;
		allEggs=null;
		allSnakes=null;
		
		newPosition=Vector3.zero;
		
		// Stages 1 to 10 need 1 to 10 eggs and spawn no snakes. At stage 11 the count would reach
		// 11, so it resets to 1 and one snake is added.
		if(eggsToCollect==11){
			eggsToCollect=1;
			snakesToSpawn++;
		}
		
		// The stage wraps after 99 so it fits the two text meshes.
		if(stage>99){
			stage=1;
		}
		
		stageString=stage.ToString();
		// Zero-pads the stage, e.g. 7 becomes "07", so each digit goes to its own mesh.
		while(stageString.Length<2){
			stageString="0"+stageString;
		}
		
		stageTextA.text=stageString.Substring(0,1);
		stageTextB.text=stageString.Substring(1,1);
		
		for(i=0;i<wellDoneLetters.Length;i++){
			wellDoneLetters[i].SetActive(false);
		}
		
		for(i=0;i<gameOverLetters.Length;i++){
			gameOverLetters[i].SetActive(false);
		}
		
		for(i=0;i<stageLetters.Length;i++){
			stageLetters[i].SetActive(false);
		}
	}
	
	void Update () {
		
		// The cast truncates, and the timer is clamped to 0..99, so e.g. 5.7 shows as "05".
		timeString=((int)playTimer).ToString();
		if(timeString.Length<2){
			timeString="0"+timeString;
		}
		
		timeTextA.text=timeString.Substring(0,1);
		timeTextB.text=timeString.Substring(1,1);

		if(spawned==false){
			
			// At 7.5 per second, letter i shows once the timer exceeds i and hides once it exceeds
			// i+10. Spawning waits until 20, about 2.7 s.
			letterTimer+=Time.deltaTime*7.5f;
		
			for(i=0;i<stageLetters.Length;i++){
				if((int)letterTimer>i){
					stageLetters[i].SetActive(true);
				}
			}
			if(letterTimer>10){
				for(i=0;i<stageLetters.Length;i++){
					if((int)letterTimer>(i+10)){
						stageLetters[i].SetActive(false);
					}
				}
			}
			
			if(letterTimer>=20){
				
				// spawnTimer reaches 1 after 0.2 s, so one object spawns every 0.2 s.
				if(spawnTimer<1){
					spawnTimer+=Time.deltaTime*5;
				}
				else{
					
					spawnTimer=0;
					
					newPosition=new Vector3(Random.Range(-6.5f,6.5f),0,Random.Range(-4.5f,4.5f));
					
					if(eggsCreated<eggsToCollect){
						eggsCreated++;
						// Rerolls until the point is outside the central 4x4 square where the
						// player starts; snakes below avoid a 7x7 square.
						while(newPosition.x>-2 && newPosition.x<2 && newPosition.z>-2 && newPosition.z<2){
							newPosition=new Vector3(Random.Range(-6.5f,6.5f),0,Random.Range(-4.5f,4.5f));
						}
						Instantiate(eggPrefab[Random.Range(0,eggPrefab.Length)],newPosition,Quaternion.Euler(270,0,0));
						audio.PlayOneShot(eggSpawnSound);
					}
					else if(snakesCreated<snakesToSpawn){
						snakesCreated++;
						while(newPosition.x>-3.5f && newPosition.x<3.5f && newPosition.z>-3.5f && newPosition.z<3.5f){
							newPosition=new Vector3(Random.Range(-6.75f,6.75f),0,Random.Range(-4.75f,4.75f));
						}
						newAI=(Instantiate(snakePrefab[Random.Range(0,snakePrefab.Length)],newPosition,Quaternion.identity) as GameObject).GetComponent<AI>();
						newAI.walkTarget=playerObject.transform;
						newAI.transform.LookAt(playerObject.transform.position);
						// New snakes start dazed, so they cannot attack for 3 s.
						newAI.dazed=3;
						audio.PlayOneShot(snakeSpawnSound);
					}
					else{
						letterTimer=0;
						spawned=true;
						// The tagged objects are gathered once, after the last spawn; pickup and
						// the next SpawnLevel cleanup use only these arrays.
						allEggs=GameObject.FindGameObjectsWithTag("Egg");
						allSnakes=GameObject.FindGameObjectsWithTag("Snake");
					}				
				}
			}
		}
		else{

			if(playerHurt){
				
				// More than one life left plays the hurt sound. Losing the last life plays the
				// dead sound, hides a held egg's shadow and shows the stars.
				if(playerLives>1){
					audio.PlayOneShot(playerHurtSound);
				}
				else{
					if(holdingEgg){
						holdingEgg.transform.Find("Shadow").gameObject.SetActive(false);
					}
					audio.PlayOneShot(playerDeadSound);
					allStars.gameObject.SetActive(true);
				}
				
				playerLives--;
				// After the decrement, lives 2, 1 and 0 index the icons; the guard skips a
				// negative index.
				if(playerLives>-1){
					livesEmpty[playerLives].SetActive(true);
					livesFull[playerLives].SetActive(false);
				}
				playerHurt=false;
			}
			
			if(holdingEgg){
				if(Vector3.Distance(playerObject.transform.position,nest.position)<1){
					audio.PlayOneShot(dropEggSound);
					// eggsCollected selects the nest slot, so nestEggPosition needs a slot for
					// every egg a stage can require.
					holdingEgg.transform.parent=nestEggPosition[eggsCollected];
					holdingEgg=null;
					eggsCollected++;
				}
			}
			else{
				foreach(GameObject egg in allEggs){
					// Only eggs with no parent, not already in the nest or a hand, can be picked
					// up, and only one egg per frame.
					if(egg.transform.parent==false && Vector3.Distance(egg.transform.position,playerObject.transform.position)<1 && holdingEgg==null){
						egg.transform.parent=playerHand.transform;
						holdingEgg=egg;
						audio.PlayOneShot(collectEggSound);
					}
				}
			}
			
			if(eggsCollected>=eggsToCollect){
				
				if(!soundPlayed){
					audio.PlayOneShot(burstSound[Random.Range(0,burstSound.Length)]);
					soundPlayed=true;
				}
				stopTime=true;
				letterTimer+=Time.deltaTime*7.5f;
				// Moving the walk target onto the player keeps the player from walking on after
				// time stops.
				playerAI.walkTarget.position=playerObject.transform.position;
				
				for(i=0;i<wellDoneLetters.Length;i++){
					if((int)letterTimer>i){
						wellDoneLetters[i].SetActive(true);
					}
				}
				if(letterTimer>20){
					for(i=0;i<wellDoneLetters.Length;i++){
						if((int)letterTimer>(i+20)){
							wellDoneLetters[i].SetActive(false);
						}
					}
				}
				
				// The well-done letters hide from 20 onward, and the next stage starts past 35,
				// about 4.7 s.
				if(letterTimer>35){
					SpawnLevel();
				}
			}
			else{
				
				if(playerLives>0){
					// The clock freezes once the player is dead.
					playTimer=Mathf.Clamp(playTimer-Time.deltaTime,0,99);
				}
				
				if(Input.touchCount==1){
					switch(Input.GetTouch(0).phase){
						case TouchPhase.Began:
							// Taps are ray cast up to 20 units; the hit goes into the hit field,
							// which WalkToInput reads.
							if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position),out hit,20)){
								WalkToInput();
							}
							break;
					}
				}
				if(Input.GetMouseButtonDown(0)){
					if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out hit,20)){
						WalkToInput();
					}
				}
				if(Input.GetKeyDown("a")){
					// The A key marks every egg as collected, ending the stage.
					eggsCollected=eggsToCollect;
				}
			}
		}
		
		if(playTimer<=0 || playerLives<=0){
			
			if(playTimer<=0 && soundPlayed==false){
				audio.PlayOneShot(timeUpSound);
				soundPlayed=true;
			}
			
			// Only the clock running out stops time; a dead player's AI keeps running to play Dead.
			if(playTimer<=0){
				stopTime=true;
			}
			letterTimer+=Time.deltaTime*7.5f;
			
			for(i=0;i<gameOverLetters.Length;i++){
				if((int)letterTimer>i){
					gameOverLetters[i].SetActive(true);
				}
			}
			if(letterTimer>20){
				for(i=0;i<gameOverLetters.Length;i++){
					if((int)letterTimer>(i+20)){
						gameOverLetters[i].SetActive(false);
					}
				}
			}
			
			// Past 40 on letterTimer, about 5.3 s, the Title scene loads.
			if(letterTimer>40){
				Application.LoadLevel("Title");	
			}
		}
		
		if(playerLives<=0){
			// After death the star ring follows the head, spins, and fades in over 4 s at 0.25
			// alpha per second.
			allStars.position=playerHead.position;
			allStars.Rotate(Vector3.up*Time.deltaTime*100);
			for(i=0;i<5;i++){
				starAlpha[i]=Mathf.Clamp01(starAlpha[i]+Time.deltaTime*0.25f);
				stars[i].Rotate(Vector3.forward*Time.deltaTime*100);
				starMaterial[i].SetColor("_Color",new Vector4(1,1,1,starAlpha[i]));
			}
		}
	}
	
	void WalkToInput() {
		// Taps are ignored while time is stopped.
		if(stopTime==false){
			playerAI.walkTarget.position=hit.point;
		}
	}
}
