// Engine stand-in: the math types that the scripts use, with real results. Rotations follow the
// engine's convention: Euler angles in degrees, applied z, then x, then y.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2 (float x, float y) { this.x=x; this.y=y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x=x; this.y=y; this.z=z; }
		public Vector3 (float x, float y) : this(x,y,0) {}
		public static Vector3 zero { get { return new Vector3(0,0,0); } }
		public static Vector3 up { get { return new Vector3(0,1,0); } }
		public static Vector3 forward { get { return new Vector3(0,0,1); } }
		public float magnitude { get { return (float)Math.Sqrt(x*x+y*y+z*z); } }
		public Vector3 normalized { get { var m=magnitude; return m>1e-6f?this/m:zero; } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x,-a.y,-a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x*d,a.y*d,a.z*d); }
		public static Vector3 operator * (float d, Vector3 a) { return a*d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3(a.x/d,a.y/d,a.z/d); }
		public static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3(a.y*b.z-a.z*b.y,a.z*b.x-a.x*b.z,a.x*b.y-a.y*b.x); }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { t=Mathf.Clamp01(t); return a+(b-a)*t; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x=x; this.y=y; this.z=z; this.w=w; }
		public static Quaternion identity { get { return new Quaternion(0,0,0,1); } }

		public static Quaternion Euler (float x, float y, float z)
		{
			float r=Mathf.Deg2Rad*0.5f;
			var qx=new Quaternion(Mathf.Sin(x*r),0,0,Mathf.Cos(x*r));
			var qy=new Quaternion(0,Mathf.Sin(y*r),0,Mathf.Cos(y*r));
			var qz=new Quaternion(0,0,Mathf.Sin(z*r),Mathf.Cos(z*r));
			return qy*qx*qz;
		}
		public static Quaternion Euler (Vector3 e) { return Euler(e.x,e.y,e.z); }

		public Vector3 eulerAngles
		{
			get
			{
				// The rotation matrix entries that the z, x, y order leaves readable.
				float m12=2*(y*z-w*x), m02=2*(x*z+w*y), m22=1-2*(x*x+y*y), m10=2*(x*y+w*z), m11=1-2*(x*x+z*z);
				var e=new Vector3((float)Math.Asin(Mathf.Clamp(-m12,-1,1)),Mathf.Atan2(m02,m22),Mathf.Atan2(m10,m11))*Mathf.Rad2Deg;
				return new Vector3(Mathf.Repeat(e.x,360),Mathf.Repeat(e.y,360),Mathf.Repeat(e.z,360));
			}
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion(-q.x,-q.y,-q.z,q.w); }

		/// <summary>
		/// In this stub a zero forward gives (0, 0, 0, 0.707), which is not a unit quaternion,
		/// whereas Unity returns identity.
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward)
		{
			var f=forward.normalized;
			var r=Vector3.Cross(Vector3.up,f).normalized;
			if(r.magnitude<0.5f) r=new Vector3(1,0,0);
			var u=Vector3.Cross(f,r);
			float m00=r.x, m01=u.x, m02=f.x, m10=r.y, m11=u.y, m12=f.y, m20=r.z, m21=u.z, m22=f.z;
			float t=m00+m11+m22, s;
			if(t>0){ s=Mathf.Sqrt(t+1)*2; return new Quaternion((m21-m12)/s,(m02-m20)/s,(m10-m01)/s,0.25f*s); }
			if(m00>m11 && m00>m22){ s=Mathf.Sqrt(1+m00-m11-m22)*2; return new Quaternion(0.25f*s,(m01+m10)/s,(m02+m20)/s,(m21-m12)/s); }
			if(m11>m22){ s=Mathf.Sqrt(1+m11-m00-m22)*2; return new Quaternion((m01+m10)/s,0.25f*s,(m12+m21)/s,(m02-m20)/s); }
			s=Mathf.Sqrt(1+m22-m00-m11)*2; return new Quaternion((m02+m20)/s,(m12+m21)/s,0.25f*s,(m10-m01)/s);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y, a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,
				a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w, a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u=new Vector3(q.x,q.y,q.z);
			var t=Vector3.Cross(u,v)*2;
			return v+t*q.w+Vector3.Cross(u,t);
		}
	}

	public struct Matrix4x4
	{
		Vector3 pos, scale;
		Quaternion rot;
		public static Matrix4x4 identity { get { return TRS(Vector3.zero,Quaternion.identity,new Vector3(1,1,1)); } }
		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { pos=pos, rot=q, scale=s }; }
		public Vector3 MultiplyPoint3x4 (Vector3 p) { return rot*new Vector3(p.x*scale.x,p.y*scale.y,p.z*scale.z)+pos; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x=x; this.y=y; this.width=width; this.height=height; }
		public Vector2 center { get { return new Vector2(x+width/2,y+height/2); } }
		public bool Contains (Vector2 p) { return p.x>=x && p.x<x+width && p.y>=y && p.y<y+height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r=r; this.g=g; this.b=b; this.a=a; }
		public Color (float r, float g, float b) : this(r,g,b,1) {}
		/// <summary>
		/// This stub prints plain floats, as in RGBA(1, 0, 0, 1), whereas Unity formats each value
		/// with three decimals, as in RGBA(1.000, 0.000, 0.000, 1.000).
		/// </summary>
		public override string ToString () { return "RGBA("+r+", "+g+", "+b+", "+a+")"; }
	}

	public static class Mathf
	{
		public const float Deg2Rad=(float)(Math.PI/180), Rad2Deg=(float)(180/Math.PI), PI=(float)Math.PI;
		public static float Abs (float f) { return Math.Abs(f); }
		public static float Floor (float f) { return (float)Math.Floor(f); }
		public static int FloorToInt (float f) { return (int)Math.Floor(f); }
		public static float Sqrt (float f) { return (float)Math.Sqrt(f); }
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Cos (float f) { return (float)Math.Cos(f); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2(y,x); }
		public static float Clamp (float v, float min, float max) { return v<min?min:v>max?max:v; }
		public static float Clamp01 (float v) { return Clamp(v,0,1); }
		public static float Lerp (float a, float b, float t) { return a+(b-a)*Clamp01(t); }
		/// <summary>
		/// Unlike Unity's Repeat, which clamps its result to 0..length, this stub applies no final
		/// clamp.
		/// </summary>
		public static float Repeat (float t, float length) { return t-Floor(t/length)*length; }
	}

	public static class Random
	{
		static readonly System.Random random=new System.Random();
		/// <summary>
		/// This stub never returns max, whereas Unity's float Range can return it.
		/// </summary>
		public static float Range (float min, float max) { return min+(float)random.NextDouble()*(max-min); }
	}
}
