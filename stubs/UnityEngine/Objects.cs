// A plain stand-in for the Unity engine's objects, components and transforms: only what src/ calls,
// no rendering or physics.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	
	public class HideInInspector : Attribute {
	}
	
	public class Object {
		
		public string name;
		internal bool destroyed;
		
		internal virtual bool Destroyed () { return destroyed; }
		
		public static implicit operator bool (Object o) {
			return o!=null && !o.Destroyed();
		}
		
		/// <summary>
		/// Copies the object with its children and components into the scene; references inside the
		/// copy point at the copy's own parts.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object,Object> copies=new Dictionary<Object,Object>();
			GameObject copy=Copy((GameObject)original,copies);
			foreach(Object part in copies.Values){
				foreach(FieldInfo field in part.GetType().GetFields(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic)){
					Object value=field.GetValue(part) as Object;
					if(value!=null && copies.ContainsKey(value)){
						field.SetValue(part,copies[value]);
					}
				}
			}
			copy.transform.position=position;
			copy.transform.rotation=rotation;
			return copy;
		}
		
		static GameObject Copy (GameObject original, Dictionary<Object,Object> copies) {
			GameObject copy=new GameObject(original.name);
			copy.tag=original.tag;
			copy.SetActive(original.activeSelf);
			copy.transform.localPosition=original.transform.localPosition;
			copy.transform.localRotation=original.transform.localRotation;
			copy.transform.localScale=original.transform.localScale;
			copies[original]=copy;
			copies[original.transform]=copy.transform;
			foreach(Component component in original.components){
				Component copied=(Component)component.MemberwiseClone();
				copies[component]=copied;
				copy.components.Add(copied);
			}
			foreach(Transform child in original.transform.children){
				Copy(child.gameObject,copies).transform.SetParent(copy.transform);
			}
			return copy;
		}
		
		public static void Destroy (Object obj) {
			Destroy(obj,0);
		}
		
		public static void Destroy (Object obj, float t) {
			// A component passed here throws in this stub's cast, while Unity's Destroy removes
			// just that component.
			Engine.destroys.Add(new KeyValuePair<GameObject,float>((GameObject)obj,Engine.clock+t));
		}
	}
	
	public class GameObject : Object {
		
		public Transform transform;
		public string tag;
		internal List<Component> components=new List<Component>();
		private bool active=true;
		
		public GameObject (string name) {
			this.name=name;
			transform=new Transform();
			transform.gameObject=this;
			if(!Engine.prefabs){
				Engine.scene.Add(this);
			}
		}
		
		public bool activeSelf { get { return active; } }
		
		internal bool activeInHierarchy { get { return active && (!transform.parent || transform.parent.gameObject.activeInHierarchy); } }
		
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		
		public void SetActive (bool value) {
			active=value;
		}
		
		public T GetComponent<T> () where T : Component {
			return components.Find(component => component is T) as T;
		}
		
		public T AddComponent<T> () where T : Component, new() {
			T component=new T();
			component.gameObject=this;
			components.Add(component);
			// Unity calls Awake and OnEnable when AddComponent adds a behaviour to an active
			// object; this stub calls neither.
			return component;
		}
		
		/// <summary>
		/// Only objects in the scene, never prefabs.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			// A tag no object uses gives an empty array here, unlike Unity, which throws for a tag
			// that is not defined.
			return Engine.scene.FindAll(o => o.tag==tag && o.activeInHierarchy).ToArray();
		}
	}
	
	public class Component : Object {
		
		public GameObject gameObject;
		
		internal override bool Destroyed () { return gameObject.destroyed; }
		
		public Transform transform { get { return gameObject.transform; } }
		
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		
		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T>();
		}
	}
	
	public class MonoBehaviour : Component {
		
		internal bool started;
	}
	
	public class Transform : Component {
		
		public Vector3 localPosition;
		public Quaternion localRotation=Quaternion.identity;
		public Vector3 localScale=new Vector3(1,1,1);
		internal List<Transform> children=new List<Transform>();
		private Transform parentTransform;
		
		/// <summary>
		/// Setting it keeps the world position and rotation.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition=position;
				Quaternion worldRotation=rotation;
				SetParent(value);
				position=worldPosition;
				rotation=worldRotation;
			}
		}
		
		internal void SetParent (Transform value) {
			if(parentTransform!=null){
				parentTransform.children.Remove(this);
			}
			parentTransform=value;
			if(value!=null){
				value.children.Add(this);
			}
		}
		
		public Vector3 position {
			get { return parentTransform==null ? localPosition : parentTransform.position+parentTransform.rotation*localPosition; }
			set { localPosition=parentTransform==null ? value : Quaternion.Inverse(parentTransform.rotation)*(value-parentTransform.position); }
		}
		
		public Quaternion rotation {
			get { return parentTransform==null ? localRotation : parentTransform.rotation*localRotation; }
			set { localRotation=parentTransform==null ? value : Quaternion.Inverse(parentTransform.rotation)*value; }
		}
		
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation=Quaternion.Euler(value.x,value.y,value.z); }
		}
		
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation=Quaternion.Euler(value.x,value.y,value.z); }
		}
		
		/// <summary>
		/// Walks children by name along a path such as "a/b/c".
		/// </summary>
		public Transform Find (string path) {
			Transform found=this;
			foreach(string childName in path.Split('/')){
				found=found==null ? null : found.children.Find(child => child.gameObject.name==childName);
			}
			return found;
		}
		
		public void Rotate (Vector3 eulers) {
			localRotation=localRotation*Quaternion.Euler(eulers.x,eulers.y,eulers.z);
		}
		
		/// <summary>
		/// Turns the forward (z) axis to the point, keeping the world's up.
		/// </summary>
		public void LookAt (Vector3 worldPosition) {
			Vector3 d=worldPosition-position;
			rotation=Quaternion.Euler(-(float)Math.Atan2(d.y,Math.Sqrt(d.x*d.x+d.z*d.z))/Mathf.Deg2Rad,(float)Math.Atan2(d.x,d.z)/Mathf.Deg2Rad,0);
		}
		
		public void Translate (Vector3 translation) {
			position=position+rotation*translation;
		}
	}
	
	public class Animation : Component {
		
		public string playing;
		private Dictionary<string,AnimationState> states;
		
		public AnimationState this[string name] {
			get {
				if(states==null){
					states=new Dictionary<string,AnimationState>();
				}
				if(!states.ContainsKey(name)){
					// An unknown name makes a new state here, where Unity gives null.
					states[name]=new AnimationState();
				}
				return states[name];
			}
		}
		
		public void Play (string animation) {
			playing=animation;
		}
	}
	
	public class AnimationState {
		
		public float speed=1;
	}
	
	public class TextMesh : Component {
		
		public string text;
	}
	
	public class AudioClip : Object {
	}
	
	public class AudioSource : Component {
		
		public void PlayOneShot (AudioClip clip) {
			Console.WriteLine("sound "+clip.name);
		}
	}
	
	public class Renderer : Component {
		
		private Material instance;
		
		/// <summary>
		/// This renderer's own copy, made when first asked for.
		/// </summary>
		public Material material { get { return instance ?? (instance=new Material()); } }
	}
	
	public class Material : Object {
		
		public Vector4 color;
		
		public void SetColor (string propertyName, Vector4 value) {
			// The property name is ignored here and any name sets color, unlike Unity, which sets
			// only the named property.
			color=value;
		}
	}
}
