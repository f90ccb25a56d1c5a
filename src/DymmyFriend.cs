/*
 * Builds an opponent profile (name, picture, rating) and hands it to a caller through the
 * GetDummyFriendInfo coroutine. SelectID picks a numbered profile whose fixed rating from
 * GetDummyRating is near the player's rating, or returns -1. A numbered profile is fetched from
 * Firebase (name and rating) and then from storage (picture). A -1 or any failure instead yields a
 * locally built profile with a generated name, the default picture and a rating near the player's.
 * The isOnAccess field is shared between the coroutine, which polls it each frame, and the
 * Firebase callbacks, which clear it to end the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DymmyFriend : MonoBehaviour {

	/// <summary>
	/// Cached instance, looked up on the first Instance() call under the object tagged Manager and
	/// reused after that.
	/// </summary>
	private static DymmyFriend manager;
	[SerializeField] private Texture2D noProfileImage;
	/// <summary>
	/// True while a Firebase lookup is in flight. Only the first callback that finds it still true
	/// records its outcome.
	/// </summary>
	private bool isOnAccess;

	public class FriendInfo
	{
		public string name;
		public Texture2D texture;
		public int rating;
	}

	public static DymmyFriend Instance()
	{
		if (manager == null)
		{
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<DymmyFriend>();
		}

		return manager;
	}

	/// <summary>
	/// Fixed rating for each profile id from 1 to 62; any other id falls through to 1000. Some
	/// ratings repeat, e.g. ids 7 and 48 both give 1531.
	/// </summary>
	private int GetDummyRating(int id)
    {
		switch (id)
		{
			case 1:
				return 1315;

			case 2:
				return 1431;

			case 3:
				return 1620;

			case 4:
				return 1950;

			case 5:
				return 1231;

			case 6:
				return 1853;

			case 7:
				return 1531;

			case 8:
				return 1741;

			case 9:
				return 1085;

			case 10:
				return 1371;

			case 11:
				return 1483;

			case 12:
				return 1043;

			case 13:
				return 1674;

			case 14:
				return 1797;

			case 15:
				return 1582;

			case 16:
				return 1903;

			case 17:
				return 1286;

			case 18:
				return 1053;

			case 19:
				return 1135;

			case 20:
				return 1182;

			case 21:
				return 1153;

			case 22:
				return 1071;

			case 23:
				return 1820;

			case 24:
				return 1735;

			case 25:
				return 1101;

			case 26:
				return 1641;

			case 27:
				return 1518;

			case 28:
				return 1440;

			case 29:
				return 1045;

			case 30:
				return 1330;

			case 31:
				return 1965;

			case 32:
				return 1171;

			case 33:
				return 1020;

			case 34:
				return 1870;

			case 35:
				return 1985;

			case 36:
				return 1491;

			case 37:
				return 1387;

			case 38:
				return 1135;

			case 39:
				return 1062;

			case 40:
				return 1691;

			case 41:
				return 1570;

			case 42:
				return 1391;

			case 43:
				return 1041;

			case 44:
				return 1805;

			case 45:
				return 1000;

			case 46:
				return 1235;

			case 47:
				return 1415;

			case 48:
				return 1531;

			case 49:
				return 1170;

			case 50:
				return 1615;

			case 51:
				return 1720;

			case 52:
				return 1811;

			case 53:
				return 1931;

			case 54:
				return 1310;

			case 55:
				return 1290;

			case 56:
				return 1715;

			case 57:
				return 980;

			case 58:
				return 1360;

			case 59:
				return 1051;

			case 60:
				return 950;

			case 61:
				return 1991;

			case 62:
				return 1720;
		}

		return 1000;
	}

	private int SelectID()
    {
		if(TutorialManager.Instance().IsTutorialFinish() == false)
        {
			// Until the tutorial is finished the opponent is always id 45, whose table rating is
			// 1000.
			return 45;
        }
		if(NoLimitTimeBattleManager.Instance().IsNoLimitTimeBattle(false) == false)
        {
			// Outside no-limit battles, half of the calls skip the table and lead to a locally
			// built profile.
			if(Random.value < 0.5f)
            {
				return -1;
            }
        }
		int maxRatingGap = 100;
		List<int> nearIds = new List<int>();
		int rating = RatingManager.Instance().GetRating();
		// The scan covers ids 1 to 62 to match the table, and the gap test is strict. With a
		// player rating of 1000, id 45 (1000) and id 60 (950) qualify, but id 25 (1101, gap 101)
		// does not.
		for (int dummyId = 1; dummyId < 63; dummyId++)
		{
			int dummyRating = GetDummyRating(dummyId);
			if (Mathf.Abs(dummyRating - rating) < maxRatingGap)
			{
				nearIds.Add(dummyId);
			}
		}
		if (nearIds.Count > 0)
        {
			return nearIds[Random.Range(0, nearIds.Count)];
		}

		// When no id is within range, the caller also falls back to a local profile.
		return -1;
    }

	private FriendInfo GetDummyFriendInfoNonImage()
    {
		int rating = RatingManager.Instance().GetRating();
		FriendInfo info = new FriendInfo();
		info.texture = noProfileImage;
		info.name = DammyNameUtility.FormalDummyName();
		// Random.Range on ints excludes its upper bound, so a player rating of 1500 gives a value
		// from 1400 to 1599.
		info.rating = Random.Range(rating - 100, rating + 100);
		return info;
	}

	public IEnumerator GetDummyFriendInfo(System.Action<FriendInfo> onComplete)
	{
		FriendInfo info = new FriendInfo();
		info.texture = noProfileImage;

		int id = SelectID();
		if (id < 0)
		{
			onComplete(GetDummyFriendInfoNonImage());
			yield break;
		}

		isOnAccess = true;
		bool isAllSuccess = false;
		// The picture request starts only after the name arrives. Rating and success are recorded
		// only inside the picture callback, and the default picture is used when that callback
		// gets null.
		FirebaseFriend.GetFriendInfo("ID" + id, delegate (string name, string fbid, int rating)
		{
			info.name = name;
			Debug.Log("friend info : ID" + id + ", " + name + ", " + fbid);
			FirebaseStorageIO.Instance().CPUProfileDownload(id, delegate (Texture2D texture)
			{
				Debug.Log("success FirebaseStorageIO : ID" + id);
				if (isOnAccess)
				{
					isOnAccess = false;
					if(texture == null)
                    {
						info.texture = noProfileImage;
					}
					else
                    {
						info.texture = texture;
					}
					info.rating = rating;
					isAllSuccess = true;
				}
			});
		},
		delegate()
		{
			if (isOnAccess)
			{
				isOnAccess = false;
			}
			Debug.Log("failed GetFriendInfo : ID" + id);
		});

		// Waits one frame at a time until a callback clears the flag; isAllSuccess then tells
		// which path ended the wait.
		while (isOnAccess)
		{
			yield return null;
		}


		if (isAllSuccess)
		{
			onComplete(info);
		}
		else
		{
			onComplete(GetDummyFriendInfoNonImage());
		}
	}
}
