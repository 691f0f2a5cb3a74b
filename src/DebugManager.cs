/*
 * Gates Unity console logging behind one static switch: each Log, LogWarning and LogError overload
 * passes its message, and context object if given, to Debug only while Enabled is true.
 */
using UnityEngine;

public class DebugManager : MonoBehaviour
{
	/// <summary>
	/// Private, and no member here changes it, so while it is false every call returns without
	/// output.
	/// </summary>
	private static bool Enabled = false;
	public static void Log( object Message )
	{
		if ( Enabled )
		{
			Debug.Log( Message );
		}
	}
	public static void Log( object Message, Object Context )
	{
		if ( Enabled )
		{
			Debug.Log( Message, Context );
		}
	}	
	public static void LogWarning( object Message )
	{
		if ( Enabled )
		{
			Debug.LogWarning( Message );
		}
	}
	public static void LogWarning( object Message, Object Context )
	{
		if ( Enabled )
		{
			Debug.LogWarning( Message, Context );
		}
	}	
	public static void LogError( object Message )
	{
		if ( Enabled )
		{
			Debug.LogError( Message );
		}
	}
	public static void LogError( object Message, Object Context )
	{
		if ( Enabled )
		{
			Debug.LogError( Message, Context );
		}
	}
}
