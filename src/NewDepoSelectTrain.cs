using UnityEngine;
using UnityEngine.UI;


public class NewDepoSelectTrain : MonoBehaviour
{
    /// <summary>
    /// Указатель на игровые объекты типов вагонов
    /// </summary>
    public GameObject[] trains;

    /// <summary>
    /// Подключает тип вагонов выбранного поезда
    /// </summary>
    /// <param name="idTrain">id типа вагонов</param>
    public void ShowCurrentTrain(int idTrain)
    {
        // A null array or an out-of-range id does nothing and leaves the current selection as it
        // was.
        if (trains != null)
            if (idTrain >= 0 && idTrain < trains.Length)
            {
                for (int i = 0; i < trains.Length; i++)
                    if (i == idTrain)
                    {
                        // SetActive is called only when the state actually changes, so the chosen
                        // train stays active and the others stay inactive.
                        if (!trains[i].activeSelf)
                            trains[i].SetActive(true);
                    }
                    else
                        if (trains[i].activeSelf)
                        trains[i].SetActive(false);
            }
    }
}
