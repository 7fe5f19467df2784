/*
 * Starts an asynchronous load of scene SceneMenu.sceneName[SceneIndex] when this component starts;
 * SceneIndex must be set first.
 */
using UnityEngine;
public class Loading : MonoBehaviour 
{
	public static int SceneIndex=-1;
	
	AsyncOperation async;
        
	void Start()
	{
		Application.LoadLevelAsync (SceneMenu.sceneName[SceneIndex]);
	}

	void Update () 
	{
	}
}
