// Engine stand-in: the host's side. The example and the tests build a scene, feed input and step
// frames through World; the engine's frame order and messages are kept, nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>What one OnGUI pass drew: a "Label", "Button" or "Texture", on screen.</summary>
	public record Drawn(string Kind, Rect Rect, string Text);

	public static class World
	{
		internal const BindingFlags Flags=BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic;
		internal static readonly List<GameObject> objects=new List<GameObject>();
		internal static readonly List<Coroutine> coroutines=new List<Coroutine>();
		internal static bool loading=true;
		internal static int frame;
		internal static double clock;
		static readonly HashSet<(Rigidbody, BoxCollider)> inside=new HashSet<(Rigidbody, BoxCollider)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages=new Dictionary<(Type, string), MethodInfo>();

		public static readonly List<Drawn> Drawn=new List<Drawn>();
		public static readonly HashSet<KeyCode> Held=new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> Released=new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> Axes=new Dictionary<string, float>();
		public static readonly List<Touch> Touches=new List<Touch>();
		public static Vector3 Acceleration;
		/// <summary>A click for the next frame, in screen pixels; the first Button under it takes it.</summary>
		public static Vector2? Click;
		/// <summary>The level that Application.LoadLevel asked for.</summary>
		public static string Level;

		/// <summary>A fresh install: no saved prefs, default screen and time, and an empty scene.</summary>
		public static void Reset ()
		{
			Load();
			PlayerPrefs.values.Clear();
			clock=0;
			Time.time=Time.deltaTime=0;
			Time.timeScale=1;
			Screen.width=1280;
			Screen.height=800;
			Application.platform=RuntimePlatform.WindowsPlayer;
			QualitySettings.names=new string[0];
			QualitySettings.SetQualityLevel(0);
			AudioListener.pause=false;
		}

		/// <summary>
		/// Starts a new scene; the saved prefs stay. Objects built now wake together on the first
		/// Step, as a loaded scene does.
		/// </summary>
		public static void Load ()
		{
			objects.Clear();
			coroutines.Clear();
			inside.Clear();
			Drawn.Clear();
			Held.Clear();
			Released.Clear();
			Axes.Clear();
			Touches.Clear();
			Click=null;
			Level=null;
			loading=true;
		}

		/// <summary>
		/// One frame: Start where due, then FixedUpdate, Update, the coroutines, LateUpdate and
		/// OnGUI, then trigger entries. Keys released and the click last for this frame only.
		/// </summary>
		public static void Step (float dt=0.02f)
		{
			if(loading){
				loading=false;
				foreach(var go in objects.Where(o => o.transform.parent==null).ToArray()) Wake(go);
			}
			frame++;
			Time.deltaTime=dt*Time.timeScale;
			clock+=Time.deltaTime;
			Time.time=(float)clock;
			foreach(var b in Running())
				if(!b.started){ b.started=true; Message(b,"Start"); }
			Each("FixedUpdate");
			Each("Update");
			foreach(var c in coroutines.ToArray())
				if(coroutines.Contains(c) && c.frame<frame && clock>=c.wakeAt-1e-5) c.Resume();
			Each("LateUpdate");
			Drawn.Clear();
			foreach(var b in Running())
				if(b.started){ GUI.matrix=Matrix4x4.identity; Message(b,"OnGUI"); }
			Triggers();
			Released.Clear();
			Click=null;
		}

		public static void Run (float seconds, float dt=0.02f)
		{
			for(int i=(int)Math.Round(seconds/dt);i>0;i--) Step(dt);
		}

		static IEnumerable<MonoBehaviour> Running ()
		{
			foreach(var go in objects.ToArray())
				foreach(var b in go.components.OfType<MonoBehaviour>().ToArray())
					if(b && b.enabled && b.awake && go.activeInHierarchy) yield return b;
		}

		static void Each (string method)
		{
			foreach(var b in Running())
				if(b.started) Message(b,method);
		}

		internal static void Wake (GameObject go)
		{
			if(loading || !go.activeInHierarchy) return;
			go.awake=true;
			foreach(var c in go.components.ToArray()) Wake(c);
			foreach(var child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		/// <summary>Awake once, then OnEnable when enabled.</summary>
		internal static void Wake (Component c)
		{
			var b=c as MonoBehaviour;
			if(!b || !b.gameObject.activeInHierarchy) return;
			if(!b.awake){ b.awake=true; Message(b,"Awake"); }
			if(b && b.enabled && b.gameObject.activeInHierarchy) Message(b,"OnEnable");
		}

		/// <summary>Calls the engine's message by name, public or private, if the script has it.</summary>
		internal static void Message (MonoBehaviour b, string name)
		{
			MethodInfo m;
			if(!messages.TryGetValue((b.GetType(),name),out m))
				messages[(b.GetType(),name)]=m=b.GetType().GetMethod(name,Flags,null,Type.EmptyTypes,null);
			if(m!=null) Call(b,m,null);
		}

		internal static void Call (MonoBehaviour b, MethodInfo m, object[] args)
		{
			var routine=m.Invoke(b,BindingFlags.DoNotWrapExceptions,null,args,null) as IEnumerator;
			if(routine!=null) b.StartCoroutine(routine);
		}

		/// <summary>A body whose position came inside an enabled trigger box gets OnTriggerEnter(box).</summary>
		static void Triggers ()
		{
			var live=objects.Where(o => o.activeInHierarchy).ToArray();
			var boxes=live.SelectMany(o => o.components.OfType<BoxCollider>()).Where(c => c.enabled && c.isTrigger).ToArray();
			foreach(var body in live.Select(o => o.GetComponent<Rigidbody>()).Where(r => r))
				foreach(var box in boxes){
					var p=box.transform.InverseTransformPoint(body.transform.position)-box.center;
					if(Mathf.Abs(p.x)>box.size.x/2 || Mathf.Abs(p.y)>box.size.y/2 || Mathf.Abs(p.z)>box.size.z/2){
						inside.Remove((body,box));
						continue;
					}
					if(!inside.Add((body,box))) continue;
					foreach(var b in body.gameObject.components.OfType<MonoBehaviour>().ToArray()){
						var m=b.GetType().GetMethod("OnTriggerEnter",Flags,null,new[] { typeof(Collider) },null);
						if(m!=null && b) Call(b,m,new object[] { box });
					}
				}
		}
	}
}
