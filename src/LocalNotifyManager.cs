/*
 * Schedules Android local notifications for treasure-box timers through
 * SimpleAndroidNotifications. On Start and on every pause or resume, it cancels all pending
 * notifications and rebuilds them from current game state. It always checks the flag and score
 * crown boxes, sending a reminder for each one that is Locked. It then checks the single box
 * TreasureBoxManager reports as unlocking and sends a reminder with a message chosen by that box's
 * type.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class LocalNotifyManager : MonoBehaviour {
	
	static LocalNotifyManager _manager;

	public static LocalNotifyManager Instance(){
		// Uses Unity's object truth test, so a destroyed manager also counts as missing and
		// triggers a fresh lookup.
		if (!_manager){
			_manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<LocalNotifyManager>();
		}
		return _manager;
	}

	void Awake ()
	{
		// The first instance to wake becomes the shared one; any later duplicate destroys its
		// whole GameObject.
		if (_manager == null) {
			_manager = this;
		} else if (this != _manager) {
			Destroy (gameObject);
		}
	}
	void Start(){
		ClearLocalPush();

		AddLocalPush();
	}
	
	void OnApplicationPause(bool isPause) {
		// Cancelling first keeps reminders from piling up, because every AddLocalPush call sends
		// fresh ones. Both pause and resume end with the full set rescheduled.
		ClearLocalPush();
		if(isPause){
			AddLocalPush();
		}else{
			AddLocalPush();
		}
	}
	
	void AddLocalPush (){
		Debug.Log("ローカル通知が走ります");

		AddLocalPushImpl ();
	} 
	
	void ClearLocalPush(){
		ClearLocalPushImpl ();
	}


	void ClearLocalPushImpl(){
		Debug.Log ("#notification : CancelNotification");
		NotificationManager.CancelAll ();
	}


	void AddLocalPushImpl(){

		//1.定期的に来る宝箱
		//次の宝箱まで
		CrownTreasureBox flagBox = CrownTreasureManager.Instance ().GetTreasureBox (true);
		// Only a box in the Locked state gets a reminder, fired after NextGetTimeSpan from now.
		if (flagBox.currentState == CrownTreasureState.Type.Locked) {
			TimeSpan spaceTime = flagBox.NextGetTimeSpan ();
			Debug.Log ("#notification : FlagTreasure");
			NotificationManager.Send (spaceTime,
			                          "Enblox",
			                          I2.Loc.ScriptLocalization.TRANS3_LOCAL_NOTIFY_FLAG,
			                          Color.white,
			           						NotificationIcon.Clock,
			                          false);
		}
		

		// The score box (GetTreasureBox(false)) follows the same Locked-only rule as the flag box
		// above.
		CrownTreasureBox scoreBox = CrownTreasureManager.Instance ().GetTreasureBox (false);
		if (scoreBox.currentState == CrownTreasureState.Type.Locked) {
			TimeSpan spaceTime = scoreBox.NextGetTimeSpan ();
			Debug.Log ("#notification : ScoreTreasure");
			NotificationManager.Send (spaceTime,
			                          "Enblox",
			                          I2.Loc.ScriptLocalization.TRANS3_LOCAL_NOTIFY_SCORE,
			                          Color.white,
			                          NotificationIcon.Clock,
			                          false);	
		}
		

		//2.解除可能な宝箱たち
		if (TreasureBoxManager.Instance ().IsUnlocking ()) {	
			int index = TreasureBoxManager.Instance().GetUnlockingBoxIndex();
			TimeSpan spaceTime = TreasureBoxManager.Instance().UnlockSpan(index);
			DateTime date = DateTime.Now + spaceTime;
			TimeTreasureBox treasureBox = TreasureBoxManager.Instance().GetUnlockingTimeTreasureBox();
			
			// This return leaves the whole method. The crown-box reminders are already sent, so
			// only the unlocking-box reminder is skipped when less than 5 seconds remain.
			if (spaceTime.TotalSeconds < 5 ){return;}
			
			// The box type picks the localized message. Any type other than the five listed here
			// gets no notification.
			if (treasureBox.currentType == TreasureType.Type.Blonze){
				
				Debug.Log ("#notification : BlonzeTreasure"+ spaceTime.ToString());

				NotificationManager.Send (spaceTime,
				                          "Enblox",
				                          I2.Loc.ScriptLocalization.TRANS3_LOCAL_NOTIFY_BLONZE,
				                          Color.white,
				                          NotificationIcon.Clock,
				                          false);
				
			}else if (treasureBox.currentType == TreasureType.Type.Silver){
				Debug.Log ("#notification : SilverTreasure"+spaceTime.ToString());
				
				NotificationManager.Send (spaceTime,
				                          "Enblox",
				                          I2.Loc.ScriptLocalization.TRANS3_LOCAL_NOTIFY_SILVER,
				                          Color.white,
				                          NotificationIcon.Clock,
				                          false);
				
			}else if (treasureBox.currentType == TreasureType.Type.Gold){
				Debug.Log ("#notification : GoldTreasure"+spaceTime.ToString());
				
				NotificationManager.Send (spaceTime,
				                          "Enblox",
				                          I2.Loc.ScriptLocalization.TRANS3_LOCAL_NOTIFY_GOLD,
				                          Color.white,
				                          NotificationIcon.Clock,
				                          false);
				
			}else if (treasureBox.currentType == TreasureType.Type.Big){
				Debug.Log ("#notification : BigTreasure"+ spaceTime.ToString());
				
				NotificationManager.Send (spaceTime,
				                          "Enblox",
				                          I2.Loc.ScriptLocalization.TRANS4_NOTIFY_BIG_TREASURE,
				                          Color.white,
				                          NotificationIcon.Clock,
				                          false);
				
			}else if (treasureBox.currentType == TreasureType.Type.Crystal){
				Debug.Log ("#notification : CrystalTreasure"+ spaceTime.ToString());
				
				NotificationManager.Send (spaceTime,
				                          "Enblox",
				                          I2.Loc.ScriptLocalization.TRANS4_NOTIFY_CRYSTAL_TREASURE,
				                          Color.white,
				                          NotificationIcon.Clock,
				                          false);
				
			}
		}
	}

}
