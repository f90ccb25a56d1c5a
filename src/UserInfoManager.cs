/*
 * Holds the player's id, name, friend id and two profile textures, loading them in Awake and
 * writing each id or name to ObscuredPrefs as soon as it is set. A friend id is created once, on
 * the first load with no saved value, and is reused afterwards. When a Firebase login exists,
 * every Load sends that friend id to FirebaseIO with empty callbacks. The big and small profile
 * images are read from disk and written back through ProfileImageIO.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserInfoManager : MonoBehaviour
{
    private static UserInfoManager manager;

    private string userId = string.Empty;

	private string userName = string.Empty;

	public Texture2D profileBigImageTexture;

	public Texture2D profileSmallImageTexture;

    private string friendUserId = string.Empty;

    private const string userIdKey = "CurrentUserIdKey";

    private const string userNameKey = "CurrentUserNameKey";

    private const string friendUserIdKey = "CurrentFriendUserIdKey";

    private List<string> nicknameList = new List<string>() {"Dr.K", "DDJob", "John", "Michel",
                "Bob", "Fox", "Karin", "Sakura", "Mex", "Kaji"};

    public static UserInfoManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<UserInfoManager>();
        }
        return manager;
    }

    private void Awake()
	{
		Load();
	}

    public void SetProfileImage(Texture2D texture,bool isBig)
	{
		Debug.Log("SetProfileImage : " + isBig + ", " + texture.width + ", " + texture.height);
		if (isBig)
		{
			profileBigImageTexture = texture;
		} else
		{
			profileSmallImageTexture = texture;
		}
		ProfileImageIO.SaveMyImage (texture, isBig);
	}

    public bool HasUserId()
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(userIdKey);
    }

    public bool HasFriendUserId()
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(friendUserIdKey);
    }

    public bool HasUserName()
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(userNameKey);
    }

    public string GetUserId()
	{
        // The cached field wins; while it is empty the value is read from prefs, which is how Load
        // fills the field on start-up.
        if (this.userId == string.Empty)
        {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(userIdKey);
        }
        else
        {
            return this.userId;
        }
    }

    public string GetFriendUserId()
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(friendUserIdKey);
    }

    private string CreateFriendUserId()
    {
        string id = string.Empty;
        // 32 characters, with I, O, 0 and 1 left out. Random.Range with int bounds excludes the
        // upper bound, so indices run 0 to 31, and 8 picks give 32^8 (about 1.1 trillion) possible
        // ids.
        string alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        for (int i = 0; i < 8; i++)
        {
            id += alphabet[UnityEngine.Random.Range(0, alphabet.Length)];
        }
        return id;
    }

    public string GetUserName()
    {
        // Reads prefs on every call rather than the cached userName field.
        if (this.HasUserName())
        {
            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(userNameKey);
        }
        else
        {
            return string.Empty;
        }
    }

    public void SetUserId(string id)
    {
        this.userId = id;
        this.SaveId();
    }

    public void SetUserName(string name)
    {
        this.userName = name;
        this.SaveName();
    }

    private void SaveId()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(userIdKey, userId);
    }

    private void SaveFriendUserId()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(friendUserIdKey, friendUserId);
    }

    private void SaveName()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(userNameKey, userName);
    }

    private void Load()
    {
		if (this.HasUserId()) {
			this.userId = this.GetUserId ();
		} else {
			this.userId = string.Empty;
		}

		if (this.HasUserName()) {
			this.userName = this.GetUserName ();
		} else {
			this.userName = string.Empty;
        }

		if (this.HasFriendUserId()) {
			this.friendUserId = this.GetFriendUserId();
		} else
		{
            // The new id is saved straight away, so later launches load it instead of creating
            // another.
            this.friendUserId = this.CreateFriendUserId();
            this.SaveFriendUserId();
		}

        if (FirebaseLogin.IsLogined())
        {
            FirebaseIO.SetFriendUserId(FirebaseLogin.CurrentUserId(), this.friendUserId, () => { }, () => { });
        }

        // Each image is loaded only if its file exists; otherwise the inspector-assigned texture,
        // if any, is kept.
        if (ProfileImageIO.ExistMyImage(true))
		{
			Debug.Log("ExistMyImage");
			profileBigImageTexture = ProfileImageIO.LoadMyImage(true);
		} else
		{
			Debug.Log("non ExistMyImage");
		}
		if (ProfileImageIO.ExistMyImage(false))
		{
			Debug.Log("ExistMySmallImage");
			profileSmallImageTexture = ProfileImageIO.LoadMyImage(false);
		} else
		{
			Debug.Log("non ExistMySmallImage");
		}
	}
}
