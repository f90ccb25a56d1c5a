/*
 * Holds one friend's Firebase id, name, picture and rating; rating starts at -1 until assigned.
 */
using UnityEngine;


public class UserFriend {
	public string firebaseId = string.Empty;
	public string name = string.Empty;
	public Texture2D profile;
	public int rating = -1;

	public UserFriend(string _firebaseId) {
		firebaseId = _firebaseId;
	}
}
