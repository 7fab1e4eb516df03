/*
 * Activates Play Games at startup and starts sign-in if the local user isn't authenticated; the
 * sign-in result is ignored.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayConection : MonoBehaviour {
	void Start () {
		PlayGamesPlatform.Activate();
		if (!PlayGamesPlatform.Instance.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.Authenticate((bool success) => {
				if (success)
				{
				}
			}, true);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
