// Stand-in for the anti-cheat plug-in's saved preferences: values are kept in memory, read from a
// plain text file (key=value lines) on first use and written back on Save(). Nothing is obscured.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat
{
	public static class PlayerPrefsObscured
	{
		static string s_FilePath = "prefs.txt";
		static Dictionary<string, string> s_Values;

		// Setting another file drops what was read, so the next use reads that file.
		public static string FilePath
		{
			get { return s_FilePath; }
			set { s_FilePath = value; s_Values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if( s_Values == null )
					s_Values = File.Exists( s_FilePath ) ? File.ReadAllLines( s_FilePath ).Select( line => line.Split( '=', 2 ) ).ToDictionary( pair => pair[0], pair => pair[1] ) : new Dictionary<string, string>();
				return s_Values;
			}
		}

		public static bool HasKey( string key )
		{
			return Values.ContainsKey( key );
		}

		public static int GetInt( string key, int defaultValue = 0 )
		{
			return HasKey( key ) ? int.Parse( Values[key], CultureInfo.InvariantCulture ) : defaultValue;
		}

		public static float GetFloat( string key, float defaultValue = 0 )
		{
			return HasKey( key ) ? float.Parse( Values[key], CultureInfo.InvariantCulture ) : defaultValue;
		}

		public static void SetInt( string key, int value )
		{
			Values[key] = value.ToString( CultureInfo.InvariantCulture );
		}

		public static void SetFloat( string key, float value )
		{
			Values[key] = value.ToString( CultureInfo.InvariantCulture );
		}

		public static void Save()
		{
			File.WriteAllLines( s_FilePath, Values.Select( pair => pair.Key + "=" + pair.Value ) );
		}
	}
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
}

namespace CodeStage.AntiCheat.Storage
{
}

namespace CodeStage.AntiCheat.Examples
{
}
