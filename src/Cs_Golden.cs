using System.Collections;
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// The golden top on the field. Tapped, it pays a level-up's worth of gold and is counted as "gdt";
/// untapped, it is gone after 30 seconds, as uiTimer shows.
/// </summary>
public class Cs_Golden : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(CrtGolden());
    }

    IEnumerator CrtGolden()
    {
        yield return new WaitForSeconds(30);
        Destroy(gameObject);
    }

    void OnClick()
    {
        Cs_Main.instance.GoldGain((int)(Mathf.Pow(Cs_Main.instance.inLv, 5) * 3), 0);
        Cs_Audio.instance.AudioGold();

        Cs_Main.instance.inGoldenTop++;
        PlayerPrefs.SetInt("gdt", Cs_Main.instance.inGoldenTop);
        PlayerPrefs.Save();
        Cs_Achievement.instance.Achiv4(Cs_Main.instance.inGoldenTop);

        FirebaseAnalytics.LogEvent("act_golden");
        Destroy(gameObject);
    }
}
