using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cells of a skill's shape as drawn in a skill box or on a card. The first image is the cell
/// the skill is aimed at; expanding skills draw the other cells with a second texture.
/// </summary>
public class SkillGroup : MonoBehaviour
{
    [SerializeField]
    private List<RawImage> images = new List<RawImage>();

    private List<RawImage> Images()
    {
        if (images.Count == 0)
        {
            images.AddRange(GetComponentsInChildren<RawImage>(true));
        }
        return images;
    }

    public void SetImage(Texture2D texture)
    {
        foreach (RawImage image in Images())
        {
            image.texture = texture;
        }
    }

    public void SetImage(Texture2D centerTexture, Texture2D otherTexture)
    {
        var all = Images();
        for (int i = 0; i < all.Count; i++)
        {
            all[i].texture = i == 0 ? centerTexture : otherTexture;
        }
    }

    public void SetColor(bool isBlack)
    {
        SetColor(ColorUtility.PlayerColor(isBlack));
    }

    /// <summary>
    /// Fire and Clean icons keep their own colours; Flag and Paint take the caster's colour.
    /// </summary>
    public void SetColor(bool isBlack, SkillType.Type type)
    {
        var group = SkillType.SkillGroup(type);
        if (group == SkillType.Group.Flag || group == SkillType.Group.Paint)
        {
            SetColor(isBlack);
        }
        else
        {
            SetColor(Color.white);
        }
    }

    public void SetColor(SkillType.Type type, Color color, float alpha)
    {
        color.a = alpha;
        SetColor(color);
    }

    public void SetNoColor()
    {
        SetColor(ColorUtility.GrayColor());
    }

    public void SetAlpha(float alpha)
    {
        foreach (RawImage image in Images())
        {
            Color color = image.color;
            color.a = alpha;
            image.color = color;
        }
    }

    private void SetColor(Color color)
    {
        foreach (RawImage image in Images())
        {
            image.color = color;
        }
    }
}
