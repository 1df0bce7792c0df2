// Stand-in for the Unity engine: a plain replacement holding only the members the menu code calls,
// so that it can run in a console host. It renders nothing; objects, transforms and coroutines are
// kept in memory, and time passes only when the host calls Time.Advance.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Unity's operator also gives false for a destroyed object; this stub only tests for null.
		/// </summary>
		public static implicit operator bool( Object o )
		{
			return (object)o != null;
		}

		// Copies the object with all its components, as instantiating a prefab does.
		public static T Instantiate<T>( T original ) where T : Object
		{
			GameObject source = original as GameObject ?? ( (Component)(Object)original ).gameObject;
			// Unlike Unity, child objects are not copied and the name gets no clone suffix. Each
			// component is also copied field by field, so lists and other reference fields stay
			// shared with the original, where Unity copies serialized data.
			GameObject copy = (GameObject)source.MemberwiseClone();
			copy.m_Components = source.m_Components.Select( c => (Component)c.MemberwiseClone() ).ToList();
			copy.m_Components.ForEach( c => c.m_GameObject = copy );
			return (T)(Object)( original is GameObject ? copy : copy.m_Components[source.m_Components.IndexOf( (Component)(Object)original )] );
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();

		public GameObject( string name )
		{
			this.name = name;
			AddComponent( typeof( Transform ) );
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public bool activeSelf { get; private set; } = true;
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>
		/// This stub only sets the flag. Unity would also call OnEnable or OnDisable on the
		/// object's components.
		/// </summary>
		public void SetActive( bool value )
		{
			activeSelf = value;
		}

		public Component AddComponent( Type type )
		{
			Component component = (Component)Activator.CreateInstance( type );
			component.name = name;
			component.m_GameObject = this;
			m_Components.Add( component );
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent( typeof( T ) );
		}

		public T GetComponent<T>() where T : class
		{
			return m_Components.OfType<T>().FirstOrDefault();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }

		public T GetComponent<T>() where T : class
		{
			return m_GameObject.GetComponent<T>();
		}

		// Calls the method on every MonoBehaviour of the object, public or not; a method that
		// returns IEnumerator is started as a coroutine.
		public void SendMessage( string methodName, object value = null )
		{
			foreach( MonoBehaviour behaviour in m_GameObject.m_Components.OfType<MonoBehaviour>().ToList() )
			{
				IEnumerator routine = behaviour.Call( methodName, value ) as IEnumerator;
				if( routine != null )
					behaviour.StartCoroutine( routine );
			}
		}

		internal object Call( string methodName, object value )
		{
			object[] args = value == null ? new object[0] : new[] { value };
			MethodInfo method = GetType().GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic )
				.FirstOrDefault( m => m.Name == methodName && m.GetParameters().Length == args.Length );
			return method == null ? null : method.Invoke( this, args );
		}
	}

	public class Transform : Component
	{
		// No parents here, so the local and the world position are one value.
		public Vector3 position;
		public Vector3 localScale = new Vector3( 1, 1, 1 );

		public Vector3 localPosition
		{
			get { return position; }
			set { position = value; }
		}
	}

	public class Behaviour : Component
	{
		bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if( value == m_bEnabled )
					return;
				m_bEnabled = value;
				Call( value ? "OnEnable" : "OnDisable", null );
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine( IEnumerator routine )
		{
			// This stub returns no Coroutine, unlike Unity. A yield of anything but WaitForSeconds
			// is queued at the current time, so it resumes within the next or the running
			// Time.Advance. In Unity it would resume a frame later.
			Time.Run( routine );
		}

		public void StartCoroutine_Auto( IEnumerator routine )
		{
			Time.Run( routine );
		}

		public static void print( object message )
		{
			Console.WriteLine( message );
		}
	}

	public static class Time
	{
		public static float time;
		static readonly List<KeyValuePair<float, IEnumerator>> s_Waiting = new List<KeyValuePair<float, IEnumerator>>();

		// Runs the routine up to its next yield and queues it to resume after what it waits for.
		internal static void Run( IEnumerator routine )
		{
			if( !routine.MoveNext() )
				return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			s_Waiting.Add( new KeyValuePair<float, IEnumerator>( time + ( wait == null ? 0 : wait.m_fSeconds ), routine ) );
		}

		public static void Advance( float seconds )
		{
			float end = time + seconds;
			while( s_Waiting.Count > 0 )
			{
				KeyValuePair<float, IEnumerator> next = s_Waiting.OrderBy( w => w.Key ).First();
				if( next.Key > end )
					break;
				s_Waiting.Remove( next );
				time = next.Key;
				Run( next.Value );
			}
			time = end;
		}
	}

	public class WaitForSeconds
	{
		internal float m_fSeconds;

		public WaitForSeconds( float seconds )
		{
			m_fSeconds = seconds;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect = 1.5f;

		public Vector3 WorldToScreenPoint( Vector3 position )
		{
			// This stub returns the point unchanged, where Unity projects it through the camera.
			return position;
		}

		public Vector3 ScreenToWorldPoint( Vector3 position )
		{
			return position;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public readonly List<AudioClip> Played = new List<AudioClip>();
		public float LastVolume;

		public void Play()
		{
			Played.Add( clip );
			LastVolume = volume;
		}

		public void PlayOneShot( AudioClip shot, float volumeScale )
		{
			Played.Add( shot );
			LastVolume = volume * volumeScale;
		}
	}

	public class Renderer : Component
	{
		public Bounds bounds;
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2( float x, float y )
		{
			this.x = x;
			this.y = y;
		}

		public float magnitude { get { return (float)Math.Sqrt( x * x + y * y ); } }

		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 operator *( Vector2 a, float d ) { return new Vector2( a.x * d, a.y * d ); }
		public static explicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3( float x, float y, float z )
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
	}

	public struct Color
	{
		public float r, g, b, a;
	}

	public static class Mathf
	{
		public static int FloorToInt( float f )
		{
			return (int)Math.Floor( f );
		}
	}

	public static class Application
	{
		// The last address asked for; nothing is opened.
		public static string OpenedURL;

		public static void OpenURL( string url )
		{
			OpenedURL = url;
		}
	}
}
