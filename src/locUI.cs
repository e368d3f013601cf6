/*
 * On start, gives each image in ItemLocalize the sprite at the same index from EnInterface when
 * the system language is English, and from TargetInterface otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
public class LocUI : MonoBehaviour {

    public Sprite[] EnInterface;
    public Sprite[] TargetInterface;
    public Image[] ItemLocalize;

    

    // Use this for initialization
    void Start () {
        
        Loc();

    }
    void Loc()
    {
        if (Application.systemLanguage == SystemLanguage.English)
        {
            // Both sprite arrays need at least as many entries as ItemLocalize.
            for (int i = 0; i < ItemLocalize.Length; i++)
            {
                ItemLocalize[i].sprite = EnInterface[i];
            }
        }
        else
        {
            for (int i = 0; i < ItemLocalize.Length; i++)
            {
                ItemLocalize[i].sprite = TargetInterface[i];
            }
        }
    }
    
}
