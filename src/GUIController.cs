/*
 * Turns a pressable object into a view switch. Start registers a PointerDown entry on its
 * EventTrigger. Each press first records which disactiveViews are currently shown, then plays a
 * click, shows every activeViews object and hides every disactiveViews object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GUIController : MonoBehaviour
{
    public GameObject[] activeViews;
    public GameObject[] disactiveViews;
    public int viewNumber;
    private int insideViewNumber = 0;
    public List<GameObject> activeList = new List<GameObject>();

    void Proverka()
    {
        // Runs before Active, so the list captures the views as they were before this press hid
        // them.
        for (int i = 0; i < disactiveViews.Length; i++)
        {
            if (disactiveViews[i].gameObject.activeInHierarchy == true)
            {
                activeList.Add(disactiveViews[i]);
            }
        }
    }

    void Active()
    {
        SoundPlayer.Instance.PlayClick();
        foreach (var view in activeViews)
        {
            if (view.gameObject.activeInHierarchy == false)
            {
                view.gameObject.SetActive(true);
            }
        }
        foreach (var view in disactiveViews)
        {
            if (view.gameObject.activeInHierarchy == true)
            {
                view.gameObject.SetActive(false);
            }
        }
    }

    void Disactive()
    {
        viewNumber--;
        Debug.Log(viewNumber);
    }
    private void Start()
    {
        // Requires an EventTrigger on the same object; the new entry is added to its existing
        // triggers.
        EventTrigger eventTrigger = GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((eventData) =>
        {
            Proverka();
            Active();
        }
        );
        eventTrigger.triggers.Add(entry);

    }


}
