/*
 * Stores each picture as JSON of TextureData in Application.persistentDataPath, one file per size.
 * Saving creates the folder if needed and overwrites the file. Loading reads the file without
 * checking for it, and File.ReadAllText throws when it is absent, so ExistMyImage is checked
 * first.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's own profile picture, big and small, kept as files on the device.
/// </summary>
public static class ProfileImageIO
{
    private const string BigImageFileName = "profile_image_big.json";

    private const string SmallImageFileName = "profile_image_small.json";

    private static string ImagePath(bool isBig)
    {
        return Path.Combine(Application.persistentDataPath, isBig ? BigImageFileName : SmallImageFileName);
    }

    public static bool ExistMyImage(bool isBig)
    {
        return File.Exists(ImagePath(isBig));
    }

    public static void SaveMyImage(Texture2D texture, bool isBig)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(ImagePath(isBig), JsonConvert.SerializeObject(new TextureData(texture)));
    }

    public static Texture2D LoadMyImage(bool isBig)
    {
        TextureData data = JsonConvert.DeserializeObject<TextureData>(File.ReadAllText(ImagePath(isBig)));
        return data.GetTexture();
    }
}
