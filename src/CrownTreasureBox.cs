/*
 * Tracks one crown treasure box through a cycle of filling a count, unlocking, claiming and
 * waiting. Awake loads the saved count, target, state and the two claim times. UnlockStart and
 * AddItem fill the count toward a target taken from CrownTreasureManager, and reaching it marks
 * the box unlocked. GetTreasure then either locks the box until 24 hours after the previous claim
 * or starts a new cycle. Each change refreshes the panel and is written back to ObscuredPrefs
 * under keys that end in isFlagTreasure, so the two kinds of box keep separate records.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class CrownTreasureBox : MonoBehaviour {
    [SerializeField]CrownTreasurePanel crownTreasurePanel;

    /// <summary>
    /// Every prefs key ends with this value ("True" or "False"), so it has to be set before Awake
    /// calls Load, or the other kind's record is read.
    /// </summary>
    public bool isFlagTreasure = false;

    /// <summary>
    /// When no state has been saved, Load leaves this default, so a new box starts out collecting.
    /// </summary>
    public CrownTreasureState.Type currentState = CrownTreasureState.Type.Unlocking;

    void Awake() {

        Load();

    }

    public ObscuredInt CurrentNumber {
        get;
        set;
    }
    public ObscuredInt CurrentTarget {
        get;
        set;
    }
    public DateTime OpendTime {
        get;
        set;
    }
    public DateTime OldOpendTime {
        get;
        set;
    }

    /// <summary>
    /// Each key is a fixed prefix plus the bool's text, such as
    /// "CrownTreasureBox.CurrentStateKeyTrue".
    /// </summary>
    private string CurrentStateKey() {
        return "CrownTreasureBox.CurrentStateKey" + isFlagTreasure;
    }

    private string CurrentNumberKey() {
        return "CrownTreasureBox.CurrentNumberKey" + isFlagTreasure;
    }

    private string CurrentTargetKey() {
        return "CrownTreasureBox.CurrentTargetKey" + isFlagTreasure;
    }
    private string OpendTimeKey() {
        return "CrownTreasureBox.OpendTimeKey" + isFlagTreasure;
    }
    private string OldOpendTimeKey() {
        return "CrownTreasureBox.OldOpendTimeKey" + isFlagTreasure;
    }

    public void UnlockStart() {
        currentState = CrownTreasureState.Type.Unlocking;

        CurrentNumber = 0;
        CurrentTarget = CrownTreasureManager.Instance().GetTargetNumber(isFlagTreasure);

        crownTreasurePanel.Show();
        Save();
    }

    public void AddItem(int itemNumber) {
        // Outside Unlocking the item is not counted and nothing is saved; only the manager's
        // reservation for this kind of box is cleared.
        if (currentState != CrownTreasureState.Type.Unlocking) {
            //처리중이 아니면 예약취소
            //Unlocking가 아니면 예약취소
            CrownTreasureManager.Instance().CleanReservation(isFlagTreasure);
            return;
        }

        // 카운트 체크
        if (CurrentNumber + itemNumber >= CurrentTarget) {
            // ● 정해진 숫자를 초과하는 경우, CurrentNumber는 CurrentTarget 숫자와 동일한 수치 할당
            CurrentNumber = CurrentTarget;
            Unlock();

        } else {
            // ● 정해진 숫자까지 못 도착하면 CurrentNumber 만 카운트 
            CurrentNumber += itemNumber;

        }

        crownTreasurePanel.Show();
        Save();
    }

    /// <summary>
    /// 열쇠 잠금해제 예약하기
    /// </summary>
    void Unlock() {
        // Unlock saves at once, and AddItem saves again after it, so both writes hold the same
        // values.
        currentState = CrownTreasureState.Type.Unlocked;

        crownTreasurePanel.Unlock();
        Save();
    }

    /// <summary>
    /// 재도전 대기상태 
    /// 재도전 가능 상태 
    /// </summary>
    public void GetTreasure() {
        crownTreasurePanel.GetTreasure();

        // The times shift first, so the check below, the countdown and the unlock all measure the
        // 24 hour wait from the same claim, the one before this.
        OldOpendTime = OpendTime;
        OpendTime = DateTime.Now;

        // On a first claim after a fresh install, OldOpendTime is the time Load set when no saved
        // time existed. Example: previous claim yesterday at 20:00 and this claim today at 10:00
        // gives 20:00 today, which is later than now, so the box stays Locked until then.
        if (IsNextLocked()) {
            //● 아직 잠겨있는 경우 
            currentState = CrownTreasureState.Type.Locked;
            crownTreasurePanel.Locked();
        } else {
            UnlockStart();
        }


        Save();


        Debug.Log("GetTreasure : OldOpendTime(" + OldOpendTime.ToLongTimeString() + "), OpenedTime(" + OpendTime.ToLongTimeString());
    }

    public string NextGetTime() {
        // An empty string means the box is not waiting, so callers can check for it before showing
        // a countdown.
        if (currentState != CrownTreasureState.Type.Locked) {
            return string.Empty;
        }

        // 24 * 60 minutes is a fixed 24 hours after the claim before the last, not the next midnight.
        var nextOpenTime = OldOpendTime.AddMinutes(24 * 60);

        return ConvertString(nextOpenTime - DateTime.Now);
    }

    public TimeSpan NextGetTimeSpan() {
        if (currentState != CrownTreasureState.Type.Locked) {
            return TimeSpan.Zero;
        }

        var nextOpenTime = OldOpendTime.AddMinutes(24 * 60);

        return nextOpenTime - DateTime.Now;
    }

    public bool IsNextLocked() {
        var nextOpenTime = OldOpendTime.AddMinutes(24 * 60);

        return nextOpenTime > DateTime.Now;
    }

    /// <summary>
    /// Shows at most two units. One hour or more gives hours, plus minutes if not zero, and drops
    /// the seconds. Under an hour gives minutes, plus seconds if not zero. Under a minute gives
    /// seconds alone. Example: 1h 0m 30s shows only "1" with the hour word.
    /// </summary>
    string ConvertString(TimeSpan leftTime) {
        string timeText = string.Empty;


        if (leftTime.Hours > 0) {
            timeText += leftTime.Hours.ToString() + I2.Loc.ScriptLocalization.TRANS3_HOUR;
            if (leftTime.Minutes > 0) {
                timeText += leftTime.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;
            }
        } else {
            if (leftTime.Minutes > 0) {
                timeText += leftTime.Minutes.ToString() + I2.Loc.ScriptLocalization.TRANS3_MINUTE;

                if (leftTime.Seconds > 0) {
                    timeText += leftTime.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;
                }
            } else {
                timeText += leftTime.Seconds.ToString() + I2.Loc.ScriptLocalization.TRANS3_SECOND;
            }
        }

        return timeText;

    }

    void Save() {

        ObscuredPrefs.SetInt(CurrentNumberKey(), CurrentNumber);
        ObscuredPrefs.SetInt(CurrentTargetKey(), CurrentTarget);
        ObscuredPrefs.SetInt(CurrentStateKey(), (int)currentState);
        // The times are stored as text because ToBinary gives a 64-bit value that SetInt cannot
        // hold. Load turns the text back into a DateTime with Convert.ToInt64 and
        // DateTime.FromBinary.
        ObscuredPrefs.SetString(OpendTimeKey(), OpendTime.ToBinary().ToString());
        ObscuredPrefs.SetString(OldOpendTimeKey(), OldOpendTime.ToBinary().ToString());
    }

    void Load() {
        // 오픈시간이 없으면 현재시간을 우선 오픈시간으로 저장
        if (ObscuredPrefs.HasKey(OpendTimeKey())) {
            var longOpendTime = ObscuredPrefs.GetString(OpendTimeKey());
            OpendTime = DateTime.FromBinary(System.Convert.ToInt64(longOpendTime));
        } else {
            OpendTime = DateTime.Now;
        }

        Debug.Log("Load : OpendTime : " + OpendTime.ToLongTimeString()+","+isFlagTreasure);

        // 이전오픈시간이 없으면??
        if (ObscuredPrefs.HasKey(OldOpendTimeKey())) {
            var longOldOpendTime = ObscuredPrefs.GetString(OldOpendTimeKey());
            OldOpendTime = DateTime.FromBinary(System.Convert.ToInt64(longOldOpendTime));
        } else {
            // With MinValue plus 24 hours already in the past, IsNextLocked returns false for this
            // time.
            OldOpendTime = DateTime.MinValue;
        }
        Debug.Log("Load : OldOpendTime : " + OldOpendTime.ToLongTimeString()+","+isFlagTreasure);

        if (ObscuredPrefs.HasKey(CurrentNumberKey())) {
            CurrentNumber = ObscuredPrefs.GetInt(CurrentNumberKey());
        } else {
            CurrentNumber = 0;
        }

        if (ObscuredPrefs.HasKey(CurrentTargetKey())) {
            CurrentTarget = ObscuredPrefs.GetInt(CurrentTargetKey());
        } else {
            // A missing target is fetched from the manager again, but it is only written to prefs
            // at the next Save.
            CurrentTarget = CrownTreasureManager.Instance().GetTargetNumber(isFlagTreasure);
        }

        if (ObscuredPrefs.HasKey(CurrentStateKey())) {
            currentState = (CrownTreasureState.Type)ObscuredPrefs.GetInt(CurrentStateKey());
        }

        Debug.Log("Load : CurrentState : " + currentState + "," + isFlagTreasure);

    }
}
