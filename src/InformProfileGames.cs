/*
 * Keeps lifetime player totals in prefs. InitProfile loads them and hooks handlers onto CoreGame's
 * change events and onto active scene changes; each handler saves its total right after changing
 * it. Handlers are added on every InitProfile call, and CoreGame.Initialization calls it behind
 * its own inited flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public static class InformProfileGames
{
    public static int AllFines = 0;
    public static int AllTicket;
    public static int AllSilver;
    public static int AllRacer;
    public static int AllPassagers;

    private static bool inited;

    private static UnityAction<Scene, Scene> OnSceneShift;
    private static CoreGame.updateFines OnUpdateFines;
    private static CoreGame.updateTicket OnUpdateTicket;


    public static void InitProfile()
    {
        AllFines = PlayerPrefsHelper.GetInt("AllFines",0);
        AllTicket = PlayerPrefsHelper.GetInt("AllTicket", 0);
        AllSilver = PlayerPrefsHelper.GetInt("AllSilver", 0);
        AllRacer = PlayerPrefsHelper.GetInt("AllRacer", 0);
        // The key must match the one SetPassgers writes, spelling included.
        AllPassagers = PlayerPrefsHelper.GetInt("AllPassegers", 0);

        SceneManager.activeSceneChanged += SetRace;

        CoreGame.UpgFines += SetFines;
        CoreGame.UpgTicket += SetTicket;
        CoreGame.AddSilver += SetSilver;
        CoreGame.UpgPassgers += SetPassgers;
    }

    internal static void SetFines()
    {
        // Counts one per event, not the delta: setting FinesCount to 3, to 0 or to a negative
        // value each adds 1.
        AllFines++;
        PlayerPrefsHelper.SetInt("AllFines", AllFines);
    }

    internal static void SetTicket()
    {
        AllTicket++;
        PlayerPrefsHelper.SetInt("AllTicket", AllTicket);
    }

    internal static void SetSilver(int val)
    {
        // val is the non-negative coin delta from the SilverCoins setter, so spending never lowers
        // this total.
        AllSilver += val;
        PlayerPrefsHelper.SetInt("AllSilver", AllSilver);
    }

    internal static void SetRace(Scene old,Scene curr)
    {
        // Counts each switch into the scene named Game.
        if (curr.name == "Game")
        {
            AllRacer++;
            PlayerPrefsHelper.SetInt("AllRacer", AllRacer);
        }
    }

    internal static void SetPassgers()
    {
        AllPassagers++;
        PlayerPrefsHelper.SetInt("AllPassegers", AllPassagers);
    }
}
