/*
 * Holds the fifteen inventory slot objects in lstInven, index 0 to 14, and restores them from
 * PlayerPrefs. LoadSlotData hides locked slots, UnlockSlot reveals one, and LoadTopData refills
 * each slot's top.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cs_Inventory : MonoBehaviour 
{
    public static Cs_Inventory instance;

    public UIAtlas  atlas;
    public List<GameObject> lstInven;


    void Start()
    {
        instance = this;
    }

    public void LoadSlotData(int inInven)
    {
        // Slots from index 14 down to inInven are hidden; inInven 5 leaves 0 to 4 active.
        for (int i = 14; i >= inInven; i--)
        {
            lstInven[i].SetActive(false);
        }
    }

    public void UnlockSlot(int inInvenNum)
    {
        // inInvenNum is a count, so 6 reveals index 5.
        lstInven[inInvenNum - 1].SetActive(true);
    }

    public void LoadTopData()
    {
        for (int i = 0; i < 15; i++)
        {
            // A saved level of 0 marks an empty slot.
            if (PlayerPrefs.GetInt("inven" + i) != 0)
            {
                TopData Data = new TopData(PlayerPrefs.GetInt("inven" + i),
                    "top_" + PlayerPrefs.GetInt("inven" + i), PlayerPrefs.GetInt("inven" + i + "lock"));

                lstInven[i].GetComponent<Cs_TopSlot>().Set(Data);
            }
            else
            {
                lstInven[i].GetComponent<Cs_TopSlot>().Set();
            }
        }
    }
}
