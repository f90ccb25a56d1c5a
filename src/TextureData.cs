/*
 * Holds a Texture2D's size, format and raw pixel bytes as plain fields. GetTexture rebuilds a
 * texture without mipmaps and calls Apply on it.
 */
using UnityEngine;

public class TextureData {

	public int width;
	public int height;
	public TextureFormat format;
	public byte[] data;

	public TextureData(){
		
	}

	public TextureData(Texture2D texture2D){
		width = texture2D.width;
		height = texture2D.height;
		format = texture2D.format;
		data = texture2D.GetRawTextureData ();
	}

	public Texture2D GetTexture(){
		var texture2D = new Texture2D (width, height,format,false);
		texture2D.LoadRawTextureData (data);
		texture2D.Apply ();
		return texture2D;
	}
}
