/*
 * Keeps the player's owned skills as a list of Skill entries, at most one per type. Each entry has
 * an exp count that AddCollection raises by one per copy gained. Every change is written straight
 * back as two parallel int arrays, types and exp, through PlayerPrefsX. Load rebuilds the list
 * from those arrays, or starts with a single Fire1 at exp 1. Nothing loads in Awake, so Load has
 * to be called before the collection is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELibrary;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DG.DeExtensions;

public class SkillCollectionManager : MonoBehaviour {

	#region static
	private static SkillCollectionManager manager;
	private const string skillKey = "CurrentSkillTypeCollectionKey";
	private const string expKey = "CurrentSkillExpCollectionKey";
	#endregion

	#region properties
	/// <summary>
	/// Set to true after each load, add or set, and never cleared here. It is left for readers of
	/// the collection to reset.
	/// </summary>
	public bool IsChanged { get; set; }
	#endregion

	#region members
	private List<Skill> skillCollection = new List<Skill>();
	#endregion

	#region method
	public static SkillCollectionManager Instance()
	{
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<SkillCollectionManager> ();
		}
		return manager;
	}

	void Awake()
	{
	}

	private List<Skill> InitSkillCollection()
	{
		List<Skill> initSkills = new List<Skill> ();
		initSkills.Add(new Skill(SkillType.Type.Fire1, 1));
		return initSkills;
	}

	public List<Skill> GetCollectionWithoutDeck()
	{
		// Leaves out every owned entry whose type equals the current deck's skill type.
		Skill usedSkill = DeckManager.Instance ().GetCurrentDeck ().skill;
		List<Skill> skills = new List<Skill> ();
		foreach(Skill skill in skillCollection)
		{
			if(usedSkill.type != skill.type)
			{
				skills.Add (skill);
			}
		}

		return skills;
	}

	public List<Skill> GetCollection()
	{
		// Returns the live list, so changes made by the caller change the collection itself and
		// are not saved until the next Save.
		return skillCollection;
	}

	/// <summary>
	/// Returns the stored instance when the type is owned. Otherwise it returns a new Skill at exp
	/// 0 that is not added, which SkillTreasureManager reads as "new".
	/// </summary>
	public Skill GetSkill(SkillType.Type type)
	{
		if(skillCollection.Exists(entry => entry.type == type))
		{
			return skillCollection.Find (entry => entry.type == type);
		}
		else
		{
			return new Skill(type, 0);
		}
	}

	/// <summary>
	/// An owned type gains 1 exp; for example, Fire1 at exp 1 becomes exp 2. An unowned type is
	/// added at exp 1.
	/// </summary>
	public void AddCollection(SkillType.Type skillType)
	{
		if(skillCollection.Exists(entry => entry.type == skillType))
		{
			Skill skill = skillCollection.Find (entry => entry.type == skillType);
			skill.exp = skill.exp + 1;
		}
		else
		{
			skillCollection.Add(new Skill(skillType, 1));
		}

		IsChanged = true;
		Save ();
	}

	/// <summary>
	/// Replaces the exp of an owned type instead of adding to it. The stored instance is kept and
	/// only its exp is copied.
	/// </summary>
	public void SetCollection(Skill skill)
	{
		if(skillCollection.Exists(entry => entry.type == skill.type))
		{
			Skill ownedSkill = skillCollection.Find (entry => entry.type == skill.type);
			ownedSkill.exp = skill.exp;
		}
		else
		{
			skillCollection.Add(new Skill(skill.type, skill.exp));
		}

		IsChanged = true;
		Save ();
	}

	/// <summary>
	/// Swaps the positions of the two entries' types, storing the passed objects themselves at each
	/// other's index. IsChanged is not set here.
	/// </summary>
	public void ChangeType(Skill firstSkill, Skill secondSkill)
	{
		int firstIndex = skillCollection.FindIndex (entry => entry.type == firstSkill.type);
		int secondIndex = skillCollection.FindIndex (entry => entry.type == secondSkill.type);
		Debug.Log ("firstIndex : " + firstIndex + ", secondIndex : " + secondIndex);
		skillCollection [firstIndex] = secondSkill;
		skillCollection [secondIndex] = firstSkill;
		Save ();
	}

	void Save()
	{
		List<int> typeList = new List<int> ();
		List<int> expList = new List<int> ();

		foreach(Skill skill in skillCollection)
		{
			typeList.Add((int)skill.type);
			expList.Add(skill.exp);
		}

		// The two arrays stay index-aligned: entry i's type and exp are both at position i.
		PlayerPrefsX.SetIntArray (skillKey, typeList.ToArray());
		PlayerPrefsX.SetIntArray (expKey, expList.ToArray());
	}
	public void Load()
	{
		if(ObscuredPrefs.HasKey(skillKey) && ObscuredPrefs.HasKey(expKey))
		{
			int[] typeArray = PlayerPrefsX.GetIntArray (skillKey);
			int[] expArray = PlayerPrefsX.GetIntArray (expKey);
			skillCollection.Clear ();

			// Relies on the exp array being at least as long as the type array, as Save writes
			// them.
			for(int i=0;i<typeArray.Length;i++)
			{
				skillCollection.Add (new Skill((SkillType.Type)typeArray [i], expArray [i]));
			}
		}
		else
		{
			skillCollection = InitSkillCollection ();
		}

		IsChanged = true;
	}
	#endregion
}
