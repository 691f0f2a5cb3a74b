/*
 * Static wrapper over Unity's SceneManager that logs and starts asynchronous scene loads by build
 * index or name, and reports the active scene's name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProjectSceneManager
{
	public static string loadedLevelName
	{
		get
		{
			return GetActiveScene();
		}
	}
	
	public static AsyncOperation LoadLevel( int scene )
	{
		Debug.Log("SceneManager: Load scene " + scene );
		// The returned AsyncOperation lets callers track load progress.
		return SceneManager.LoadSceneAsync( scene );
	}
		
	public static AsyncOperation LoadLevel( string scene )
	{
		Debug.Log("SceneManager: SceneLoad scene " + scene );
		return SceneManager.LoadSceneAsync( scene );
	}
	
	//retorna nome da cena atual
	public static string GetActiveScene()
	{
		return SceneManager.GetActiveScene().name;
	}
}
