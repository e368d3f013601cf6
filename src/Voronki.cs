using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Вороночка
/// </summary>
public static class Voronki
{
	/// <summary>
	/// Покупка интаппа.
	/// </summary>
	/// <param name="Name">Название интаппа</param>
	/// <param name="id">Передаем ID</param>
	public static void BuyInApp(string Name, string id)
    {
        Dictionary<string, string> dictInApp = new Dictionary<string, string>
        {{"NameInApp", Name},
         {"InAppId", id}};
        AnalytiAll.EventManager.LogEvent("BuyInapp", dictInApp);
    }
	/// <summary>
	/// Покупка за серебро
	/// </summary>
	/// <param name="Name">Имя покупки</param>
	/// <param name="price">Цена покупки</param>
	public static void BuySilverTrain(string Name, string price)
    {
        // The price is sent under the "InAppId" key.
        Dictionary<string, string> eventparams = new Dictionary<string, string>
		{{"NameTrainp", Name},
		 {"InAppId", price}};
        AnalytiAll.EventManager.LogEvent("BuySilverTrain", eventparams);
    }

	/// <summary>
	/// Start Level с указанием id Уровня
	/// </summary>
	/// <param name="idLevel">Id level.</param>
	public static void StartLevel (int idLevel) {
        Dictionary<string, string> eventparams = new Dictionary<string, string>{
			{"LevelNum", idLevel.ToString()}
		};
        // The event name is "StarLevel", and existing reports rely on that exact string.
        AnalytiAll.EventManager.LogEvent("StarLevel", eventparams);
    }

    public static void ShowReward(float reward)
    {
        Dictionary<string, string> eventparams = new Dictionary<string, string>
        {
         {
            "Reward",
             reward.ToString()
         }};
        AnalytiAll.EventManager.LogEvent("Show Reward", eventparams);
    }
}
