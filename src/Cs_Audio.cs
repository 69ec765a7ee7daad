/*
 * Plays one-shot sound effects through the AudioSource on the same object; the drag and crush
 * sounds each pick one of two clips at random.
 */
using UnityEngine;

public class Cs_Audio : MonoBehaviour
{
    /// <summary>
    /// Set in Start; callers that run before then see null.
    /// </summary>
    public static Cs_Audio instance;
    public AudioSource AudioSource;

    public AudioClip acGold;
    public AudioClip acPopup;
    public AudioClip acBuy;
    public AudioClip acOpen;
    public AudioClip acMerge;
    public AudioClip acDrag0;
    public AudioClip acDrag1;
    public AudioClip acCrush0;
    public AudioClip acCrush1;

    // Start is called before the first frame update
    void Start()
    {
        AudioSource = this.GetComponent<AudioSource>();
        instance = this;
    }

    public void AudioGold()
    {
        AudioSource.PlayOneShot(acGold);
    }

    public void AudioPopup()
    {
        AudioSource.PlayOneShot(acPopup);
    }

    public void AudioBuy()
    {
        AudioSource.PlayOneShot(acBuy);
    }

    public void AudioOpen()
    {
        AudioSource.PlayOneShot(acOpen);
    }

    // 합성,완성
    public void AudioMerge()
    {
        AudioSource.PlayOneShot(acMerge);
    }

    public void AudioDrag()
    {
        // The integer Random.Range excludes its upper bound, so this yields 0 or 1 with equal
        // odds.
        switch (Random.Range(0, 2))
        {
            case 0:
                AudioSource.PlayOneShot(acDrag0);
                break;

            case 1:
                AudioSource.PlayOneShot(acDrag1);
                break;
        }
    }

    public void AudioCrush()
    {
        switch (Random.Range(0, 2))
        {

            case 0:
                AudioSource.PlayOneShot(acCrush0);
                break;

            case 1:
                AudioSource.PlayOneShot(acCrush1);
                break;
        }
    }
}
