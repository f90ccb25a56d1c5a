/*
 * Keeps one reserved treasure type and a running counter, both loaded from ObscuredPrefs in Awake
 * and saved after every change. AddReservationBox asks NextTreasureUtility for the type that
 * matches the current counter and then advances the counter, so repeated reservations step through
 * that utility's sequence. The no-limit-time variant always reserves ShortTime and leaves the
 * counter alone. Clean resets the type to None but keeps the counter. Whether a reservation may be
 * made is left to TreasureBoxManager.CanAddTreasure.
 */
using UnityEngine;

public class TreasureBoxReservationManager : MonoBehaviour
{
    private static TreasureBoxReservationManager manager;

    public static TreasureBoxReservationManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<TreasureBoxReservationManager>();
        }
        return manager;
    }

	private TreasureType.Type treasureType;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt treasureNumber = 0;

    private string reservationTreasureTypeKey = "reservationTreasureTypeKey";

	private string reservationTreasureNumberKey = "reservationTreasureNumberKey";

	private void Awake()
	{
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(reservationTreasureTypeKey))
		{
			treasureType = (TreasureType.Type)CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(reservationTreasureTypeKey);
		}
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey(reservationTreasureNumberKey))
		{
			treasureNumber = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt(reservationTreasureNumberKey);
		}
	}

	private void Save()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(reservationTreasureTypeKey, (int)treasureType);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(reservationTreasureNumberKey, treasureNumber);
	}

	public bool CanReservation()
	{
		return TreasureBoxManager.Instance().CanAddTreasure();
    }

    public TreasureType.Type AddNoLimitTimeModeReservationBox()
    {
        treasureType = TreasureType.Type.ShortTime;
        Save();
        return treasureType;
    }
    public TreasureType.Type AddReservationBox()
	{
		treasureType = NextTreasureUtility.NextType(treasureNumber);
        treasureNumber++;
        Save();
        return treasureType;
    }

    public TreasureType.Type GetReservationBox() {
        return treasureType;
    }

	public void Clean()
	{
		treasureType = TreasureType.Type.None;
		Save();
	}
}
