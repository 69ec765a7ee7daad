/*
 * Runs the timed auto mode that moves items from the 15 inventory slots onto the field. Cs_Ad's
 * reward calls BtnAct_Auto, which starts CrtAuto at Cs_Main's auto level, adds auto experience and
 * closes the auto popup. CrtAuto fills a gauge over the run. On each frame the field has room, it
 * picks the highest-valued free slot and starts CrtThrow, which flies a copy to a random point and
 * hands the slot to Cs_Cursor.FieldDrop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cs_Auto : MonoBehaviour
{
    public static Cs_Auto instance;

    public UISprite uiTimeGage;
    public UISprite uiAd;
    public GameObject pfAuto;
    public UILabel lbAuto;
    public bool blAuto;
	// Start is called before the first frame update
	void Start()
    {
        instance = this;
    }

    /// <summary>
    /// Experience grows only below level 5, and a level-up needs level×10 uses: 10 at level 1, 40
    /// at level 4, so reaching 5 takes 100 uses in all.
    /// </summary>
    public void BtnAct_Auto()
    {

        StartCoroutine(CrtAuto(Cs_Main.instance.inAutoLv));
        if(Cs_Main.instance.inAutoLv<5)
        {
            Cs_Main.instance.inAutoExp = Cs_Main.instance.inAutoExp+1;

            if (Cs_Main.instance.inAutoExp >= Cs_Main.instance.inAutoLv * 10)
            { 
                Cs_Main.instance.inAutoLv = Cs_Main.instance.inAutoLv+1;
                Cs_Main.instance.inAutoExp = 0;
                PlayerPrefs.SetInt("al", Cs_Main.instance.inAutoLv);
            }
            
            PlayerPrefs.SetInt("ax", Cs_Main.instance.inAutoExp);
            PlayerPrefs.Save();
        }
        Cs_Main.instance.goPnAuto.SetActive(false);
        Cs_Main.instance.blPopup = false;
    }

    IEnumerator CrtThrow(GameObject goSlot)
    {
        Vector3 v3Now = goSlot.transform.position;
        Vector3 v3Target = new Vector3(Random.Range(-300f, 300f), Random.Range(-240f, 240f), 0);

        GameObject goAuto = Instantiate(pfAuto, Cs_Cursor.instance.tfField);
        goAuto.GetComponent<UISprite>().spriteName = goSlot.GetComponent<Cs_TopSlot>().tdSlot.stSpriteName;

        goAuto.transform.position = v3Now;
        goSlot.GetComponent<Cs_TopSlot>().PickUp();
        TweenPosition.Begin(goAuto, 0.2f, v3Target);

        // Waits just under the 0.2 s tween, then returns the field slot reserved in CrtAuto before
        // FieldDrop.
        yield return new WaitForSeconds(0.19f);

        goSlot.GetComponent<Cs_TopSlot>().blMoving = false;
        Cs_Main.instance.inFieldNow--;
        Cs_Main.instance.lbField.text = Cs_Main.instance.inFieldNow + "/" + Cs_Main.instance.inFieldMax;
        Cs_Cursor.instance.FieldDrop(goSlot, Vector3.zero, goSlot.GetComponent<Cs_TopSlot>().tdSlot, goAuto.transform);

        Destroy(goAuto);
    }

    /// <summary>
    /// Counts down by starting itself again each second. Time 120 shows 1:59 first, "0#" pads
    /// seconds to two digits, and at 0 the label returns to AUTO.
    /// </summary>
    IEnumerator CrtTimer(float time)
    {
        time -= 1;
        if (time > 0)
        {
            int inMin = (int)time / 60;
            float flSec = time % 60;
            lbAuto.text = inMin + ":" + flSec.ToString( "0#" );
        }
        else
        {
            lbAuto.text = "AUTO";
            yield break;
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(CrtTimer(time));
    }

    public IEnumerator CrtAuto(int inAutoLv)
    {
        blAuto = true;
        uiAd.gameObject.SetActive(false);
        // Run length is 120 seconds per auto level: 120 s at level 1, 600 s at level 5.
        float flTimerMax = 60 * inAutoLv * 2;
        float flTimerNow = 0;
        StartCoroutine(CrtTimer(flTimerMax));
        while (flTimerNow < flTimerMax)
        {
            flTimerNow += Time.deltaTime;
            uiTimeGage.fillAmount = flTimerNow / flTimerMax;

            yield return null;

            if (Cs_Main.instance.inFieldNow < Cs_Main.instance.inFieldMax)
            {
                GameObject goSlot = null;
                int inMaxLv = 0;
                // Strictly greater keeps the lowest index on ties, and a slot whose saved value is
                // 0 is never chosen.
                for (int i = 0; i < 15; i++)
                { 
                    if(PlayerPrefs.GetInt("inven" + i) > inMaxLv&&
                        !GameObject.Find("inven" + i).GetComponent<Cs_TopSlot>().blRunning &&
                        !GameObject.Find("inven" + i).GetComponent<Cs_TopSlot>().blLock)
                    {
                        inMaxLv = PlayerPrefs.GetInt("inven" + i);
                        goSlot = GameObject.Find("inven" + i);
                    }
                }

                if (goSlot != null && !goSlot.GetComponent<Cs_TopSlot>().blRunning)
                {
                    // The field count and the slot flags are set together, so the next frame's
                    // scan skips this slot and sees the reduced room.
                    Cs_Main.instance.inFieldNow++;
                    Cs_Main.instance.lbField.text = Cs_Main.instance.inFieldNow + "/" + Cs_Main.instance.inFieldMax;
                    goSlot.GetComponent<Cs_TopSlot>().blRunning = true;
                    goSlot.GetComponent<Cs_TopSlot>().blMoving = true;

                    StartCoroutine(CrtThrow(goSlot));
                }
            }
        }
        uiAd.gameObject.SetActive(true);
        lbAuto.text = "AUTO";
        blAuto = false;
    }
}
