/*
 * Loads the Game scene in the background with activation held back; loadGameScene then releases it
 * so the scene switches in.
 */
using UnityEngine;
using System.Collections;

public class LoadingSequence : MonoBehaviour
{
	private AsyncOperation async;
	
	void Start () 
	{
		StartCoroutine(loadSceneAsyns());	
	}

	public void loadGameScene()
	{
		async.allowSceneActivation = true;
	}

	IEnumerator loadSceneAsyns()
	{
		async = Application.LoadLevelAsync ("Game");
		async.allowSceneActivation = false;

		while (!async.isDone) {
			float loadProgress = async.progress;
			if(loadProgress >= 0.9f)
			{
				break;
			}
			yield return null;
		}
		yield return async;
	}
}
