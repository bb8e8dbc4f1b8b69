// Engine stand-in: the engine's static services. Input, the screen and the platform are what the
// host sets through World; PlayerPrefs live in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale=1;
	}

	public static class Screen
	{
		public static int width=1280, height=800;
	}

	public enum RuntimePlatform { WindowsPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform;
		/// <summary>Scenes are not loaded: the level asked for is recorded in World.Level.</summary>
		public static void LoadLevel (string name) { World.Level=name; }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values=new Dictionary<string, object>();
		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static int GetInt (string key) { object v; return values.TryGetValue(key,out v) && v is int ? (int)v : 0; }
		public static string GetString (string key) { object v; return values.TryGetValue(key,out v) && v is string ? (string)v : ""; }
		public static void SetInt (string key, int value) { values[key]=value; }
		public static void SetString (string key, string value) { values[key]=value; }
	}

	public static class QualitySettings
	{
		static int level;
		/// <summary>The level names, as the host's project settings give them.</summary>
		public static string[] names=new string[0];
		public static void SetQualityLevel (int index) { level=index; }
		public static int GetQualityLevel () { return level; }
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine(message); }
		/// <summary>
		/// LogError only writes to the console, exactly as Log does, whereas the engine logs it as
		/// an error.
		/// </summary>
		public static void LogError (object message) { Console.WriteLine(message); }
	}

	public enum KeyCode { None, A, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		public static bool GetKey (KeyCode key) { return World.Held.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return World.Released.Contains(key); }
		public static float GetAxis (string axisName) { float v; return World.Axes.TryGetValue(axisName,out v) ? v : 0; }
		public static Vector3 acceleration { get { return World.Acceleration; } }
		public static Touch[] touches { get { return World.Touches.ToArray(); } }
		public static int touchCount { get { return World.Touches.Count; } }
		public static Touch GetTouch (int index) { return World.Touches[index]; }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal=new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles=new GUIStyle[0];
	}

	/// <summary>Immediate-mode GUI: each call records what it drew, on screen after GUI.matrix.</summary>
	public static class GUI
	{
		public static Matrix4x4 matrix=Matrix4x4.identity;

		static Rect OnScreen (Rect r)
		{
			var a=matrix.MultiplyPoint3x4(new Vector3(r.x,r.y));
			var b=matrix.MultiplyPoint3x4(new Vector3(r.x+r.width,r.y+r.height));
			return new Rect(a.x,a.y,b.x-a.x,b.y-a.y);
		}

		/// <summary>
		/// This stub ignores scaleMode, alphaBlend and imageAspect and records the whole rect,
		/// whereas the engine fits the image inside that rect by the scale mode.
		/// </summary>
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			World.Drawn.Add(new Drawn("Texture",OnScreen(position),image ? image.name : null));
		}

		/// <summary>
		/// This stub ignores the style and records only the text and the transformed rect, whereas
		/// the engine draws with that style.
		/// </summary>
		public static void Label (Rect position, string text, GUIStyle style)
		{
			World.Drawn.Add(new Drawn("Label",OnScreen(position),text));
		}

		/// <summary>True when the host's click lies inside; the click is then used up.</summary>
		public static bool Button (Rect position, string text, GUIStyle style)
		{
			var r=OnScreen(position);
			World.Drawn.Add(new Drawn("Button",r,text));
			if(World.Click==null || !r.Contains(World.Click.Value)) return false;
			World.Click=null;
			return true;
		}
	}
}
