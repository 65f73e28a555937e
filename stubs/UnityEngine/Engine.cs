// A plain stand-in for the Unity engine's frame loop, input, downward camera, ground plane and level
// loading: only what src/ and host/ call, no rendering or physics.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	
	/// <summary>
	/// Runs the frames of the scene on the host's call.
	/// </summary>
	public static class Engine {
		
		public static List<GameObject> scene=new List<GameObject>();
		/// <summary>
		/// While set, new objects stand for assets: never updated or found, only copied.
		/// </summary>
		public static bool prefabs;
		/// <summary>
		/// Builds the named scene; the host sets it.
		/// </summary>
		public static Action<string> build;
		internal static List<KeyValuePair<GameObject,float>> destroys=new List<KeyValuePair<GameObject,float>>();
		internal static float clock;
		internal static string levelToLoad;
		
		public static void Frame (float deltaTime) {
			Time.deltaTime=deltaTime;
			clock+=deltaTime;
			List<MonoBehaviour> behaviours=new List<MonoBehaviour>();
			foreach(GameObject o in scene.ToArray()){
				if(o.activeInHierarchy){
					behaviours.AddRange(o.components.FindAll(component => component is MonoBehaviour).ConvertAll(component => (MonoBehaviour)component));
				}
			}
			foreach(MonoBehaviour behaviour in behaviours){
				if(!behaviour.started){
					behaviour.started=true;
					Send(behaviour,"Start");
				}
			}
			foreach(MonoBehaviour behaviour in behaviours){
				Send(behaviour,"Update");
				if(Input.mouseDown){
					Send(behaviour,"OnMouseDown");
				}
			}
			foreach(KeyValuePair<GameObject,float> due in destroys.FindAll(d => d.Value<=clock)){
				destroys.Remove(due);
				Remove(due.Key);
			}
			Input.touchCount=0;
			Input.mouseDown=false;
			Input.key=null;
			if(levelToLoad!=null){
				foreach(GameObject o in scene.ToArray()){
					Remove(o);
				}
				destroys.Clear();
				string level=levelToLoad;
				levelToLoad=null;
				build(level);
			}
		}
		
		/// <summary>
		/// Message methods are found by name, private ones too.
		/// </summary>
		static void Send (MonoBehaviour behaviour, string message) {
			MethodInfo method=behaviour.GetType().GetMethod(message,BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
			if(method!=null){
				method.Invoke(behaviour,null);
			}
		}
		
		static void Remove (GameObject o) {
			o.destroyed=true;
			scene.Remove(o);
			foreach(Transform child in o.transform.children){
				Remove(child.gameObject);
			}
		}
	}
	
	public static class Application {
		
		public static void LoadLevel (string name) {
			Engine.levelToLoad=name;
		}
	}
	
	/// <summary>
	/// What the host set for this frame; a press, a touch or a key counts for one frame.
	/// </summary>
	public static class Input {
		
		public static int touchCount;
		public static Touch touch;
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static string key;
		
		public static Touch GetTouch (int index) { return touch; }
		public static bool GetMouseButtonDown (int button) { return mouseDown; }
		public static bool GetKeyDown (string name) { return key==name; }
	}
	
	public struct Touch {
		
		public TouchPhase phase;
		public Vector3 position;
	}
	
	public enum TouchPhase {
		Began
	}
	
	/// <summary>
	/// Looks straight down: screen point (x, y) is ground point (x, 0, y).
	/// </summary>
	public class Camera {
		
		public static Camera main=new Camera();
		
		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray(new Vector3(position.x,10,position.y),-Vector3.up);
		}
	}
	
	public struct Ray {
		
		public Vector3 origin;
		public Vector3 direction;
		
		public Ray (Vector3 origin, Vector3 direction) {
			this.origin=origin;
			this.direction=direction;
		}
	}
	
	public struct RaycastHit {
		
		public Vector3 point;
	}
	
	/// <summary>
	/// Only the ground plane y = 0 is there to hit.
	/// </summary>
	public static class Physics {
		
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
			float distance=-ray.origin.y/ray.direction.y;
			hitInfo=new RaycastHit();
			hitInfo.point=ray.origin+ray.direction*distance;
			return distance>=0 && distance<=maxDistance;
		}
	}
}
