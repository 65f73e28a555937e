// A plain stand-in for the Unity engine's math types: only what src/ calls, no rendering or physics.
using System;

namespace UnityEngine {
	
	public struct Vector3 {
		
		public float x;
		public float y;
		public float z;
		/// <summary>
		/// Unity's zero, up and forward are read-only properties; these stub fields can be
		/// assigned.
		/// </summary>
		public static Vector3 zero=new Vector3(0,0,0);
		public static Vector3 up=new Vector3(0,1,0);
		public static Vector3 forward=new Vector3(0,0,1);
		
		public Vector3 (float x, float y, float z) {
			this.x=x;
			this.y=y;
			this.z=z;
		}
		
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x,-a.y,-a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x*d,a.y*d,a.z*d); }
		
		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d=a-b;
			return (float)Math.Sqrt(d.x*d.x+d.y*d.y+d.z*d.z);
		}
		
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a+(b-a)*Mathf.Clamp01(t);
		}
	}
	
	public struct Vector4 {
		
		public float x;
		public float y;
		public float z;
		public float w;
		
		public Vector4 (float x, float y, float z, float w) {
			this.x=x;
			this.y=y;
			this.z=z;
			this.w=w;
		}
	}
	
	public struct Quaternion {
		
		public float x;
		public float y;
		public float z;
		public float w;
		public static Quaternion identity=new Quaternion(0,0,0,1);
		
		public Quaternion (float x, float y, float z, float w) {
			this.x=x;
			this.y=y;
			this.z=z;
			this.w=w;
		}
		
		/// <summary>
		/// Degrees, turned about z, then x, then y.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z) {
			float h=Mathf.Deg2Rad/2;
			return new Quaternion(0,Mathf.Sin(y*h),0,Mathf.Cos(y*h))*new Quaternion(Mathf.Sin(x*h),0,0,Mathf.Cos(x*h))*new Quaternion(0,0,Mathf.Sin(z*h),Mathf.Cos(z*h));
		}
		
		public Vector3 eulerAngles {
			get {
				float sinX=Mathf.Clamp(2*(w*x-y*z),-1,1);
				float pitch=(float)Math.Asin(sinX);
				float yaw;
				float roll=0;
				if(Math.Abs(sinX)>0.99999f){
					yaw=(float)Math.Atan2(-2*(x*z-w*y),1-2*(y*y+z*z));
				}
				else{
					yaw=(float)Math.Atan2(2*(x*z+w*y),1-2*(x*x+y*y));
					roll=(float)Math.Atan2(2*(x*y+w*z),1-2*(x*x+z*z));
				}
				return new Vector3(Degrees(pitch),Degrees(yaw),Degrees(roll));
			}
		}
		
		static float Degrees (float radians) {
			float degrees=radians/Mathf.Deg2Rad%360;
			return degrees<0 ? degrees+360 : degrees;
		}
		
		internal static Quaternion Inverse (Quaternion q) {
			return new Quaternion(-q.x,-q.y,-q.z,q.w);
		}
		
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) {
			t=Mathf.Clamp01(t);
			float s=a.x*b.x+a.y*b.y+a.z*b.z+a.w*b.w<0 ? -t : t;
			Quaternion q=new Quaternion(a.x*(1-t)+b.x*s,a.y*(1-t)+b.y*s,a.z*(1-t)+b.z*s,a.w*(1-t)+b.w*s);
			float length=(float)Math.Sqrt(q.x*q.x+q.y*q.y+q.z*q.z+q.w*q.w);
			return new Quaternion(q.x/length,q.y/length,q.z/length,q.w/length);
		}
		
		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y,a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w,a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
		}
		
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Vector3 t=new Vector3(q.y*v.z-q.z*v.y,q.z*v.x-q.x*v.z,q.x*v.y-q.y*v.x)*2;
			return v+t*q.w+new Vector3(q.y*t.z-q.z*t.y,q.z*t.x-q.x*t.z,q.x*t.y-q.y*t.x);
		}
	}
	
	public static class Mathf {
		
		public const float Deg2Rad=(float)Math.PI/180;
		
		public static float Clamp (float value, float min, float max) { return Math.Max(min,Math.Min(max,value)); }
		public static float Clamp01 (float value) { return Clamp(value,0,1); }
		public static float Sin (float f) { return (float)Math.Sin(f); }
		public static float Cos (float f) { return (float)Math.Cos(f); }
	}
	
	public static class Random {
		
		static System.Random random=new System.Random();
		
		/// <summary>
		/// Both ends possible.
		/// </summary>
		public static float Range (float min, float max) { return min+(max-min)*random.Next(0x1000001)/0x1000000; }
		
		/// <summary>
		/// The top end left out.
		/// </summary>
		public static int Range (int min, int max) { return max>min ? random.Next(min,max) : min; }
	}
	
	public static class Time {
		
		/// <summary>
		/// Unity's Time.deltaTime is a read-only property; in this stub it is a field the engine's
		/// frame loop sets.
		/// </summary>
		public static float deltaTime;
	}
}
