// The engine's player part, standing in for Unity's: builds the Title and Main scenes from the real
// classes as the scene files would, runs frames from typed commands and prints what the screen shows.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class Program {
	
	/// <summary>
	/// Length of one frame; wait S runs Math.Round(S/step) frames, so wait 0.5 is 30 frames and
	/// wait 0.02 is one frame, as Round(1.2) is 1.
	/// </summary>
	public const float step=1/60f;
	/// <summary>
	/// Name of the scene Build made last; Show and the tests read it to tell Title from Main.
	/// </summary>
	public static string sceneName;
	/// <summary>
	/// The Main scene's GameControl, set only when Main is built; it keeps pointing at that object
	/// after the game goes back to Title.
	/// </summary>
	public static GameControl control;
	
	static void Main () {
		Start();
		string line;
		while((line=Console.ReadLine())!=null){
			Command(line);
		}
	}
	
	/// <summary>
	/// Engine.Frame calls Engine.build for a level queued with Application.LoadLevel, so it is set
	/// before the first frame; clearing the scene lets each test start over from Title.
	/// </summary>
	public static void Start () {
		Engine.build=Build;
		Engine.scene.Clear();
		Build("Title");
	}
	
	/// <summary>
	/// click X Z, touch X Z, key K: input for the next frame; wait S: S seconds of frames, then the screen.
	/// </summary>
	public static void Command (string line) {
		// Input set here is cleared at the end of the next Engine.Frame, so it only counts when a
		// wait follows; two clicks before one wait leave only the last point.
		string[] words=line.Split(new char[]{' '},StringSplitOptions.RemoveEmptyEntries);
		string command=words.Length>0 ? words[0] : "";
		float x=0;
		float z=0;
		// A point needs exactly two numbers after the word: "click 3" or "click a b" falls through
		// to unknown.
		bool point=words.Length==3 && Number(words[1],out x) && Number(words[2],out z);
		if(command=="click" && point){
			Input.mousePosition=new Vector3(x,z,0);
			// With mouseDown set, the next frame sends OnMouseDown to every running behaviour, not
			// only to one under the point.
			Input.mouseDown=true;
		}
		else if(command=="touch" && point){
			Input.touch=new Touch{phase=TouchPhase.Began,position=new Vector3(x,z,0)};
			Input.touchCount=1;
		}
		else if(command=="key" && words.Length==2){
			Input.key=words[1];
		}
		else if(command=="wait" && words.Length==2 && Number(words[1],out x)){
			// wait 0 runs no frame but still prints the screen; a negative wait does the same.
			for(int frame=(int)Math.Round(x/step);frame>0;frame--){
				Engine.Frame(step);
			}
			Show();
		}
		else{
			Console.WriteLine("unknown: "+line);
		}
	}
	
	static bool Number (string word, out float value) {
		return float.TryParse(word,NumberStyles.Float,CultureInfo.InvariantCulture,out value);
	}
	
	/// <summary>
	/// Title is only the button; Main hand-wires every reference GameControl is given here, then
	/// makes the prefabs.
	/// </summary>
	static void Build (string name) {
		sceneName=name;
		Console.WriteLine("scene "+name);
		if(name=="Title"){
			GameObject button=new GameObject("PlayButton");
			button.AddComponent<PlayButton>();
			button.AddComponent<BubbleScale>();
			return;
		}
		control=new GameObject("GameControl").AddComponent<GameControl>();
		control.gameObject.AddComponent<AudioSource>();
		control.timeTextA=new GameObject("TimeA").AddComponent<TextMesh>();
		control.timeTextB=new GameObject("TimeB").AddComponent<TextMesh>();
		control.nest=new GameObject("Nest").transform;
		control.nestEggPosition=new Transform[10];
		for(int i=0;i<10;i++){
			// Two rows of five slots: x is i%5*0.2-0.4 and y is i/5*0.2, so slot 7 sits at (0,
			// 0.2, 0).
			control.nestEggPosition[i]=Child(control.nest,"Slot"+i,new Vector3(i%5*0.2f-0.4f,i/5*0.2f,0));
		}
		control.wellDoneLetters=Row("WellDone",8);
		control.gameOverLetters=Row("GameOver",8);
		control.stageLetters=Row("Stage",7);
		// Only letters 5 and 6 get a TextMesh; Stage reads the two digits from them.
		control.stageLetters[5].AddComponent<TextMesh>();
		control.stageLetters[6].AddComponent<TextMesh>();
		control.livesEmpty=Row("LifeEmpty",3);
		control.livesFull=Row("LifeFull",3);
		// Each public AudioClip field gets a clip named after the field, so a played sound prints
		// as "sound eggSpawnSound"; the burstSound array is of another type and is filled below.
		foreach(FieldInfo field in typeof(GameControl).GetFields()){
			if(field.FieldType==typeof(AudioClip)){
				field.SetValue(control,new AudioClip{name=field.Name});
			}
		}
		control.burstSound=new AudioClip[]{new AudioClip{name="burstSound0"},new AudioClip{name="burstSound1"}};
		new GameObject("Ads").AddComponent<Ads>();
		
		// Objects made while prefabs is set stay out of the scene and are only copied by
		// Instantiate; it must be cleared again, or later objects would neither update nor be
		// found.
		Engine.prefabs=true;
		control.playerPrefab=Walker("Player",4,false);
		Transform bone=control.playerPrefab.transform;
		// Builds the chain Model/Armature/Bone/Bone_001/Bone_002, each 0.2 above the last, so
		// Transform.Find with that path reaches Bone_002, which holds Hand and Bone_006.
		foreach(string boneName in "Model/Armature/Bone/Bone_001/Bone_002".Split('/')){
			bone=Child(bone,boneName,Vector3.up*0.2f);
		}
		Child(bone,"Hand",new Vector3(0.3f,0,0.3f));
		Child(bone,"Bone_006",Vector3.up*0.5f);
		control.eggPrefab=new GameObject[2];
		for(int i=0;i<2;i++){
			// Instantiate copies the tag, which lets FindGameObjectsWithTag find each spawned egg.
			control.eggPrefab[i]=new GameObject("Egg"){tag="Egg"};
			control.eggPrefab[i].AddComponent<Egg>();
			Child(control.eggPrefab[i].transform,"Shadow",Vector3.zero);
		}
		control.snakePrefab=new GameObject[]{Walker("Snake",2,true)};
		control.burst=new GameObject("Burst");
		control.dazedStar=new GameObject("DazedStar");
		control.dazedStar.AddComponent<Renderer>();
		Engine.prefabs=false;
	}
	
	static GameObject Walker (string name, float maxSpeed, bool isSnake) {
		// The tag equals the name, so spawned players and snakes are found by "Player" and
		// "Snake".
		GameObject walker=new GameObject(name){tag=name};
		AI ai=walker.AddComponent<AI>();
		ai.maxSpeed=maxSpeed;
		ai.isSnake=isSnake;
		ai.anim=walker.AddComponent<Animation>();
		return walker;
	}
	
	static Transform Child (Transform parent, string name, Vector3 localPosition) {
		Transform child=new GameObject(name).transform;
		child.parent=parent;
		child.localPosition=localPosition;
		return child;
	}
	
	static GameObject[] Row (string name, int length) {
		GameObject[] row=new GameObject[length];
		for(int i=0;i<length;i++){
			row[i]=new GameObject(name+i);
		}
		return row;
	}
	
	static void Show () {
		if(sceneName=="Title"){
			// Engine.scene[0] is the play button: it is the first object made after the scene was
			// cleared.
			Vector3 scale=Engine.scene[0].transform.localScale;
			Console.WriteLine("button scale "+Number(scale.x)+" "+Number(scale.y));
			return;
		}
		// Lives are the count of active livesFull objects; a word is added while any of its
		// letters is active.
		Console.WriteLine("stage "+Stage()+"  time "+control.timeTextA.text+control.timeTextB.text+"  lives "+Array.FindAll(control.livesFull,life => life.activeSelf).Length
			+Shown(control.stageLetters,"STAGE")+Shown(control.wellDoneLetters,"WELL DONE")+Shown(control.gameOverLetters,"GAME OVER"));
		foreach(GameObject o in GameObject.FindGameObjectsWithTag("Player")){
			Console.WriteLine("player at "+Place(o)+" "+o.GetComponent<Animation>().playing);
		}
		foreach(GameObject o in GameObject.FindGameObjectsWithTag("Egg")){
			Console.WriteLine("egg at "+Place(o)+" "+(o.transform.parent ? "in "+o.transform.parent.gameObject.name : "loose"));
		}
		foreach(GameObject o in GameObject.FindGameObjectsWithTag("Snake")){
			Console.WriteLine("snake at "+Place(o)+" "+o.GetComponent<Animation>().playing);
		}
		// Only a copy made by Instantiate can be found here, since the DazedStar prefab never
		// enters Engine.scene.
		if(GameControl.playerLives<=0){
			Console.WriteLine("stars alpha "+Number(Engine.scene.Find(o => o.name=="DazedStar").renderer.material.color.w));
		}
	}
	
	/// <summary>
	/// The stage's two digits, as stage letters 5 and 6 show them.
	/// </summary>
	public static string Stage () {
		return control.stageLetters[5].GetComponent<TextMesh>().text+control.stageLetters[6].GetComponent<TextMesh>().text;
	}
	
	static string Shown (GameObject[] letters, string word) {
		return Array.Exists(letters,letter => letter.activeSelf) ? "  "+word : "";
	}
	
	static string Place (GameObject o) {
		return Number(o.transform.position.x)+" "+Number(o.transform.position.z);
	}
	
	/// <summary>
	/// Two decimals in the invariant culture, so output reads 0.50 whatever the machine's locale.
	/// </summary>
	static string Number (float value) {
		return value.ToString("0.00",CultureInfo.InvariantCulture);
	}
}
