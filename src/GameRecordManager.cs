/*
 * Keeps a sliding window of numbered game records. Only the first and last record numbers live in
 * ObscuredPrefs; the records themselves are read and written through GameRecordIO. Awake loads the
 * two bounds. AddRecord appends at the end and deletes the oldest record once the window grows
 * past MaxSaveNumber. GetRecords and AllClear walk the inclusive range from start to end. Nothing
 * is written until the tutorial is finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;

public class GameRecordManager : MonoBehaviour {

	static GameRecordManager manager;
	const string recordStartKey = "RecordStartKey";
	const string recordEndKey = "RecordEndKey";

	int recordStartNumber;
	int recordEndNumber;

	const int InitRecordStartNumber = 0;
	const int InitRecordEndNumber = 0;

	const int MaxSaveNumber = 10;

	public static GameRecordManager Instance()
	{
		if (manager == null)
		{
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<GameRecordManager>();
		}
		return manager;
	}

	public List<GameRecord> GetRecords()
	{
		List<GameRecord> records = new List<GameRecord>();
		// The range is inclusive on both ends, and numbers with no stored record are skipped, so
		// the list can be shorter than end - start + 1.
		for (int i = recordStartNumber;i<= recordEndNumber ;i++){
			if (GameRecordIO.ExistRecord(i)){
				records.Add(GameRecordIO.LoadRecord(i));
			}
		}	
		return records;
	}

	public void AllClear(){
		for (int i = recordStartNumber;i<= recordEndNumber ;i++){
			if (GameRecordIO.ExistRecord(i)){
				GameRecordIO.DeleteRecord(i);
			}
		}
		// Both bounds go back to 0 and are persisted, so the next AddRecord finds slot 0 empty and
		// writes there.
		recordStartNumber = InitRecordStartNumber;
		recordEndNumber = InitRecordEndNumber;
		Save();
	}
	 
	public void SaveRecord(GameRecord gameRecord){

		if (!TutorialManager.Instance().IsTutorialFinish()){return;}


		// Overwrites whatever slot the record already carries in recordNumber, so it only makes
		// sense for a record that AddRecord has already numbered.
		GameRecordIO.SaveRecord(gameRecord,gameRecord.recordNumber);
	}

	public void AddRecord(GameRecord gameRecord){
		Debug.Log ("AddRecord");
		if (!TutorialManager.Instance().IsTutorialFinish()){return;}

		// When the end slot holds nothing (for example on first play), the record takes that slot
		// without advancing the end, and the bounds are not saved because they have not changed.
		if (!GameRecordIO.ExistRecord(recordEndNumber)){
			//1回もしたことがない
			Debug.Log ("saverecord : "+recordEndNumber);
			gameRecord.recordNumber = recordEndNumber;
			GameRecordIO.SaveRecord(gameRecord,recordEndNumber);
		}else{
			recordEndNumber++;
			Debug.Log ("saverecord2 : "+recordEndNumber);
			gameRecord.recordNumber = recordEndNumber;
			GameRecordIO.SaveRecord(gameRecord, recordEndNumber);
			// Example: start 0 and end 10 hold 11 records; adding one makes end 11, and 11 - 0 >
			// 10, so record 0 is deleted and start becomes 1. The window then holds at most 11
			// records.
			if (recordEndNumber - recordStartNumber > MaxSaveNumber){
				GameRecordIO.DeleteRecord(recordStartNumber);
				recordStartNumber ++;
			}
			Save();
		}
	}
	
	void Awake()
	{
		Load();
	}

	private void Save()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(recordStartKey, recordStartNumber);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(recordEndKey, recordEndNumber);
	}

	private void Load()
	{
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(recordStartKey))
		{
			recordStartNumber = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(recordStartKey);
		}
		else
		{
			recordStartNumber = InitRecordStartNumber;
		}
		
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(recordEndKey))
		{
			recordEndNumber = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(recordEndKey);
		}
		else
		{
			recordEndNumber = InitRecordEndNumber;
		}
	}

}
