/// <summary>
/// One of the shop's three daily offers: a block card or a skill card (isBlock), its slot index
/// and how many were bought today.
/// </summary>
public class ShopBlockSkill
{
    public bool isBlock;
    public BlockType.CardType blockType;
    public SkillType.Type skillType;
    public int purchasedNumber;
    public int index;

    /// <summary>
    /// The price by rarity (100, 300, 1000) rises by that much with each card bought today.
    /// </summary>
    public int Coin()
    {
        int rarity = isBlock ? (int)BlockType.BlockRarity(blockType) : (int)SkillType.SkillRarity(skillType);
        int price = rarity == 0 ? 100 : rarity == 1 ? 300 : 1000;
        return price * (purchasedNumber + 1);
    }
}
