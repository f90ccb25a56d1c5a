/*
 * Moves profile pictures between the game and Firebase Storage. A player's picture is stored under
 * a path equal to the user id as JSON-serialised TextureData encoded with Encoding.Unicode, and
 * ProfileDownload reverses those steps. Numbered opponent pictures live at CPU/<id>.jpg and are
 * fetched by first asking for a download URL and then loading it with WWW in a coroutine. The
 * download callbacks receive null on failure, so callers must handle a missing texture.
 */
using Firebase.Extensions;
using Firebase.Storage;
using Newtonsoft.Json;
using System;
using System.Text;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

public class FirebaseStorageIO : MonoBehaviour {

	private static FirebaseStorageIO manager;
	private const string profilePath = "profile/";

	public static FirebaseStorageIO Instance()
	{
		if (manager == null)
		{
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<FirebaseStorageIO>();
		}
		
		return manager;
	}

	public static void ProfileUpload()
	{
		Debug.Log("Call ProfileUpload()");
		// Returns without uploading when no local picture exists or when the user is signed in
		// anonymously.
		if (!ProfileImageIO.ExistMyImage(false))
		{
			return;
		}
		Texture2D myImage = ProfileImageIO.LoadMyImage(false);
		TextureData textureData = new TextureData(myImage);
		
		Debug.Log("Call ProfileUpload2()");

		string userId = FirebaseLogin.CurrentUserId();
		if (FirebaseLogin.IsAnonymouslyUser())
        {
			return;
        }
		Debug.Log("Call ProfileUpload3() : " + userId);
		try
        {
			FirebaseStorage storage = FirebaseStorage.DefaultInstance;
			StorageReference root = storage.RootReference;
			StorageReference child = root.Child(userId);
			string jsonData = JsonConvert.SerializeObject(textureData);
			byte[] bytes = Encoding.Unicode.GetBytes(jsonData);
			Debug.Log("Call ProfileUpload3.5() : " + bytes);
			// Unlike the downloads, this uses ContinueWith rather than ContinueWithOnMainThread,
			// and its continuation only logs.
			child.PutBytesAsync(bytes).ContinueWith((Task<StorageMetadata> task) => {
				if (task.IsFaulted || task.IsCanceled) {
					Debug.Log("error : " + task.Exception);
				} else {
					Debug.Log("Call ProfileUpload4() : ");
					StorageMetadata metadata = task.Result;
					Uri downloadUrl = metadata.DownloadUrl;
					Debug.Log("Finished uploading...");
					Debug.Log("download url = " + downloadUrl);
				}
			});
		}catch(Exception)
        {
			Debug.Log("ProfileUpload Exception");
        }
	}

	public void CPUProfileDownload(int id, System.Action<Texture2D> onComplete) {

		try
        {
			FirebaseStorage storage = FirebaseStorage.DefaultInstance;
			StorageReference root = storage.RootReference;
			StorageReference child = root.Child("CPU/" + id + ".jpg");
			// The continuation runs on the main thread because StartCoroutine is a Unity call.
			child.GetDownloadUrlAsync().ContinueWithOnMainThread((Task<Uri> task) =>
			{
				if (task.IsFaulted || task.IsCanceled)
				{
					Debug.Log("CPUFileDownload error GetBytesAsync : " + task.Exception + "," + task.IsFaulted);
					onComplete(null);
				}
				else
				{
					Debug.Log("CPUFileDownload File downloaded URL : " + task.Result);
					StartCoroutine(Download(task.Result, onComplete));
				}
				return;
			});

        }
		catch (Exception)
        {
			Debug.Log("CPUFileDownload Exception");
			// Covers exceptions thrown while setting up the request; a failed or cancelled task
			// goes through the faulted branch instead.
			onComplete(null);
		}
	}

	private IEnumerator Download(Uri url, System.Action<Texture2D> onComplete)
    {
		WWW www = new WWW(url.ToString());
		// Reports an error as soon as one appears, while the download is still running or once it
		// is done.
		while (!www.isDone)
		{
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("DownloadError : " + www.error);
				onComplete(null);
				yield break;
			}
			yield return null;
		}

		// The loop stops checking once isDone is true, so an error reported at completion is
		// caught here.
		onComplete(string.IsNullOrEmpty(www.error) ? www.texture : null);
	}

	public static void ProfileDownload(string userId, System.Action<Texture2D> onComplete)
    {
		FirebaseStorage storage = FirebaseStorage.DefaultInstance;
		StorageReference root = storage.RootReference;
		StorageReference child = root.Child(userId);
		// Reads at most 1024 * 1024 bytes, and a larger stored file makes the task fail and
		// produce null. Decoding must use Encoding.Unicode to match ProfileUpload.
		child.GetBytesAsync(1024 * 1024).ContinueWithOnMainThread((Task<byte[]> task) => {
			if (task.IsFaulted || task.IsCanceled) {
				Debug.Log("error GetBytesAsync : " + task.Exception);
				onComplete(null);
			} 
			else {
				string jsonData = Encoding.Unicode.GetString(task.Result);
				Debug.Log("GetBytesAsync Finished downloading...");
				TextureData textureData =  JsonConvert.DeserializeObject<TextureData>(jsonData);
				Texture2D texture = textureData.GetTexture();
				onComplete(texture);
			}
		});
	}
}
