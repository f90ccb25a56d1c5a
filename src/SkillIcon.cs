using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill icons: one texture per skill group in the player's colour, a neutral one, and the
/// icon that flies to the board when a skill is used. Loaded once from Resources.
/// </summary>
public class SkillIcon : MonoBehaviour
{
    private static SkillIcon manager;

    private const string IconPath = "SkillIcon/";

    private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

    public static SkillIcon Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<SkillIcon>();
        }
        return manager;
    }

    public Texture2D GetTexture(SkillType.Type type)
    {
        return Load(SkillType.SkillGroup(type).ToString());
    }

    public Texture2D GetTexture(SkillType.Type type, bool isBlack)
    {
        return Load(SkillType.SkillGroup(type) + (isBlack ? "_Black" : "_White"));
    }

    public Texture2D GetAnimationTexture(SkillType.Type type)
    {
        return Load(SkillType.SkillGroup(type) + "_Animation");
    }

    private Texture2D Load(string name)
    {
        Texture2D texture;
        if (!textures.TryGetValue(name, out texture))
        {
            texture = Resources.Load<Texture2D>(IconPath + name);
            textures[name] = texture;
        }
        return texture;
    }
}
