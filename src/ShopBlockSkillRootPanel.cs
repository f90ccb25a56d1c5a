/*
 * Plays the staggered pop-in of the first three shop slots and refreshes all slots on request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopBlockSkillRootPanel : MonoBehaviour
{
    [SerializeField] List<ShopBlockSkillPanel> shopBlockSkillPanels;

    public void BlockSkillAnimation()
    {
        StartCoroutine(BlockSkillAnimationImpl());
    }

    IEnumerator BlockSkillAnimationImpl()
    {
        // At least three panels are needed; all three are zeroed first, then they pop in 0.5, 0.7
        // and 0.9 seconds after the start, and panels past the third never animate.
        if (shopBlockSkillPanels.Count < 3 )
        {
            yield break;
        }

        for (int i = 0; i < 3; i++)
        {
            shopBlockSkillPanels[i].AnimationInit();
        }

        yield return new WaitForSeconds(0.5f);

        shopBlockSkillPanels[0].Animation();

        yield return new WaitForSeconds(0.2f);

        shopBlockSkillPanels[1].Animation();

        yield return new WaitForSeconds(0.2f);

        shopBlockSkillPanels[2].Animation();
    }

    public void UpdatePanel()
    {
        foreach (ShopBlockSkillPanel panel in shopBlockSkillPanels)
        {
            panel.UpdatePanel();
        }
    }
}
