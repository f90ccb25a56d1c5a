/*
 * Runs a timed unlock for one treasure box at a time and hands out box and shop treasures through
 * the block and skill reward panels. The index of the unlocking box and its start time are loaded
 * from ObscuredPrefs in Awake and written back by Save whenever they change. On every frame,
 * CheckTime adds the box's total time to the start time and compares the result with the clock: it
 * either unlocks the box or passes the remaining time and coin cost to the box. Multi-card
 * treasures are shown as a chain in which each panel's close callback opens the next card. All
 * block cards come first, then skill cards. Coin prices and localized labels are picked per
 * treasure type.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreasureBoxManager : MonoBehaviour
{
	[SerializeField]
	private List<TimeTreasureBox> timeTreasureBoxes;

    [SerializeField]
    private List<Texture2D> closedTreasureTextures;

    [SerializeField]
    private List<Texture2D> openedTreasureTextures;

    [SerializeField]
    private BlockTreasurePanel blockTreasurePanel;

    [SerializeField]
    private SkillTreasurePanel skillTreasurePanel;
    
    /// <summary>
    /// -1 (NoExistUnlockingBoxIndex) means no box is unlocking; any other value indexes
    /// timeTreasureBoxes.
    /// </summary>
    private int currentUnlockingBoxIndex = -1;

    private string currentUnlockingBoxIndexKey = "currentUnlockingBoxIndexKey";

    private string unlockStartTimeKey = "unlockStartTimeKey";

	private static TreasureBoxManager manager;

    /// <summary>
    /// Stays at the default DateTime when no start time has been saved.
    /// </summary>
    private System.DateTime unlockStartTime;

    private const int NoExistUnlockingBoxIndex = -1;

	public static TreasureBoxManager Instance()
	{
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<TreasureBoxManager>();
		}
		return manager;
	}

    private void Awake()
	{
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(currentUnlockingBoxIndexKey))
		{
			currentUnlockingBoxIndex = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(currentUnlockingBoxIndexKey);
		}
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(unlockStartTimeKey))
		{
            string savedStartTime = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(unlockStartTimeKey);
            // Saved as the decimal string of DateTime.ToBinary, so FromBinary restores the same
            // instant and Kind.
            unlockStartTime = System.DateTime.FromBinary(System.Convert.ToInt64(savedStartTime));
        }
	}
	private void Update()
	{
		CheckTime();
	}
    private void Save()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(currentUnlockingBoxIndexKey, currentUnlockingBoxIndex);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(unlockStartTimeKey, unlockStartTime.ToBinary().ToString());
    }

    private void CheckTime()
	{
		// While the cheat check is still running, the countdown is neither advanced nor shown.
		if (CheatingManager.Instance().IsCheckingTimeCheating()){
			return;
		}
		
		if (currentUnlockingBoxIndex == NoExistUnlockingBoxIndex){
			return;
		}
		TimeTreasureBox box = timeTreasureBoxes[currentUnlockingBoxIndex];
        System.DateTime now = System.DateTime.Now;
        System.DateTime unlockDateTime = this.unlockStartTime + box.GetTotalTime();

        System.TimeSpan span = unlockDateTime - now;

        // The box unlocks only when the time is up and no time cheating is flagged; while cheating
        // is flagged, an expired box stays unlocking and gets a span of zero or less, with a cost
        // of 0 coins.
        if (span.TotalSeconds <= 0 && !CheatingManager.Instance().IsTimeCheating())
		{
			box.Unlock();
			currentUnlockingBoxIndex = NoExistUnlockingBoxIndex;
            Save();
        }
		else 
		{
			box.UnlockingInfo(span, UnlockCoin(currentUnlockingBoxIndex));
		}
	}

	public void Skip(int boxIndex)
	{
		TimeTreasureBox box = timeTreasureBoxes[boxIndex];
        if (currentUnlockingBoxIndex == boxIndex)
        {
            // Moving the start 30 minutes earlier cuts the remaining time by 30 minutes; if that
            // reaches zero, the next CheckTime unlocks the box. Indexes other than the unlocking
            // one are ignored.
            this.unlockStartTime = this.unlockStartTime.AddMinutes(-30);
            this.Save();
        }
    }
    /// <summary>
    /// For the unlocking box the result is the remaining time and turns negative once overdue; a
    /// Locked box reports its full total time, and any other box reports zero.
    /// </summary>
    public System.TimeSpan UnlockSpan(int boxIndex)
	{
		TimeTreasureBox box = timeTreasureBoxes[boxIndex];

		if (currentUnlockingBoxIndex == boxIndex) {

            System.DateTime now = System.DateTime.Now;
            System.DateTime unlockDateTime = this.unlockStartTime + box.GetTotalTime();

            return unlockDateTime - now;
		} else {
			if (box.currentState == TimeTreasureState.Type.Locked) {
				return box.GetTotalTime();
			} else if (box.currentState == TimeTreasureState.Type.Unlocked) {
                return new System.TimeSpan();
			}
		}
        return new System.TimeSpan();
	}

	/// <summary>
	/// Costs one coin per started ten minutes of remaining time; the -1 keeps exact multiples from
	/// rounding up.
	/// </summary>
	public int UnlockCoin(int boxIndex)
	{
		TimeTreasureBox box = timeTreasureBoxes[boxIndex];

		if (currentUnlockingBoxIndex == boxIndex) {

            System.DateTime now = System.DateTime.Now;
            System.DateTime unlockDateTime = this.unlockStartTime + box.GetTotalTime();

            System.TimeSpan span = unlockDateTime - now;

            if (span.TotalSeconds <= 0)
			{
				return 0;
			}
			// For example, 1500 s left gives (1499 / 600) = 2.49, truncated to 2, plus 1 = 3
			// coins; 600 s gives 0 + 1 = 1 coin, and 601 s gives 1 + 1 = 2 coins.
			return (int)((span.TotalSeconds - 1) / (10*60)) + 1;
		} else {
			if (box.currentState == TimeTreasureState.Type.Locked) {

				return (int)((box.GetTotalTime().TotalSeconds - 1) / (10*60)) + 1;
			} else if (box.currentState == TimeTreasureState.Type.Unlocked) {
				return 0;
			}
		}
		return 0;
	}

	/// <summary>
	/// Fills the first empty box in list order; does nothing if none is empty.
	/// </summary>
	public void AddTreasure(TreasureType.Type treasureType)
	{
		foreach (TimeTreasureBox box in timeTreasureBoxes)
		{
			if (box.currentState == TimeTreasureState.Type.NoTreasure) {
				box.AddTreasure(treasureType);
				break;
			}
		}
	}

	/// <summary>
	/// Mirrors AddTreasure: true only if some box is empty and no time cheating is flagged.
	/// </summary>
	public bool CanAddTreasure()
	{
        if (CheatingManager.Instance().IsTimeCheating())
        {
            return false;
        }

        foreach (TimeTreasureBox box in timeTreasureBoxes)
		{
			if (box.currentState == TimeTreasureState.Type.NoTreasure) {
				return true;
			}
		}
		return false;
	}

	public void StartUnlock(int boxIndex)
	{
		// While time cheating is flagged, nothing changes: no index, no start time and no box
		// state.
		if (CheatingManager.Instance().IsTimeCheating()) {
			return;
		}

		// Overwrites any previous unlocking index without touching that earlier box.
		currentUnlockingBoxIndex = boxIndex;

        unlockStartTime = System.DateTime.Now;
        Save();

        timeTreasureBoxes[boxIndex].UnlockStart();
	}

    /// <summary>
    /// A single card with no follow-up callback; IsSkillGet chooses the panel, and the treasure
    /// type is turned into that panel's rarity.
    /// </summary>
    private void GetSingleShopTreasure(TreasureType.Type treasureType)
    {
        if (!TreasureUtility.IsSkillGet())
        {
            blockTreasurePanel.gameObject.SetActive(true);
            blockTreasurePanel.OnBgNoAlpha();
            blockTreasurePanel.Show(TreasureType.GetBlockRarity(treasureType), null);
        }
        else   {
            skillTreasurePanel.gameObject.SetActive(true);
            skillTreasurePanel.OnBgNoAlpha();
            skillTreasurePanel.Show(TreasureType.GetSkillRarity(treasureType), null);
        }
    }
    
    /// <summary>
    /// Shows one card and passes a callback that calls this method again. The post-increment shows
    /// the current card while the closure keeps the advanced index. For example, 2 blocks and 1
    /// skill show blocks[0], blocks[1], skills[0], and the chain ends when both lists run out.
    /// </summary>
    private void GetMultiShopTreasureImpl(List<BlockTreasureManager.BlockLevelupSet> blocks, List<SkillTreasureManager.SkillLevelupSet> skills, int blockIndex, int skillIndex)
    {
        if (blocks.Count > blockIndex)
        {
            blockTreasurePanel.gameObject.SetActive(true);
            blockTreasurePanel.OnBgNoAlpha();
            blockTreasurePanel.Show(blocks[blockIndex++], () => {
                GetMultiShopTreasureImpl(blocks, skills, blockIndex, skillIndex);
            });
        }
        else if (skills.Count > skillIndex)
        {
            skillTreasurePanel.gameObject.SetActive(true);
            skillTreasurePanel.OnBgNoAlpha();
            skillTreasurePanel.Show(skills[skillIndex++], () => {
                GetMultiShopTreasureImpl(blocks, skills, blockIndex, skillIndex);
            });
        }
    }

    private void GetMultiShopTreasure(TreasureType.Type treasureType) {
        MultiTreasure multiTreasure = TreasureUtility.GetMultiTreasure(treasureType);
        List<BlockTreasureManager.BlockLevelupSet> blocks = new List<BlockTreasureManager.BlockLevelupSet>();
        List<SkillTreasureManager.SkillLevelupSet> skills = new List<SkillTreasureManager.SkillLevelupSet>();

        foreach (MultiTreasure.Treasure treasure in multiTreasure.treasures)
        {
            if (treasure.isBlock)
            {
                blocks.Add(BlockTreasureManager.Instance().Get(treasure.blockType, treasure.cardNumber));
            }
            else
            {
                skills.Add(SkillTreasureManager.Instance().Get(treasure.skillType, treasure.cardNumber));
            }
        }

        GetMultiShopTreasureImpl(blocks, skills, 0, 0);
    }

    public void GetShopTreasure(TreasureType.Type treasureType)
    {
        // The price from CoinForTreasure is deducted before any panel opens; types without a
        // listed price cost 0.
        CoinManager.Instance().UseCoin(CoinForTreasure(treasureType));
        if (TreasureType.IsMultiCardType(treasureType))
        {
            this.GetMultiShopTreasure(treasureType);
        }
        else
        {
            this.GetSingleShopTreasure(treasureType);
        }
    }

    /// <summary>
    /// The same chain as the shop version, but with both panels anchored to the box and no
    /// OnBgNoAlpha call. Once every card has been shown, the box is cleaned with true.
    /// </summary>
    private void GetMultiTreasureImpl(List<BlockTreasureManager.BlockLevelupSet> blocks, List<SkillTreasureManager.SkillLevelupSet> skills, int blockIndex, int skillIndex, TimeTreasureBox box)
    {
        blockTreasurePanel.SetOrigin(box.gameObject);
        skillTreasurePanel.SetOrigin(box.gameObject);
        if (blocks.Count > blockIndex)
        {
            blockTreasurePanel.gameObject.SetActive(true);
            blockTreasurePanel.Show(blocks[blockIndex++], () => {
                GetMultiTreasureImpl(blocks, skills, blockIndex, skillIndex, box);
            });
        }
        else if (skills.Count > skillIndex)
        {
            skillTreasurePanel.gameObject.SetActive(true);
            skillTreasurePanel.Show(skills[skillIndex++], () => {
                GetMultiTreasureImpl(blocks, skills, blockIndex, skillIndex, box);
            });
        }
        else {
            box.Clean(true);
        }
    }

    private void GetMultiTreasure(TreasureType.Type treasureType, TimeTreasureBox box)
    {
        MultiTreasure multiTreasure = TreasureUtility.GetMultiTreasure(treasureType);
        List<BlockTreasureManager.BlockLevelupSet> blocks = new List<BlockTreasureManager.BlockLevelupSet>();
        List<SkillTreasureManager.SkillLevelupSet> skills = new List<SkillTreasureManager.SkillLevelupSet>();

        foreach (MultiTreasure.Treasure treasure in multiTreasure.treasures)
        {
            if (treasure.isBlock)
            {
                blocks.Add(BlockTreasureManager.Instance().Get(treasure.blockType, treasure.cardNumber));
            }
            else {
                skills.Add(SkillTreasureManager.Instance().Get(treasure.skillType, treasure.cardNumber));
            }
        }

        // The unlock state is cleared and saved before the chain starts, so CheckTime stops
        // counting down for this box. Clean(false) runs here, and Clean(true) runs at the end of
        // the chain.
        if (currentUnlockingBoxIndex == box.boxIndex)
        {
            currentUnlockingBoxIndex = NoExistUnlockingBoxIndex;
            Save();
        }
        box.Clean(false);
        GetMultiTreasureImpl(blocks, skills, 0, 0, box);
    }

    private bool IsAllBlockLevel1()
    {
        // True when no Normal-rarity block is above level 1, including when the collection is
        // empty.
        List<BlockCardTypeInfo> normalBlockTypes = BlockCollectionManager.Instance().GetCollection(BlockType.RarityType.Normal);
        bool isAllLevel1 = true;
        foreach (var blockInfo in normalBlockTypes)
        {
            if (blockInfo.Level() > 1) {
                isAllLevel1 = false;
                break;
            }
        }
        Debug.Log("IsAllLevel1 : " + isAllLevel1);
        return isAllLevel1;
    }

    public void GetTreasure(int boxIndex)
	{
		TimeTreasureBox box = timeTreasureBoxes[boxIndex];

        if (TreasureType.IsMultiCardType(box.currentType))
        {
            this.GetMultiTreasure(box.currentType, box);
        }
        else
        {
            // By default a block card is shown unless IsSkillGet says otherwise. During the
            // tutorial, the two treasure states force block or skill. After the tutorial, a
            // ShortTime box forces a block while all normal blocks are still level 1.
            bool isShowBlockTreasure = !TreasureUtility.IsSkillGet();
            if (!TutorialManager.Instance().IsTutorialFinish())
            {
                if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.BlockTreasureState1)
                {
                    isShowBlockTreasure = true;
                }
                else if (TutorialManager.Instance().tutorialState == TutorialManager.TutorialState.SkillTreasureState1)
                {
                    isShowBlockTreasure = false;
                }
            }
            else {
                if (box.currentType == TreasureType.Type.ShortTime
                && IsAllBlockLevel1()){
                    isShowBlockTreasure = true;
                    Debug.Log("GetTreasure : IsAllBlockLevel1 : " + isShowBlockTreasure);
                }
            }

            if (isShowBlockTreasure)
                {
                    blockTreasurePanel.gameObject.SetActive(true);
                    blockTreasurePanel.SetOrigin(box.gameObject);
                    blockTreasurePanel.Show(TreasureType.GetBlockRarity(box.currentType), null);
                }
                else {
                    skillTreasurePanel.gameObject.SetActive(true);
                    skillTreasurePanel.SetOrigin(box.gameObject);
                    skillTreasurePanel.Show(TreasureType.GetSkillRarity(box.currentType), null);
                }

                // The unlocking index is reset only when this box was the one being timed; other
                // boxes leave the countdown running.
                if (currentUnlockingBoxIndex == boxIndex)
                {
                    currentUnlockingBoxIndex = NoExistUnlockingBoxIndex;
                    Save();
                }
                timeTreasureBoxes[boxIndex].Clean(true);
        }
    }

    public bool IsUnlocking()
	{
		return currentUnlockingBoxIndex != NoExistUnlockingBoxIndex;
	}

	public int GetUnlockingBoxIndex()
	{
		return currentUnlockingBoxIndex;
	}

	public TimeTreasureBox GetUnlockingTimeTreasureBox()
	{
		// Valid only while IsUnlocking is true; otherwise the index is -1.
		return timeTreasureBoxes[currentUnlockingBoxIndex];
    }

    public Texture2D ClosedTreasureTexture(TreasureType.Type type)
    {
        if (type == TreasureType.Type.None)
        {
            return null;
        }
        // The texture lists start at enum value 1, so value 1 maps to element 0; None returns null
        // before any indexing.
        return closedTreasureTextures[(int)type - 1];
    }

    public Texture2D OpenedTreasureTexture(TreasureType.Type type)
    {
        if (type == TreasureType.Type.None)
        {
            return null;
        }
        return openedTreasureTextures[(int)type - 1];
    }

    public string TreasureText(TreasureType.Type type)
    {
        if (type == TreasureType.Type.None) {
            return string.Empty;
        }
        if (type == TreasureType.Type.Blonze) {
            return I2.Loc.ScriptLocalization.TRANS3_BLONZE_TREASURE;
        }
        if (type == TreasureType.Type.Silver) {
            return I2.Loc.ScriptLocalization.TRANS3_SILVER_TREASURE;
        }
        if (type == TreasureType.Type.Gold) {
            return I2.Loc.ScriptLocalization.TRANS3_GOLD_TREASURE;
        }
        // Tutorial and ShortTime boxes reuse the silver or bronze labels; unlisted types get an
        // empty string.
        if (type == TreasureType.Type.Tutorial1) {
            return I2.Loc.ScriptLocalization.TRANS3_SILVER_TREASURE;
        }
        if (type == TreasureType.Type.Tutorial2) {
            return I2.Loc.ScriptLocalization.TRANS3_BLONZE_TREASURE;
        }
        if (type == TreasureType.Type.ShortTime) {
            return I2.Loc.ScriptLocalization.TRANS3_BLONZE_TREASURE;
        }   
        if (type == TreasureType.Type.Big) {
            return I2.Loc.ScriptLocalization.TRANS3_BIG_TREASURE;
        }
        if (type == TreasureType.Type.Crystal) {
            return I2.Loc.ScriptLocalization.TRANS3_CRYSTAL_TREASURE;
        }
        return string.Empty;
    }

    public bool CanGet(TreasureType.Type type)
    {
        return CoinManager.Instance().GetCoin() >= CoinForTreasure(type);
    }

    /// <summary>
    /// Only Blonze, Silver, Gold, Big and Crystal have a price; every other type, including the
    /// tutorial and ShortTime ones, costs 0.
    /// </summary>
    public int CoinForTreasure(TreasureType.Type type)
    {
        if (type == TreasureType.Type.None)
        {
            return 0;
        }
        if (type == TreasureType.Type.Blonze) {
            return 10;
        }
        if (type == TreasureType.Type.Silver) {
            return 100;
        }
        if (type == TreasureType.Type.Gold) {
            return 500;
        }
        if (type == TreasureType.Type.Big) {
            return 300;
        }
        if (type == TreasureType.Type.Crystal) {
            return 2000;
        }
        return 0;
    }

}
