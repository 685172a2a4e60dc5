/*
 * Loading screen: fills GameStatic.MenuLocalization once from the current language's menu text
 * asset, applies it to every UILabel whose object name is a key, then starts loading
 * GameStatic.LevelToLoad asynchronously.
 */
using System.Collections;

using UnityEngine;

public class LoadingController : MonoBehaviour
{


    public GameObject logo;
	// Use this for initialization
	void Start ()
	{

        if(GameStatic.MenuLocalization.Count == 0)
        {
            TextAsset menuAsset = (TextAsset)Resources.Load("Localization/"+GameStatic.language+"/menu");
            var componenets = menuAsset.text.Split(";"[0]);

            foreach (var component in componenets) 
            {
                var temp = component.Split("~"[0]);

                // Entries split on ; and fields on ~; only entries with exactly three fields
                // count, keyed by the first and valued by the second, both trimmed.
                if (temp.Length == 3)
                {
                    GameStatic.MenuLocalization.Add(temp[0].Trim(), temp[1].Trim());
                }

            }
        }

		UILabel[] labels = (UILabel[])FindObjectsOfType (typeof(UILabel));
		foreach (UILabel label in labels) 
		{
			if (GameStatic.MenuLocalization.ContainsKey (label.name)) 
			{
				label.text = GameStatic.MenuLocalization [label.name];		
			}
		}
        StartCoroutine(Load());
	}

	IEnumerator Load ()
	{
		yield return null;
        // Restores normal time scale before the next level starts loading.
        Time.timeScale = 1;
        AsyncOperation ao = Application.LoadLevelAsync(GameStatic.LevelToLoad);
	}
}
