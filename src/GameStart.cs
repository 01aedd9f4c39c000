/*
 * Drives the main menu: its four buttons appear one after another, the native panel opens after
 * three seconds, and Escape or the exit button leads through a rate window and then an exit
 * window, with interstitial ads shown on some choices. Play loads the level selection scene, and
 * the volume button mutes or restores all audio through AudioListener.volume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ZenFulcrum.Track;

public class GameStart : MonoBehaviour
{
    public GameObject RateWind, ExitWind;
    public GameObject NativePnl;
    public GameObject VolumeButton;
    public Sprite VolumeOff, VolumeOnB;
    public AudioClip Sound_Touch;
    private bool VolumeTrig;
    public Button rate;
    public Button vol;
    public Button mor;
    public Button exit;
    public Camera cam;

    // Use this for initialization
    void Start()
    {
        mor.gameObject.SetActive(false);
        NativePnl.gameObject.SetActive(false);
        vol.gameObject.SetActive(false);
        rate.gameObject.SetActive(false);
        exit.gameObject.SetActive(false);
        StartCoroutine(ButtonDely_Cor());
        // Restores normal time, since the pause screens leave the scale near zero and both the
        // button reveal and the Invoke below run on scaled time.
        Time.timeScale = 1f;
        VolumeTrig = true;
        ExitWind.SetActive(false);

        int scoreToAdd = PlayerPrefs.GetInt("TotalScore");

        // Calls nativeActive by name after 3 s of scaled time.
        Invoke("nativeActive", 3f);
    }
    public void nativeActive()
    {
        NativePnl.SetActive(true);
    }

    public void PlaySound()
    {
        AudioSource.PlayClipAtPoint(Sound_Touch, transform.position);
    }

    void Update()
    {
        // Exit runs once for each press of Escape (the Android back button).
        if (Input.GetKeyDown(KeyCode.Escape))
            Exit();
    }

    public void PlayLevel()
    {
        PlaySound();
        // The scene load completes after this frame, so the lines below still run in this menu.
        SceneManager.LoadScene("LevelSelection");
        AdsSequence.instance.ShowInterstitialAds(0);
        NativePnl.SetActive(false);
        NativeBannerAdScene.ins.OnDestroy();
    }

    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.train.impossible");
    }

    public void More()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio+Games");
    }

    public void Exit()
    {
        PlaySound();
        RateWind.SetActive(true);
    }

    /// <summary>
    /// Rate Later swaps the rate window for the exit window, where ExitNow quits and ExitLater just
    /// closes it.
    /// </summary>
    public void RateLater()
    {
        PlaySound();
        RateWind.SetActive(false);
        ExitWind.SetActive(true);
        AdsSequence.instance.ShowInterstitialAds(2);
    }
    public void RateNow()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.train.impossible");
        ExitWind.SetActive(false);
    }
    public void ExitNow()
    {
        PlaySound();
        Application.Quit();

    }
    public void ExitLater()
    {
        PlaySound();
        ExitWind.SetActive(false);
        AdsSequence.instance.ShowInterstitialAds(1);
    }

    /// <summary>
    /// VolumeTrig starts true in Start, so the first press mutes and shows the off sprite, and the
    /// next press restores volume 1.
    /// </summary>
    public void Volume_Button()
    {
        PlaySound();
        VolumeTrig = !VolumeTrig;
        if (VolumeTrig)
        {
            AudioListener.volume = 1;
            VolumeButton.GetComponent<Image>().sprite = VolumeOnB;
        }
        else
        {
            AudioListener.volume = 0;
            VolumeButton.GetComponent<Image>().sprite = VolumeOff;
        }

    }

    /// <summary>
    /// Reveals the buttons 0.5 s apart: volume at once, rate at 0.5 s, more at 1 s and exit at 1.5
    /// s.
    /// </summary>
    IEnumerator ButtonDely_Cor()
    {
        vol.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        rate.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        mor.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        exit.gameObject.SetActive(true);
    }

    IEnumerator CamWait_Cor()
    {

        yield return new WaitForSeconds(20f);
    }
}
