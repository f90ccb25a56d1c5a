using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's coins, saved in ObscuredPrefs. The item panel holds back the fee of the items
/// chosen ("use coin template"): GetCoin shows the coins without the held fee, the fee is taken
/// when the match starts or released when it is cancelled. Bought coins are also counted apart.
/// </summary>
public class CoinManager : MonoBehaviour
{
    private static CoinManager manager;

    private const string CoinKey = "CoinNumberKey";
    private const string ChargeCoinKey = "ChargeCoinNumberKey";

    private int coin;
    private int chargeCoin;
    private int templateCoin;

    private readonly List<Action> changeCoinActions = new List<Action>();

    public static CoinManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<CoinManager>();
        }
        return manager;
    }

    void Awake()
    {
        coin = ObscuredPrefs.GetInt(CoinKey);
        chargeCoin = ObscuredPrefs.GetInt(ChargeCoinKey);
    }

    public void AddChangeCoinActions(Action action)
    {
        changeCoinActions.Add(action);
    }

    /// <summary>
    /// Coins that can be spent: the saved coins less the fee held by the item panel.
    /// </summary>
    public int GetCoin()
    {
        return coin - templateCoin;
    }

    /// <summary>
    /// The saved coins, ignoring any held fee.
    /// </summary>
    public int GetRealCoin()
    {
        return coin;
    }

    public void AddCoin(int number)
    {
        SetCoin(coin + number);
    }

    /// <summary>
    /// Coins bought with real money.
    /// </summary>
    public void AddChargeCoin(int number)
    {
        chargeCoin += number;
        ObscuredPrefs.SetInt(ChargeCoinKey, chargeCoin);
        AddCoin(number);
    }

    public void UseCoin(int number)
    {
        SetCoin(coin - number);
    }

    public void UseCoinTemplate(int number)
    {
        templateCoin = number;
        NotifyChange();
    }

    public void CancelUseCoinTemplate()
    {
        templateCoin = 0;
        NotifyChange();
    }

    public void ConsumeUseCoinTemplate()
    {
        int fee = templateCoin;
        templateCoin = 0;
        SetCoin(coin - fee);
    }

    private void SetCoin(int number)
    {
        coin = number;
        ObscuredPrefs.SetInt(CoinKey, coin);
        NotifyChange();
    }

    private void NotifyChange()
    {
        foreach (Action action in changeCoinActions)
        {
            action();
        }
    }
}
