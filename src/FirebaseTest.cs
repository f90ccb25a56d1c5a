/*
 * Exercises the Firebase helpers once. Start signs in anonymously, and once the sign-in callback
 * sets isLogined, Update starts the Download coroutine a single time. The coroutine waits one
 * second, then chains the latest version lookup, the ranking id list and a picture download for
 * the first ranking id, logging each result.
 */
using Firebase.Storage;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirebaseTest : MonoBehaviour {

	private bool isLogined;
	private bool isDownloaded;

	// Use this for initialization
	void Start () {
		FirebaseLogin.AnonymouslyLogin(delegate (bool success) {
			Debug.Log("FirebaseLogin.AnonymouslyLogin : " + success);
			if (success) {
				isLogined = true;
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
		if(!isLogined) {
			return;
		}

		if(!isDownloaded) {
			isDownloaded = true;
			StartCoroutine(Download());
		}
	}

	private IEnumerator Download() {

		yield return new WaitForSeconds(1);

		VersionUtility.GetLatestAppVersion(delegate (Version latest) {
			Debug.Log("latestVersion : " + latest);

			FirebaseRanking.GetRankingIds(delegate (List<string> rankingIds) {
				Debug.Log("ranking count : " + rankingIds.Count);

				if (rankingIds.Count >= 1) {
					FirebaseStorageIO.ProfileDownload(rankingIds[0], delegate (Texture2D texture) {
						Debug.Log("success ProfileDownload");
					});
				}
			},
			delegate () {
				Debug.Log("GetRankingIds failed");
			});
			
		},
		delegate() {
		});
	}
}
