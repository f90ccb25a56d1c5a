using UnityEngine;

/// <summary>
/// The profile images of the two sides of the coming match, kept by colour.
/// </summary>
public class BattleProfileManager : MonoBehaviour
{
    private static BattleProfileManager manager;

    private Texture2D blackImage;
    private Texture2D whiteImage;

    public static BattleProfileManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BattleProfileManager>();
        }
        return manager;
    }

    public void SetProfileImage(bool isBlack, Texture2D texture)
    {
        if (isBlack)
        {
            blackImage = texture;
        }
        else
        {
            whiteImage = texture;
        }
    }

    public Texture2D GetProfileImage(bool isBlack)
    {
        return isBlack ? blackImage : whiteImage;
    }
}
