using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;
using RotaryHeart;
using Firebase;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Analytics;
using Facebook.Unity;
using UnityEngine.SceneManagement;
using ZenneNix;

/**
 * フレンド対戦の予約データ部屋関連
 */
public class FirebaseFriendReservation : MonoBehaviour {
	/**
	 * 予約ID
	 */
    public static string reservationId = string.Empty;
}
