/*
 * Holds the music and effect on/off flags. Awake loads them from ObscuredPrefs, defaulting to on,
 * and each setter saves both flags.
 */
using UnityEngine;
using SELibrary;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using DG.DeExtensions;

public class SoundSettingManager : MonoBehaviour {

	#region static
	private static SoundSettingManager manager;
	private const string soundKey = "CurrentSoundKey";
	private const string effectKey = "CurrentEffectKey";
	#endregion

	#region member
	private bool isSoundOn = true;
	private bool isEffectOn = true;
	#endregion

	#region method
	public static SoundSettingManager Instance()
	{
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag ("Manager").GetComponentInChildren<SoundSettingManager> ();
		}
		return manager;
	}

	public bool IsSoundOn()
	{
		return isSoundOn;
	}

	public bool IsEffectOn()
	{
		return isEffectOn;
	}

	/// <summary>
	/// Saves both keys, so the effect flag is rewritten with its current value as well.
	/// </summary>
	public void SoundOn(bool isOn)
	{
		isSoundOn = isOn;

		Save ();
	}

	public void EffectOn(bool isOn)
	{
		isEffectOn = isOn;

		Save ();
	}

	void Awake()
	{
		Load ();
	}

	void Save()
	{
		ObscuredPrefs.SetBool (soundKey, isSoundOn);
		ObscuredPrefs.SetBool (effectKey, isEffectOn);
	}

	private void Load()
	{
		if(ObscuredPrefs.HasKey(soundKey))
		{
			isSoundOn = ObscuredPrefs.GetBool (soundKey);
		}
		else
		{
			isSoundOn = true;
		}

		if(ObscuredPrefs.HasKey(effectKey))
		{
			isEffectOn = ObscuredPrefs.GetBool (effectKey);
		}
		else
		{
			isEffectOn = true;
		}
	}
	#endregion
}
