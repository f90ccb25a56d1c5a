/*
 * Shows one shop slot, chosen by index, as either a block or a skill, with its coin price and
 * index + 1 stars. The slot redraws itself from ShopSkillBlockManager at Start, on every coin
 * change, and whenever UpdatePanel is called. AnimationInit hides the shape, and Animation pops it
 * in with two chained scale tweens and a sound at each end. A tap hands the slot's index and game
 * object to the matching purchase panel, which animates out from this slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopBlockSkillPanel : MonoBehaviour
{
    [SerializeField] Block block;
    [SerializeField] SkillShape skill;
    [SerializeField] Text coinText;
    [SerializeField] StarPanel starPanel;

    [SerializeField] Button button;

    [SerializeField] BlockPurchasePanel blockPurchasePanel;
    [SerializeField] SkillPurchasePanel skillPurchasePanel;

    /// <summary>
    /// Position of this slot in ShopSkillBlockManager's item list; it also sets the star count, so
    /// slot 0 shows one star and slot 2 shows three.
    /// </summary>
    public int index = 0;

    private void Awake()
    {
        // The callback rereads the item by index rather than keeping one, so a slot whose offer
        // has changed shows the new item and price.
        CoinManager.Instance().AddChangeCoinActions(() =>
        {
            Debug.Log("Notify shopBlockSkillPanel;");
            // 텍스트 업데이트.
            ShopBlockSkill item = ShopSkillBlockManager.Instance().GetItem(index);
            Show(item);
        });
    }

    private void Start()
    {
        starPanel.ShowStar(index + 1);

        ShopBlockSkill item = ShopSkillBlockManager.Instance().GetItem(index);
        Show(item);
    }

    private void BlockAnimation()
    {
        ZenneNixSoundManager.Instance().PlayID28_ShopBlockSkill1();
        block.transform.localScale = Vector3.zero;
        block.transform.localRotation = Quaternion.identity;
        // Overshoots to 1.8 in 0.38 seconds, then CompleteBlockAnimation settles it to 1 in 0.19
        // seconds, about 0.57 seconds in all; the callbacks are found by name on this object.
        iTween.ScaleTo(block.gameObject, iTween.Hash("x", 1.8f, "y", 1.8f, "time", 0.38f, "oncomplete", "CompleteBlockAnimation", "easeType", "easeOutQuad", "oncompletetarget", gameObject));
    }

    private void CompleteBlockAnimation()
    {
        iTween.ScaleTo(block.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.19f, "easeType", "easeInQuad", "oncomplete", "CompleteBlockAnimation2", "oncompletetarget", gameObject));
    }

    private void CompleteBlockAnimation2()
    {
        ZenneNixSoundManager.Instance().PlayID29_ShopBlockSkill2();
    }

    private void SkillAnimation()
    {
        ZenneNixSoundManager.Instance().PlayID28_ShopBlockSkill1();
        skill.transform.localScale = Vector3.zero;
        skill.transform.localRotation = Quaternion.identity;
        iTween.ScaleTo(skill.gameObject, iTween.Hash("x", 1.8f, "y", 1.8f, "time", 0.38f, "oncomplete", "CompleteSkillAnimation", "easeType", "easeOutQuad", "oncompletetarget", gameObject));
    }

    private void CompleteSkillAnimation()
    {
        iTween.ScaleTo(skill.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.19f, "easeType", "easeInQuad", "oncomplete", "CompleteSkillAnimation2", "oncompletetarget", gameObject));
    }

    private void CompleteSkillAnimation2()
    {
        ZenneNixSoundManager.Instance().PlayID29_ShopBlockSkill2();
    }

    public void AnimationInit()
    {
        block.transform.localScale = Vector3.zero;
        // Both shapes are zeroed because either one may be the shape Animation later scales in.
        skill.transform.localScale = Vector3.zero;
    }

    public void Animation()
    {
        ShopBlockSkill item = ShopSkillBlockManager.Instance().GetItem(index);
        if (item.isBlock)
        {
            BlockAnimation();
        }
        else
        {
            SkillAnimation();
        }
    }

    public void UpdatePanel()
    {
        // Restores full scale in case AnimationInit left a shape at zero with no Animation after
        // it.
        block.transform.localScale = Vector3.one;
        skill.transform.localScale = Vector3.one;
        starPanel.ShowStar(index + 1);

        ShopBlockSkill item = ShopSkillBlockManager.Instance().GetItem(index);
        Show(item);
    }

    private void Show(ShopBlockSkill item)
    {
        coinText.text = item.Coin().ToString("N0");
        // Only one of the two shapes is active at a time; colour and drag setup applies just to
        // the active one.
        if (item.isBlock == false)
        {
            skill.gameObject.SetActive(true);
            block.gameObject.SetActive(false);

            skill.SetSkillType(item.skillType);
            skill.SetNoColor(item.skillType);
            skill.NoDragType();
        }
        else
        {
            skill.gameObject.SetActive(false);
            block.gameObject.SetActive(true);

            BlockCardTypeInfo info = BlockCollectionManager.Instance().GetBlock(item.blockType);
            block.SetType(info, true);
            block.NoDragType();
            block.SetNoColor();
        }
    }

    public void ButtonClicked()
    {
        // While time cheating is detected, the tap is ignored without even a click sound.
        if (CheatingManager.Instance().IsTimeCheating())
        {
            return;
        }
        ZenneNixSoundManager.Instance().PlaySoundClick();

        ShopBlockSkill item = ShopSkillBlockManager.Instance().GetItem(index);
        if (item.isBlock)
        {
            // Activation, origin and index come before Show, since SkillPurchasePanel.Show reads
            // the origin position and prices the item at that index.
            blockPurchasePanel.gameObject.SetActive(true);
            blockPurchasePanel.SetOrigin(gameObject);
            blockPurchasePanel.SetIndex(index);
            blockPurchasePanel.Show(item.blockType);
        }
        else
        {
            skillPurchasePanel.gameObject.SetActive(true);
            skillPurchasePanel.SetOrigin(gameObject);
            skillPurchasePanel.SetIndex(index);
            skillPurchasePanel.Show(item.skillType);
        }
    }
}
