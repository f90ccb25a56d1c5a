/*
 * Shrinks a profile image to square copies of 100, then 80, then 60 pixels. It stores the first
 * copy whose raw data is under 20000 bytes through UserInfoManager and destroys copies that are
 * too big; if none fits, nothing is stored. Only four uncompressed formats are accepted, and
 * bigImage itself is never destroyed.
 */
using UnityEngine;

public class TextureScaleAdjuster : MonoBehaviour
{
	public static void CreateAndSaveSmallProfileImage(Texture2D bigImage)
	{
		if(!IsResizable(bigImage))
		{
			Debug.Log("Non Resizable Image : " + bigImage.format);
			return;
		}
		Texture2D lowScaledTexture = CloneAndResize(bigImage,100);
		
		// For example, with one mip level RGBA32 needs 40000 bytes at 100 and 25600 at 80, so the
		// 60 copy (14400) is kept; RGB24 stops at 80 (19200).
		if(lowScaledTexture.GetRawTextureData().Length < 20000)
		{
			UserInfoManager.Instance().SetProfileImage(lowScaledTexture,false);
		}else
		{
			Destroy (lowScaledTexture);
			Texture2D mediumScaledTexture = CloneAndResize(bigImage,80);
			if(mediumScaledTexture.GetRawTextureData().Length < 20000)
			{
				UserInfoManager.Instance().SetProfileImage(mediumScaledTexture,false);
			}else
			{
				Destroy (mediumScaledTexture);
				Texture2D highScaledTexture = CloneAndResize(bigImage,60);
				if(highScaledTexture.GetRawTextureData().Length < 20000)
				{
					UserInfoManager.Instance().SetProfileImage(highScaledTexture,false);
				}else{
					Destroy (highScaledTexture);
				}
			}
		}
	}
	
	private static bool IsResizable(Texture2D texture)
	{
		TextureFormat format = texture.format;
		if(format == TextureFormat.ARGB32){return true;}
		if(format == TextureFormat.RGBA32){return true;}
		if(format == TextureFormat.Alpha8){return true;}
		if(format == TextureFormat.RGB24){return true;}
		return false;
	}
	private static Texture2D CloneAndResize(Texture2D texture,int size)
	{
		Texture2D resizedTexture = GameObject.Instantiate(texture);
		TextureScale.Bilinear(resizedTexture,size,size);
		return resizedTexture;
	}
}
