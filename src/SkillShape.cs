using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one SkillGroup template per SkillShapeType.Type and shows the shape of a skill under
/// itself (cards, shop, chests); the battle skill box takes the template and makes its own copy.
/// </summary>
public class SkillShape : MonoBehaviour
{
    [SerializeField]
    private List<SkillGroup> groups = new List<SkillGroup>();

    private SkillGroup currentGroup;

    /// <summary>
    /// A shape type without a template in the list gets a blank one (one image, its drag item off
    /// until the battle's skill box turns it on), made once and kept hidden under this object.
    /// </summary>
    public SkillGroup GetSkillGroup(SkillType.Type type)
    {
        int index = (int)SkillShapeType.GetShapeType(type);
        while (groups.Count <= index)
        {
            groups.Add(null);
        }
        if (groups[index] == null)
        {
            var template = new GameObject("SkillGroup" + (SkillShapeType.Type)index);
            template.SetActive(false);
            template.transform.SetParent(transform, false);
            template.AddComponent<UnityEngine.UI.RawImage>();
            template.AddComponent<DragAndDropItem>().enabled = false;
            groups[index] = template.AddComponent<SkillGroup>();
        }
        return groups[index];
    }

    public void SetSkillType(SkillType.Type type)
    {
        if (currentGroup != null)
        {
            DestroyImmediate(currentGroup.gameObject);
            currentGroup = null;
        }
        currentGroup = Instantiate(GetSkillGroup(type), transform);
        currentGroup.transform.localPosition = Vector3.zero;
        currentGroup.transform.localScale = SkillShapeType.ScalingSize(type) * Vector3.one;
        if (SkillShapeType.IsExpandType(type))
        {
            currentGroup.SetImage(SkillIcon.Instance().GetTexture(type, true), SkillIcon.Instance().GetTexture(type));
        }
        else
        {
            currentGroup.SetImage(SkillIcon.Instance().GetTexture(type, true));
        }
        currentGroup.SetColor(true, type);
        currentGroup.gameObject.SetActive(true);
    }

    /// <summary>
    /// A skill in the collection (not in the deck) is drawn gray.
    /// </summary>
    public void SetNoColor(SkillType.Type type)
    {
        if (currentGroup != null)
        {
            currentGroup.SetNoColor();
        }
    }

    /// <summary>
    /// The deck's skill is drawn in the player's colour.
    /// </summary>
    public void SetDeckSkill()
    {
        if (currentGroup != null)
        {
            currentGroup.SetColor(true);
        }
    }

    /// <summary>
    /// Shapes shown on cards and in the shop cannot be dragged onto the board.
    /// </summary>
    public void NoDragType()
    {
        if (currentGroup == null)
        {
            return;
        }
        var dragItem = currentGroup.GetComponent<DragAndDropItem>();
        if (dragItem)
        {
            dragItem.enabled = false;
        }
    }

    public void SetAlpha(float alpha)
    {
        if (currentGroup != null)
        {
            currentGroup.SetAlpha(alpha);
        }
    }
}
