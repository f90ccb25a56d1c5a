/*
 * Fixed colour values for the two players, empty cells, grey shades and cell overlays, returned as
 * new Color structs on each call.
 */
using UnityEngine;

public class ColorUtility
{
	/// <summary>
	/// Black maps to GreenColor and white to PinkColor.
	/// </summary>
	public static Color PlayerColor(bool isBlack)
	{
		if (isBlack)
		{
			return GreenColor();
		}
		return PinkColor();
	}

	public static Color GreenColor()
	{
		return new Color(0f, 0.749019623f, 0.6470588f);
	}

	public static Color PinkColor()
	{
		return new Color(1f, 0.5019608f, 0.6705883f);
	}

	public static Color EmptyCellColor()
	{
		return new Color(0.9254902f, 0.9254902f, 0.9215686f);
	}

	public static Color GrayColor()
	{
		return new Color(0.4901961f, 0.494117647f, 0.482352942f);
	}

	/// <summary>
	/// GrayColor2 and GrayColor6 return the same components.
	/// </summary>
	public static Color GrayColor2()
	{
		return new Color(0.572549045f, 0.5764706f, 0.5686275f);
	}

	public static Color GrayColor3()
	{
		return new Color(0.678431392f, 0.682352960f, 0.6745098f);
	}

	public static Color GrayColor4()
	{
		return new Color(0.46666667f, 0.47058824f, 0.45882353f);
	}

	public static Color GrayColor5()
	{
		return new Color(0.8941176f, 0.8941176f, 0.8901961f);
	}

	public static Color GrayColor6()
	{
		return new Color(0.572549045f, 0.5764706f, 0.5686275f);
	}

	public static Color YellowColor()
	{
		return new Color(0.9803922f, 0.8862745f, 0f);
	}

	public static Color OrangeColor()
	{
		return new Color(0.92156863f, 0.4509804f, 0.15686275f);
	}

	/// <summary>
	/// The three cell overlay colours share alpha 0.5882353, while the three-argument constructors
	/// above give alpha 1.
	/// </summary>
	public static Color CellHighlightColor()
	{
		return new Color(0.5019608f, 0.8745098f, 0.8235294f, 0.5882353f);
	}

	public static Color CellPlacableColor()
	{
		return new Color(0.47843137f, 0.5058824f, 1f, 0.5882353f);
	}

	public static Color CellForbiddenColor()
	{
		return new Color(0.99215686f, 0.5176471f, 0.5176471f, 0.5882353f);
	}
}
