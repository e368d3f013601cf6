using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One wagon's interior: its free seats, the passengers inside and the tambur (vestibule) points
/// that passengers walk to when boarding or leaving.
/// </summary>
public class Interior_Controller : MonoBehaviour
{
    /// <summary>
    /// Seats nobody has taken. Filled in Awake from the SitPoints under this object; passengers
    /// take a seat out when they pick it and put it back when they leave.
    /// </summary>
    public List<Transform> freeSitPoints = new List<Transform>();

    public List<PassangerController> passangers = new List<PassangerController>();

    public Transform[] tamburPoints = new Transform[0];

    void Awake()
    {
        freeSitPoints.Clear();
        SitPoints[] seats = GetComponentsInChildren<SitPoints>();
        for (int i = 0; i < seats.Length; i++)
        {
            if (IsUsable(seats[i]))
            {
                freeSitPoints.Add(seats[i].transform);
            }
        }
    }

    /// <summary>
    /// Drops the free seats whose SitPoints is switched off (its own enabled flag, or the component
    /// itself disabled), e.g. the seats the tutorial reserves for its passengers.
    /// </summary>
    public void RemoveDisabledSitPoints()
    {
        freeSitPoints.RemoveAll(seat =>
        {
            if (seat == null)
            {
                return true;
            }
            SitPoints point = seat.GetComponent<SitPoints>();
            return point != null && !IsUsable(point);
        });
    }

    static bool IsUsable(SitPoints point)
    {
        // SitPoints has its own enabled field, which hides the component's.
        return point.enabled && ((Behaviour)point).enabled;
    }
}
