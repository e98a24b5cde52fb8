/*
 * Hides the banner ad and loads the next build scene in the background, with the coroutine waiting
 * until loading finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {
 
	AsyncOperation async;
	
	IEnumerator Start() 
	{
        ConsoliAds.Instance.HideBanner();
        async = Application.LoadLevelAsync(Application.loadedLevel + 1);
        yield return async;
    }
}
