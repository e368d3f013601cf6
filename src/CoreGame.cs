/* UnityEngine */
using UnityEngine;
/* System.Linq */

/// <summary>
/// Инициализация основных данных игры
/// </summary>
public static class CoreGame
{
    /// <summary>
    /// AddSilver receives the amount passed to the SilverCoins setter, but only when it is zero or
    /// more; InformProfileGames.SetSilver adds it to the lifetime total.
    /// </summary>
    public delegate void addSilver(int val);
    public static addSilver AddSilver;
    /// <summary>
    /// Метод оповещения об добавлении штрафов
    /// </summary>
    public delegate void updateFines();
    public static updateFines UpgFines;
    public delegate void updateTicket();
    public static updateTicket UpgTicket;
    public delegate void updatePassgers();
    public static updatePassgers UpgPassgers;
    public delegate void updateSilver();
    public static updateSilver UpgSilver = null;

    #region Основные Свойства

    private static int coins;
    /// <summary>
    /// Each read reloads coins from prefs, so the cached field only matches storage right after a
    /// get or set; the screenshot build type defaults to 1000000 when no key is saved.
    /// </summary>
    public static int SilverCoins
    {
        get {
            if (AMConfigsParser.AMBuildParamsInside.build_type == "screenshot")
            {
                coins = PlayerPrefsHelper.GetInt("Coins", 1000000);
            }
            else
            {
                coins = PlayerPrefsHelper.GetInt("Coins", 0);
            }
            
            return coins;
        }
        // The setter takes a delta, not a new total: with coins at 100, SilverCoins = -30 saves
        // 70, raises UpgSilver, and skips AddSilver because the value is negative.
        set
        {
            coins += value;
            PlayerPrefsHelper.SetInt("Coins", coins);
            if (UpgSilver != null)
                UpgSilver();

            if (value >= 0 && AddSilver != null)
                AddSilver(value);
        }
    }

    internal static int fines;
    public static int FinesCount
    {
        get { return fines; }
        // Also a delta, clamped at zero: with 2 fines, assigning -5 leaves 0; UpgFines fires even
        // when nothing changed.
        set {
            fines += value;

            if (fines < 0)
                fines = 0;

            if (UpgFines != null)
                UpgFines();
        }
    }

    private static int ticket;
    public static int TicketCount
    {
        get { return ticket; }
        // Tickets and passengers are plain running deltas, kept in memory only, with no clamp.
        set {
            ticket += value; 
            
            if (UpgTicket != null)
                UpgTicket();
        }
    }

    private static int passegers;
    public static int PassagersCount
    {
        get { return passegers; }
        set { 
            passegers += value;

            if (UpgPassgers != null)
                UpgPassgers();
        }
    }

    private static int selectTrain;
    public static int SelectTrains
    {
        get
        {
            return selectTrain;
        } 
        set
        {
            // Unlike the counters above, this stores the absolute value and saves it at once.
            selectTrain = value;
            PlayerPrefsHelper.SetInt("currentTrain", value);
        }
    }

    private static int selectMetric;
    public static int SelectMetric
    {
        get {
            // Reads prefs on every get, defaulting to 1 when nothing is saved.
            selectMetric = PlayerPrefsHelper.GetInt("metric", 1);
            return selectMetric;
        }
        set {
            selectMetric = value;
            PlayerPrefsHelper.SetInt("metric", selectMetric);
        }
    }

    public static bool tutorial;
    public static bool isReward;
    #endregion
    #region Методы
    private static bool inited;

    /// <summary>
    ///  Иинициализация глобальных данных игры
    /// </summary>
    public static void Initialization()
    {
        // The inited flag makes repeat calls no-ops, so the profile handlers are attached once
        // through this path.
        if (!inited)
        {
            coins = SilverCoins;
            // Set directly, so no UpgPassgers event is raised.
            passegers = 0;
            // Assigning 0 adds nothing but still raises UpgFines and UpgTicket; InitProfile
            // attaches its counters only at the next step, so these calls are not counted.
            FinesCount = 0;
            TicketCount = 0;
            InformProfileGames.InitProfile();
            SelectTrains = PlayerPrefsHelper.GetInt("currentTrain", 0);
            SelectMetric = PlayerPrefsHelper.GetInt("metric", 1);
            inited = true;
        }
    }
    #endregion
    public static int addCount;
    public static int countReward;
}
