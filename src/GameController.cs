/*
 * Runs one level of the train game: Awake reads the saved player and level numbers and places the
 * player train, Start shows the matching level, puts every TrackCart on its starting track and
 * loads the time limit, and Update counts that time down while watching the trains. The saved
 * level number is 1-based and indexes five parallel inspector arrays, so each needs one entry per
 * level. Running out of time fails the level through LevelFail, while any TrainController raising
 * levelup starts LevelUp_cor, which adds the level reward to the stored total.
 */
using ZenFulcrum.Track;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    public GameObject _PlayerTrain;
    public GameObject[] _trainPos;
    public GameObject[] _stations;
    public GameObject[] _levels;
    public Track[] startingTracks;
    private TrackCart[] completeActiveTrain;
    /// <summary>
    /// 1-based level number from PlayerPrefs; index minus 1 picks the entry in _trainPos,
    /// stationText, startingTracks, _levels and mytime, so it must be at least 1 and within every
    /// one of those arrays.
    /// </summary>
    [HideInInspector]
    public int indexLevel;
    public int cruntLevel;
    public int playerindex;
    public int[] mytime;
    public Text timeText;
    /// <summary>
    /// Seconds left in the level, seeded from mytime in Start and decreased inside convertToHHMMSS.
    /// </summary>
    [HideInInspector]
    public float interval;
    [HideInInspector]
    public float sec;
    public int lavelScore;
    public int totalScore;
    public string[] stationText;
    public Text staionTextBar;
    public Text scoreMenu;
    public Text lavelUpScore;
    public Text levelFailScore;
    public Canvas LevelUpCanvas;
    public Canvas LevelFailCanvas;
    public Canvas pauseCanvas;
    public Button pause_Btn;
    private TrainController[] _train;
    private bool levelup;
    private bool levelFail;
    public GameObject trainControlls;
    public GameObject Dashbord;
    private AudioSource audioSource;
    public AudioClip levelUpMusic;
    public AudioClip levelFailMusic;
    public AudioClip trainHorn;
    public Camera[] cams;
    private int camCounter;
    private bool m_cam;
    public Button cm1;
    public Button cm2;

    int p_score = 120;

    void Awake()
    {
        // A level number must be stored before this scene loads: GetInt gives 0 for an absent key,
        // and 0 - 1 is not a valid array index.
        playerindex = PlayerPrefs.GetInt("PlayerIndex");
        indexLevel = PlayerPrefs.GetInt("LevelNumber");
        _PlayerTrain.transform.position = _trainPos[indexLevel - 1].transform.position;
        _PlayerTrain.transform.rotation = _trainPos[indexLevel - 1].transform.rotation;
    }

    void Start()
    {
        _PlayerTrain.SetActive(true);
        staionTextBar.text = stationText[indexLevel - 1];

        // The player train is activated just above because FindObjectsOfType returns only active
        // objects, so its carts are included here.
        completeActiveTrain = (TrackCart[])FindObjectsOfType(typeof(TrackCart));

        foreach (TrackCart cart in completeActiveTrain)
        {
            cart._currentTrack = startingTracks[indexLevel - 1];
        }

        for (int i = 0; i < _levels.Length; i++)
        {
            _levels[i].SetActive(false);
        }
        _levels[indexLevel - 1].SetActive(true);

        _train = (TrainController[])FindObjectsOfType(typeof(TrainController));
        audioSource = GetComponent<AudioSource>();
        interval = mytime[indexLevel-1];

        LevelUpCanvas.gameObject.SetActive(false);
        LevelFailCanvas.gameObject.SetActive(false);
        totalScore = PlayerPrefs.GetInt("TotalScore");
        scoreMenu.text = totalScore.ToString();
        lavelScore = 1200;
    }

    void Update()
    {
        // Interval goes negative once convertToHHMMSS subtracts past zero; clamping it to 0 means
        // neither branch runs on later frames, so the failure is started only once.
        if (interval < 0)
        {
            interval = 0;
            Controlls(false);
            LevelFail(true, 1f);
        }

        if (interval > 0)
        {
            // The clock text, and with it the countdown inside convertToHHMMSS, advances only
            // while the level is neither won nor failed.
            if (!levelup && !levelFail)
            {
               timeText.text = convertToHHMMSS(interval);
            }
            foreach (TrainController train in _train)
            {
                // LevelUp_cor sets levelup before its first yield, so the coroutine starts only
                // once even when several trains report completion in the same frame.
                if (train.levelup && !levelup)
                {
                    StartCoroutine(LevelUp_cor(3f));
                }
            }
        }

    }

    /// <summary>
    /// Formats the seconds it is given as [HH:]MM:SS and also subtracts this frame's deltaTime from
    /// interval, storing its floor in sec; the text shows the value from before the subtraction.
    /// Example: 125.4 gives secs 5.4, minutes 2, hours 0, so "02:05"; 3725 gives "01:02:05".
    /// </summary>
    public string convertToHHMMSS(float seconds)
    {


        interval -= Time.deltaTime;
        sec = Mathf.FloorToInt(interval);

        float secs = seconds % 60;
        float minutes = Mathf.Floor((seconds % 3600) / 60);
        float hours = Mathf.Floor(seconds / 3600);

        string hourText = hours != 0 ? DoubleDigitFormat((uint) hours) + ":" : string.Empty;
        string minuteText = minutes > 0 ? DoubleDigitFormat((uint) minutes) : "00";
        string secondText = (secs > 0 ? ":" + DoubleDigitFormat((uint)secs) : ":00");

        return hourText + minuteText + secondText;

    }

    /// <summary>
    /// Pads single digits with a leading zero: 7 becomes "07", while 12 stays "12".
    /// </summary>
    private string DoubleDigitFormat(uint value)
    {
        return (value > 9 ? "" : "0") + value;
    }

    /// <summary>
    /// Hides the controls, waits _time seconds, shows the native panel and level-up canvas, then
    /// after 1.5 s shows and saves the new total; every wait uses scaled time, so a pause holds it.
    /// </summary>
    public IEnumerator LevelUp_cor(float _time)
    {
        levelup = true;
        Controlls(false);
        yield return new WaitForSeconds(_time);
        GuiControl.ins.nativePnl.SetActive(true);
        LevelUpCanvas.gameObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        // The total adds lavelScore (1200 from Start) to the total read in Start, so saving it again
        // gives the same total.
        lavelUpScore.text = (totalScore + lavelScore).ToString();
        PlayerPrefs.SetInt("TotalScore", totalScore + lavelScore);
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Waits _timeToShow seconds before marking the level failed, then hides the pause button and
    /// each train's controls, and one second later shows the fail canvas with the total unchanged.
    /// </summary>
    IEnumerator LavelFaildCor(bool levelStatus, float _timeToShow)
    {
        yield return new WaitForSeconds(_timeToShow);
        levelFail = true;
        pause_Btn.gameObject.SetActive(false);
        foreach (TrainController train in _train)
        {
            train.controlls_inActive(false);
        }
        yield return new WaitForSeconds(1f);
        GuiControl.ins.nativePnl.SetActive(true);
        LevelFailCanvas.gameObject.SetActive(levelStatus);
        levelFailScore.text = totalScore.ToString();
        yield return new WaitForSeconds(1.5f);
    }

    public void Pause()
    {
        pauseCanvas.gameObject.SetActive(true);
        // The scale is set near zero rather than to zero, which halts motion in practice;
        // coroutines waiting on WaitForSeconds stall with it until something sets the scale back
        // to 1.
        Time.timeScale = 0.0001f;
    }

    IEnumerator CamFar_Cor()
    {
        yield return new WaitForSeconds(30f);

    }

    /// <summary>
    /// Controls hide at once, while the coroutine applies the rest after timeToShow seconds.
    /// </summary>
    public void LevelFail(bool levelStatus, float timeToShow)
    {
        StartCoroutine(LavelFaildCor(levelStatus, timeToShow));
        Controlls(false);
    }

    public void Controlls(bool Controlls_status)
    {
        trainControlls.SetActive(Controlls_status);
    }
	public void TrainHorn()
    {
		audioSource.PlayOneShot(trainHorn);
    }
    /// <summary>
    /// Shows the cams[0] view with the dashboard; cm1 and cm2 swap so only the button for the other
    /// view is visible, and frontCam is the exact mirror.
    /// </summary>
    public void minCam()
    {
        cams[0].gameObject.SetActive(true);
        cams[1].gameObject.SetActive(false);
        Dashbord.SetActive(true);
        cm1.gameObject.SetActive(false);
        cm2.gameObject.SetActive(true);
    }

    public void frontCam()
    {
        cams[0].gameObject.SetActive(false);
        cams[1].gameObject.SetActive(true);
        Dashbord.SetActive(false);
        cm1.gameObject.SetActive(true);
        cm2.gameObject.SetActive(false);
    }
}
