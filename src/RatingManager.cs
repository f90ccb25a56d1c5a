/*
 * Keeps the player's rating in an ObscuredInt and loads it from ObscuredPrefs in Awake. On every
 * change it sends the new value to FirebaseIO.ChangeRating, then saves it.
 */
using UnityEngine;
public class RatingManager : MonoBehaviour {
	private static RatingManager manager;

	// レーティング数
	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt currentRatingNumber = 0;
	/// <summary>
	/// Starting rating that Load uses when no saved value exists.
	/// </summary>
	CodeStage.AntiCheat.ObscuredTypes.ObscuredInt InitRatingNumber = 1000;

	private const string key = "CurrentRatingNumberKey";

	public static RatingManager Instance () {
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<RatingManager> ();
		}
		return manager;
	}
	void Awake() {
		this.Load ();
	}
	public int GetRating() {
		return currentRatingNumber;
	}
	public void SetRating(int rating) {
		currentRatingNumber = rating;
		FirebaseIO.ChangeRating (currentRatingNumber);
		Save ();
	}
	/// <summary>
	/// For example, UpRating(15) from the starting 1000 sets 1015, reports it and saves it;
	/// DownRating subtracts the same way.
	/// </summary>
	public void UpRating(int number) {
		currentRatingNumber += number;
		FirebaseIO.ChangeRating (currentRatingNumber);
		Save ();
	}
	public void DownRating(int number) {
		currentRatingNumber -= number;
		FirebaseIO.ChangeRating (currentRatingNumber);
		Save ();
	}
	private void Save() {
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt (key, currentRatingNumber);
	}
	private void Load() {
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey (key)) {
			currentRatingNumber = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt (key);
		} else {
			currentRatingNumber = InitRatingNumber;
		}
	}
}
