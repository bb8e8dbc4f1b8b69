// Engine stand-in: objects, components and behaviours. The host (the example and the tests) builds
// and steps the world through World; no rendering and no physics dynamics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName=value; } }

		public static implicit operator bool (Object o) { return o!=null && !o.destroyed; }

		/// <summary>The component or object gets no more calls and its coroutines stop; null is ignored.</summary>
		public static void Destroy (Object o)
		{
			if(!o) return;
			o.destroyed=true;
			World.coroutines.RemoveAll(c => c.owner==o || c.owner.gameObject==o);
			var go=o as GameObject;
			if(go!=null){
				foreach(var c in go.components.ToArray()) Destroy(c);
				World.objects.Remove(go);
			}else{
				((Component)o).gameObject.components.Remove((Component)o);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components=new List<Component>();
		internal bool awake;
		public string tag="Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject (string name)
		{
			this.name=name;
			activeSelf=true;
			transform=AddComponent<Transform>();
			World.objects.Add(this);
			World.Wake(this);
		}

		public bool active { get { return activeSelf; } set { SetActive(value); } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent==null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Awake runs once, when the object is first active; OnEnable each time it becomes active.
		/// Deactivating stops the coroutines of its behaviours and its children's.
		/// </summary>
		public void SetActive (bool value)
		{
			if(activeSelf==value) return;
			activeSelf=value;
			if(value) World.Wake(this);
			else World.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			var c=new T();
			c.gameObject=this;
			components.Add(c);
			if(awake && activeInHierarchy) World.Wake(c);
			return c;
		}

		public T GetComponent<T> () where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>The object's own components first, then its descendants' in order.</summary>
		public T[] GetComponentsInChildren<T> () where T : class
		{
			var found=new List<T>(components.OfType<T>());
			foreach(var child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}

		public void SendMessage (string methodName) { Send(methodName,new object[0]); }
		public void SendMessage (string methodName, object value) { Send(methodName,new object[] { value }); }

		/// <summary>
		/// Calls the method on every behaviour of the object. A method that returns IEnumerator is
		/// started as a coroutine; with no receiver an error is logged and nothing is thrown.
		/// </summary>
		void Send (string methodName, object[] args)
		{
			bool received=false;
			foreach(var b in components.OfType<MonoBehaviour>().ToArray()){
				var methods=b.GetType().GetMethods(World.Flags).Where(m => m.Name==methodName).ToList();
				var m=methods.FirstOrDefault(x => x.GetParameters().Length==args.Length)
					?? methods.FirstOrDefault(x => x.GetParameters().Length==0);
				if(m==null || !b) continue;
				received=true;
				World.Call(b,m,m.GetParameters().Length==0?null:args);
			}
			if(!received) Debug.LogError("SendMessage "+methodName+" has no receiver!");
		}

		public static GameObject Find (string name)
		{
			return World.objects.FirstOrDefault(o => o.activeInHierarchy && o.name==name);
		}

		public static GameObject FindWithTag (string tag)
		{
			return World.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag==tag);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name=value; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage (string methodName) { gameObject.SendMessage(methodName); }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
	}

	public class Behaviour : Component
	{
		bool isEnabled=true;
		internal bool awake, started;

		/// <summary>Enabling a behaviour of an active object calls its OnEnable.</summary>
		public bool enabled
		{
			get { return isEnabled; }
			set {
				if(isEnabled==value) return;
				isEnabled=value;
				if(value && awake && gameObject.activeInHierarchy) World.Message((MonoBehaviour)this,"OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield at once; the rest runs with the frames.</summary>
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			var c=new Coroutine { owner=this, routine=routine };
			World.coroutines.Add(c);
			c.Resume();
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wakeAt;
		internal int frame;

		internal void Resume ()
		{
			frame=World.frame;
			if(!routine.MoveNext()){ World.coroutines.Remove(this); return; }
			var wait=routine.Current as WaitForSeconds;
			wakeAt=wait==null?0:World.clock+wait.seconds;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds=seconds; }
	}

	/// <summary>Hierarchy only: positions and rotations are world values.</summary>
	public sealed class Transform : Component
	{
		internal readonly List<Transform> children=new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation=Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set {
				if(parentTransform!=null) parentTransform.children.Remove(this);
				parentTransform=value;
				if(value!=null) value.children.Add(this);
			}
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 up { get { return rotation*Vector3.up; } }
		public void Rotate (Vector3 eulers) { rotation=rotation*Quaternion.Euler(eulers); }
		public void LookAt (Vector3 target) { rotation=Quaternion.LookRotation(target-position); }
		public Vector3 TransformPoint (Vector3 p) { return rotation*p+position; }
		public Vector3 InverseTransformPoint (Vector3 p) { return Quaternion.Inverse(rotation)*(p-position); }
	}
}
