/*
 * Handles the in-level buttons for pausing, resuming, restarting, returning to the menu or level
 * selection, and closing hint windows, playing a click sound and showing interstitial ads along
 * the way. Its static ins, set in Start, lets GameController open the native panel from its
 * level-up and fail coroutines.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class GuiControl : MonoBehaviour
{

    public AudioClip btn_Sound;
    public GameObject pausWindow;
    public GameObject hintWindow;
    public GameObject TimeHint;
    public GameObject nativePnl;

    public static GuiControl ins;

    private GameController _controller;
    // Use this for initialization
    void Start()
    {
        // Ins is valid only after this Start has run; GameController reaches it only after its
        // coroutine waits.
        ins = this;
        _controller = FindObjectOfType(typeof(GameController)) as GameController;
        nativePnl.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
    public void MainMenu()
    {
        PlaySound();
        SceneManager.LoadScene("Main Menu");
        nativePnl.SetActive(false);
        AdsSequence.instance.ShowInterstitialAds(2);
    }

    public void Restart()
    {
        AdsSequence.instance.ShowInterstitialAds(1);
        PlaySound();
        // Reloads the current scene; the time scale is reset because it survives the reload and a
        // pause leaves it near zero.
        Application.LoadLevel(Application.loadedLevel);
        nativePnl.SetActive(false);
        Time.timeScale = 1;
    }
    public void HomeButton()
    {
        PlaySound();
        AdsSequence.instance.ShowInterstitialAds(1);
        SceneManager.LoadScene("Main Menu");
        nativePnl.SetActive(false);
    }
    public void Rate()
    {
        PlaySound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.train.impossible");
    }
    public void PlaySound()
    {
        AudioSource.PlayClipAtPoint(btn_Sound, transform.position);
    }
    public void lavelSlection()
    {
        AdsSequence.instance.ShowInterstitialAds(0);
        LevelManger.ins.LevelCompleted(3);
        SceneManager.LoadScene("LevelSelection");
        nativePnl.SetActive(false);
    }

    public void Pause()
    {
        PlaySound();
        pausWindow.SetActive(true);
        nativePnl.SetActive(true);
        // The coroutine lowers the time scale only after yielding once, so the window and panel
        // are shown at normal speed first.
        StartCoroutine(PausWindow_Cor());
    }
    public void Resume()
    {
        // Undoes the near-zero scale set by PausWindow_Cor.
        Time.timeScale = 1;
        PlaySound();
        AdsSequence.instance.ShowInterstitialAds(1);
        pausWindow.SetActive(false);
        nativePnl.SetActive(false);
        NativeAdScene.ins.OnDestroy();
    }

    public void HintWindow_remove()
    {
        PlaySound();
        hintWindow.SetActive(false);
        AdsSequence.instance.ShowInterstitialAds(0);
    }


    public void TimeHintWindow_remove()
    {
        PlaySound();
        TimeHint.SetActive(false);
    }

    IEnumerator PausWindow_Cor()
    {
        pausWindow.SetActive(true);
        yield return new WaitForSeconds(0f);
        Time.timeScale = 0.0001f;
    }
}
