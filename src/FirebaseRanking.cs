/*
 * Fetches the IDs of the 25 highest-rated users for the ranking list, best first. It queries users
 * ordered by rate, keeps the last 25 entries and passes their keys to success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using RotaryHeart;
using UnityStandardAssets.CrossPlatformInput;
using ZenneNix;

/**
 * ランキング関連
 */
public class FirebaseRanking : MonoBehaviour {

	/**
	 * ランキング表示人数
	 */
	private const int TopRankingNumber = 25;

	/**
	* ランキング表示ユーザーID群を取得
	*/
	public static void GetRankingIds(Action<List<string>> success, Action failed) {
		// This log line needs a signed-in user, since CurrentUser() is dereferenced.
		Debug.Log("Start GetRankingIds : " + FirebaseLogin.IsLogined() + 
			", id : " + FirebaseLogin.CurrentUser().UserId);
		var timeout = new AsyncTimeout(failed);
		var usersRef = FirebasePath.GetUserRef();
		// Firebase returns the query ascending by rate, so LimitToLast keeps the highest 25. For
		// example, rates 10, 50, 30 arrive as 10, 30, 50, and Reverse turns them into 50, 30, 10.
		usersRef.OrderByChild("rate").LimitToLast(TopRankingNumber).GetValueAsync().ContinueWith(task => {
			if (!timeout.TrySetCompleted())
				return;
			if (task.IsFaulted) {
				//失敗
				Debug.Log("ordder by child is fauled");
				failed();
			} else if (task.IsCompleted) {
				List<string> userIds = new List<string>();

				//取得によって得られたスナップショット
				DataSnapshot snapshot = task.Result;

				//ユーザーのIDを辞書に追加
				IEnumerator<DataSnapshot> enumerator = snapshot.Children.GetEnumerator();
				Debug.Log("ordder by child is successed : " + snapshot.ChildrenCount);
				while (enumerator.MoveNext()) {

					//配下の得られたデータのうち、キーとIDが合致するもの
					DataSnapshot child = enumerator.Current;

					//配下のキーを取得
					string key = child.Key;

					//登録結果を記録
					//完成したユーザー情報として渡す
					userIds.Add(key);
				}
				// ranking is used lower order.
				userIds.Reverse();
				success(userIds);
			} else {
				// A canceled query reaches this branch and reports failed.
				Debug.Log("ordder by child is fauled2");
				failed();
			}
		});
	}
}
