// Engine stand-in: the components that the scripts use. They hold values and record what they are
// asked to play; the host moves bodies and sets wheel readings.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationState
	{
		public float length;
		public float speed=1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states=new Dictionary<string, AnimationState>();
		/// <summary>Every clip asked to play, in order, and the one playing now (null once stopped).</summary>
		public readonly List<string> played=new List<string>();
		public string playing;

		public AnimationState this[string name]
		{
			get { AnimationState s; if(!states.TryGetValue(name,out s)) states[name]=s=new AnimationState(); return s; }
		}

		public bool Play (string name) { playing=name; played.Add(name); return true; }
		public AnimationState PlayQueued (string name) { Play(name); return this[name]; }
		public void Stop () { playing=null; }
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public float pitch=1;
		public readonly List<AudioClip> played=new List<AudioClip>();
		public void PlayOneShot (AudioClip clip) { played.Add(clip); }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 centerOfMass;
		public float drag;
		public bool isKinematic;
	}

	public class Collider : Component
	{
		public bool enabled=true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size=new Vector3(1,1,1);
	}

	public struct WheelHit
	{
		public float sidewaysSlip;
	}

	public class WheelCollider : Collider
	{
		public float rpm, motorTorque, steerAngle;
		public Vector3 center;
		public float radius=0.5f;
		public float suspensionDistance=0.1f;
		/// <summary>Set by the host: ground contact and the sideways slip that GetGroundHit reports.</summary>
		public bool isGrounded=true;
		public float sidewaysSlip;

		public bool GetGroundHit (out WheelHit hit)
		{
			hit=new WheelHit { sidewaysSlip=sidewaysSlip };
			return isGrounded;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>The only thing a ray can hit is the flat ground at y = 0.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo=new RaycastHit();
			var d=direction.normalized;
			if(origin.y<0 || d.y>=0 || origin.y/-d.y>distance) return false;
			hitInfo.point=origin+d*(origin.y/-d.y);
			return true;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats=new Dictionary<string, float>();
		public Color color;
		public void SetFloat (string name, float value) { floats[name]=value; }
		public float GetFloat (string name) { float v; floats.TryGetValue(name,out v); return v; }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public bool HitTest (Vector2 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class GUIText : Behaviour
	{
		public string text="";
	}

	public class Camera : Behaviour
	{
		/// <summary>The enabled camera on the first active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get { return World.objects.Where(o => o.activeInHierarchy && o.tag=="MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
		}
	}
}
