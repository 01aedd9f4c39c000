/*
 * Drives the player's cart along ZenFulcrum tracks. Each frame it turns the acceleration and brake
 * sliders into target speeds on every Track in the scene, updates the speed readouts, and reacts
 * when the cart first reaches a level's stop, subway, turn or yacht-check track. Per-level arrays
 * are indexed with indexLevel - 1, read from PlayerPrefs in Start. Trigger callbacks handle
 * falling off a track end, speed warnings, stop zones, crashes and stations, and report failures
 * to the GameController found in Start. Shared flags such as canControll and emergencyBrackNow are
 * set by trigger callbacks, coroutines and public methods, and read by Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using ZenFulcrum.Track;

public class TrainController : MonoBehaviour
{
    /// <summary>
    /// The TrackCart on this same object, assigned in Start.
    /// </summary>
    [Header("Settings :")]
    [Space]
    TrackCart playerTrain;
    /// <summary>
    /// Track the cart was on in the previous Update, so arrival on a track is detected only on the
    /// first frame there.
    /// </summary>
    Track lastTrack;

    public bool BehJao;

    //controlls
    public bool canControll = true;
    public Slider acceleration_slider;
    public Slider brake_slider;

    //parking Bar
    public GameObject p_barBas;
    public Image p_bar;
    public Image acc_img;

    public Image acc_baseImg;
    public Image speed_Warning;
    public Text speed;
    public Text speed2;
    public Text speedLmt2;
    public Text speedLmt_txt;

    Rigidbody playerRB;

    [Header("UI :")]
    [Space]
    public Button turn;
    /// <summary>
    /// Per-level track arrays, indexed by indexLevel - 1, so level 3 reads element 2; each needs an
    /// entry for every playable level.
    /// </summary>
    public Track[] _stopTracks;

    public Track[] _CruntTrack;
    public Track[] _NextTracks;

    public Track[] _checkTracks;

    public Track[] _yachtCheckTrack;

    [Header("Train Speed :")]
    [Space]
    public float AccelerationSpeed;
    /// <summary>
    /// Added to the brake target speed. It starts at 2 and drops to 0 when a Brake_cor started by
    /// Update finishes two seconds later.
    /// </summary>
    float b_decreasFac = 2f;
    public float BrakeSpeed;

    public float curruntSpeed;
    /// <summary>
    /// Grows by 0.01 each controlled frame while the acceleration slider is above 0.4, and resets
    /// to 0 at or below it.
    /// </summary>
    float a_incressFac;
    public float maxSpeed = 40f;
    public float failCheck;
    public float timeCheck;

    public float BrakeTimer;
    /// <summary>
    /// Start reads this with indexLevel - 1, so it must hold at least indexLevel entries.
    /// </summary>
    public int[] speedLimits;
    //Cameras
    [Header("Camera :")]
    [Space]
    public Camera mainCam;
    public Camera frontCam;
    public Camera subwaycam;
    public int counter;
    bool yes = true;
    public int indexLevel;
    public GameObject[] dropP;

    bool notMatch;
    public bool trainStoped;
    public bool levelup;
    public bool levelfail;
    public bool emergencyBrackNow;
    public bool saryBehGay;
    public bool thlyUtro;

    bool no = false;
    AudioSource audioSource;
    public AudioClip trinTurn_music;
    public AudioClip warning_music;
    public Transform m_TrainSound;

    //taking components of train and tracks
    public TrackCart[] _train;
    GameController _controller;
    [Header("Level Items")]
    [Space]
    public Track[] _totalTrack;

    string s_station = "Station";
    string e_station = "eStation";
    string fall_Out = "Fall";
    string warning = "Warning";

    public Track _subwayPoint;
    public GameObject Explosion;
    public GameObject fire;

    followWayPoint[] yachts;

    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        // Must be at least 1: GetInt returns 0 for a missing key, and every per-level lookup would
        // then use index -1 and throw.
        indexLevel = PlayerPrefs.GetInt("LevelNumber");

        // The doors open after 4 s, which also frees the rigidbody; BehJao is set 2 s after that.
        StartCoroutine(doorOpen_cor(4.0f, 2.0f));

        _controller = FindObjectOfType(typeof(GameController)) as GameController;
        yachts = FindObjectsOfType(typeof(followWayPoint)) as followWayPoint[];

        // Begins on the front camera with the driving controls hidden.
        CameraSwithch(false, true, false);

        _totalTrack = FindObjectsOfType(typeof(Track)) as Track[];
        _train = FindObjectsOfType(typeof(TrackCart)) as TrackCart[];

        playerTrain = GetComponent<TrackCart>();

        playerRB = GetComponent<Rigidbody>();

        // no is false, so the speed warning starts hidden.
        speed_Warning.gameObject.SetActive(no);

        audioSource = GetComponent<AudioSource>();
        // Engine sound stays off until Update sees the acceleration slider above 0.3.
        m_TrainSound.GetComponent<AudioSource>().enabled = false;

        speedLmt_txt.text = speedLimits[indexLevel - 1].ToString() + " kmp";
        speedLmt2.text = speedLimits[indexLevel - 1].ToString() + " kmp";
    }

    // Update is called once per frame
    void Update()
    {
        acc_img.fillAmount = acceleration_slider.value;

        if (saryBehGay)
        {
            CameraSwithch(true, false, true);
            saryBehGay = false;
        }

        // While the emergency brake is on, every track's targets are zeroed each frame. The cart
        // is pushed back until its speed falls below 1 and then stopped. After 2 s it is stopped
        // outright. BrakeTimer is reset only by EmergencyBrakeExit.
        if (emergencyBrackNow)
        {
            BrakeTimer += Time.deltaTime;
            foreach (var t in _totalTrack)
            {
                t.acceleration.targetSpeed = 0;
                t.brakes.targetSpeed = 0;
            }
            playerRB = GetComponent<Rigidbody>();
            if (playerRB.velocity.magnitude >= 1)
            {
                // Vector3.back is world -Z, not the train's own backward direction.
                playerRB.AddForce(Vector3.back * 5.0f);
            }
            else
            {
                playerRB.velocity = Vector3.zero;
                acceleration_slider.value = 0;
                brake_slider.value = 0;
            }
            if (BrakeTimer >= 2.0f)
            {
                playerRB.velocity = Vector3.zero;
                acceleration_slider.value = 0;
                brake_slider.value = 0;
            }
        }

        // The stop and subway tracks act once, on the frame the cart arrives on them.
        if (playerTrain._currentTrack == _stopTracks[indexLevel - 1] && playerTrain._currentTrack != lastTrack)
        {
            EmergencyBrakeEnter();
            CameraSwithch(false, true, false);
            StartCoroutine(drop_cor(4.0f));
        }
        if (playerTrain._currentTrack == _subwayPoint && playerTrain._currentTrack != lastTrack)
        {
            StartCoroutine(SubWayScene_cor(5.0f));
        }
        lastTrack = playerTrain._currentTrack;

        // A negative dot product means the cart is moving against its facing, so its velocity is
        // zeroed to stop it rolling backwards.
        float forwardDotProduct = Vector3.Dot(transform.forward, playerRB.velocity);
        if (forwardDotProduct < 0.0f)
        {

            playerRB.velocity = Vector3.zero;

        }
        if (canControll)
        {
            if (acceleration_slider.value <= 0.4f)
            {
                a_incressFac = 0;
            }
            else
            {
                a_incressFac += 0.01f;
            }

            // Every track gets the same targets, so the cart responds the same whichever track it
            // is on. Example: slider 0.5, AccelerationSpeed 20 and a_incressFac 0.03 give a target
            // of 10.03.
            foreach (var t in _totalTrack)
            {
                //for fast acceleration  cabin

                t.acceleration.targetSpeed = acceleration_slider.value * AccelerationSpeed + a_incressFac;

                //brakes acceration cabin
                t.brakes.targetSpeed = brake_slider.value * BrakeSpeed + b_decreasFac;

                // Holds the target before the maxSpeed clamp below, so the readout and the clamp
                // check see the unclamped value.
                curruntSpeed = t.acceleration.targetSpeed;

                if (acceleration_slider.value > 0.3f)
                {
                    m_TrainSound.GetComponent<AudioSource>().enabled = true;
                }

                // The speed shows only while the brake slider is above 0.1 and the level has not
                // failed; otherwise it reads 0.
                if (brake_slider.value > 0.1f && !levelfail)
                {
                    // Shown as three times the target and capped at maxSpeed * 2.5. With maxSpeed
                    // 40, a target of 30 shows 90, while 35 gives 105 and shows 100.
                    speed.text = Mathf.FloorToInt(curruntSpeed * 3) + " kmp";
                    speed2.text = Mathf.FloorToInt(curruntSpeed * 3) + "";
                    if (curruntSpeed * 3 >= maxSpeed * 2.5f)
                    {
                        speed.text = Mathf.FloorToInt(maxSpeed * 2.5f) + " kmp";
                        speed2.text = Mathf.FloorToInt(maxSpeed * 2.5f) + "";
                    }
                }
                else
                {
                    speed.text = 0 + " kmp";
                    speed2.text = "0";

                }

                // Only the track's target is clamped, not curruntSpeed.
                if (curruntSpeed > maxSpeed)
                {
                    t.acceleration.targetSpeed = maxSpeed;
                }
                else if (brake_slider.value == 0)
                {
                    // Starts another Brake_cor on every track loop of every frame this branch is
                    // taken.
                    StartCoroutine(Brake_cor(2.0f));
                }
            }
        }




        // Checks every cart in the scene, not just the player's. The turn button is shown on the
        // listed levels when a cart is on that level's current track, and WaitForTurnBtn_cor hides
        // it again.
        foreach (var t in _train)//are we going to turn in right direction
        {
            if (t._currentTrack == _CruntTrack[indexLevel - 1])
            {
                switch (indexLevel)
                {
                    case 1: case 3: case 5: case 6: case 9: case 10:
                        turn.gameObject.SetActive(true);
                        break;
                }
            }

            // On the listed levels, a cart reaching the yacht-check track lets every yacht start
            // following its waypoints.
            if (t._currentTrack == _yachtCheckTrack[indexLevel - 1])
            {
                switch (indexLevel)
                {
                    case 1: case 2: case 4: case 5: case 6: case 8: case 9:
                        foreach (var yacht in yachts)
                        {
                            yacht.canFollow = true;
                        }
                        break;

                }
            }
        }
    }
    /// <summary>
    /// Links the level's check track to its next track so the cart takes that branch. The button is
    /// hidden and levelfail cleared 2 s later.
    /// </summary>
    public void TakeTurn()
    {
        _checkTracks[indexLevel - 1]._nextTrack = _NextTracks[indexLevel-1];
        StartCoroutine(WaitForTurnBtn_cor(2.0f));
    }
    IEnumerator WaitForTurnBtn_cor(float _time)
    {
        yield return new WaitForSeconds(_time);
        turn.gameObject.SetActive(false);
        levelfail = false;
    }

    /// <summary>
    /// Releases constraints set by station, stop, crash or coroutine freezes.
    /// </summary>
    public void OnAccelerationSliderDrag()
    {
        playerRB.constraints = RigidbodyConstraints.None;
    }
    void OnTriggerEnter(Collider trig)
    {
        //for train when it reachs  to end of tracks
        for (int i = 0; i < _totalTrack.Length; i++)
        {
            // On a Fall trigger the level fails if any track in the scene has no next track. The
            // break ensures LevelFail is called at most once.
            if (trig.gameObject.tag == fall_Out)
            {
                if (_totalTrack[i]._nextTrack == null)
                {
                    m_TrainSound.GetComponent<AudioSource>().enabled = false;
                    canControll = no;
                    speed.text = 0 + " kmp";
                    speed2.text = "0";
                    Controlls_Active(no);
                    _controller.LevelFail(yes, 4.0f);
                    break;
                }
            }

        }

        //Speed limit
        if (trig.gameObject.tag == warning)
        {
            StartCoroutine(SpeedWarning_cor(2.0f));
        }

        // The cart is pushed back and all targets and sliders are zeroed now; trainStop_cor does
        // the rest.
        if (trig.gameObject.tag == "stop")
        {
            // After 1 s the train is frozen and the stop trigger it entered is hidden. levelup is
            // then set.
            playerRB.AddForce(Vector3.back * 200);
            StartCoroutine(trainStop_cor(1f, trig.gameObject));
            foreach (var t in _totalTrack)
            {
                t.acceleration.targetSpeed = 0;
                t.brakes.targetSpeed = 0;
                acceleration_slider.value = 0;
                brake_slider.value = 0;
            }
            canControll = false;
            Controlls_Active(false);

        }

       
        // Hitting a yacht or sign shows the subway camera, hides both driving cameras and the
        // controls, and fails the level. TrainCrash calls LevelFail(true, 4) before the
        // LevelFail(false, 3) call below.
        if (trig.gameObject.tag == "yacht" || trig.gameObject.tag == "sign")
        {
            mainCam.gameObject.SetActive(false);
            subwaycam.gameObject.SetActive(true);
            CameraSwithch(false, false, false);
            print("level fail");
            levelfail = true;
            TrainCrash(true);
            _controller.LevelFail(false, 3f);
            speed.text = "0";
            speed2.text = "0";
        }
      
    }
    void OnTriggerStay(Collider trig)
    {
        // Runs every physics step while inside the end station: sound off, control removed,
        // rigidbody frozen and all targets zeroed.
        if (trig.gameObject.tag == e_station)
        {
            m_TrainSound.GetComponent<AudioSource>().enabled = false;
            canControll = false;
            GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            foreach (var t in _totalTrack)
            {
                t.acceleration.targetSpeed = 0;
                t.brakes.targetSpeed = 0;
            }
        }
    }
    void OnTriggerExit(Collider trig)
    {
        if (trig.gameObject.tag == s_station)
        {
            // Leaving the station before the parking bar is full resets and hides the bar and
            // clears trainStoped.
            if (p_bar.fillAmount != 1)
            {
                ParkingBar_status(0f);
                p_barBas.SetActive(no);
                trainStoped = false;
            }
        }
    }
    /// <summary>
    /// The parameters shadow the camera fields, hence this. Every call also resets the local scale
    /// to (1, 1, 0.5).
    /// </summary>
    public void CameraSwithch(bool mainCam, bool frontCam, bool controllsActive)
    {
        transform.localScale = new Vector3(1.0f, 1.0f, 0.5f);

        this.mainCam.gameObject.SetActive(mainCam);
        this.frontCam.gameObject.SetActive(frontCam);

        Controlls_Active(controllsActive);
        print("contolls active here  :" + controllsActive);

    }
    //for  controllng meter
    public void Controlls_Active(bool status)
    {
        _controller.Controlls(status);
    }
    void ParkingBar_status(float fillAmount)
    {
        p_bar.fillAmount = fillAmount;
    }
    /// <summary>
    /// Sets the extra brake term to 0 after the delay.
    /// </summary>
    IEnumerator Brake_cor(float _time)
    {
        yield return new WaitForSeconds(_time);
        b_decreasFac = 0;
    }

    /// <summary>
    /// Plays the warning sound and shows the warning image for _time seconds.
    /// </summary>
    IEnumerator SpeedWarning_cor(float _time)
    {
        audioSource.PlayOneShot(warning_music);
        speed_Warning.gameObject.SetActive(true);
        yield return new WaitForSeconds(_time);
        speed_Warning.gameObject.SetActive(false);
    }
    /// <summary>
    /// Toggles only the acceleration base image, not the GameController's controls.
    /// </summary>
    public void controlls_inActive(bool status)
    {
        acc_baseImg.gameObject.SetActive(status);
    }
    /// <summary>
    /// Update then runs the braking sequence and skips slider control.
    /// </summary>
    public void EmergencyBrakeEnter()
    {
        canControll = false;
        emergencyBrackNow = true;
    }
    /// <summary>
    /// Restores slider control and unfreezes the rigidbody.
    /// </summary>
    public void EmergencyBrakeExit()
    {
        BrakeTimer = 0;
        canControll = true;
        emergencyBrackNow = false;
        playerRB.constraints = RigidbodyConstraints.None;
    }
    /// <summary>
    /// Freezes the cart and reports a level failure even when status is false; status only shows or
    /// hides the explosion and fire.
    /// </summary>
    public void TrainCrash(bool status)
    {
        Explosion.SetActive(status);
        fire.SetActive(status);
        playerRB.constraints = RigidbodyConstraints.FreezeAll;
        _controller.LevelFail(true, 4.0f);

    }
    /// <summary>
    /// After the delay the cart is frozen, the stop trigger it entered is disabled and levelup is
    /// set.
    /// </summary>
    IEnumerator trainStop_cor(float _time, GameObject trig)
    {
        yield return new WaitForSeconds(_time);
        playerRB.constraints = RigidbodyConstraints.FreezeAll;
        trig.SetActive(false);
        levelup = true;
    }
    /// <summary>
    /// Like SpeedWarning_cor, but for any given object.
    /// </summary>
    IEnumerator warning_cor(float offTime, GameObject warningToShow)
    {
        audioSource.PlayOneShot(warning_music);
        warningToShow.SetActive(true);
        yield return new WaitForSeconds(offTime);
        warningToShow.SetActive(false);
    }
    /// <summary>
    /// Sets "B open" on every child animator, then frees the rigidbody.
    /// </summary>
    IEnumerator doorOpen_cor(float doorTime, float sitTime)
    {
        yield return new WaitForSeconds(doorTime);
        foreach (var animator in GetComponentsInChildren<Animator>())
        {
            animator.SetBool("B open", true);
        }
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        yield return new WaitForSeconds(sitTime);
        BehJao = true;
        print("controlls 1");
    }
    /// <summary>
    /// Reads the last passenger's isSit once into a local and waits on that value before switching
    /// to the main camera with controls.
    /// </summary>
    IEnumerator controllsActive_cor()
    {
        bool isSit = _controller._levels[indexLevel - 1].GetComponentInChildren<LastPassenger>().isSit;
        print("controlls 2" + isSit);
        yield return new WaitUntil(() => isSit);
        CameraSwithch(true, false, true);

    }
    /// <summary>
    /// After the delay the first drop object appears and thlyUtro is set; levelup follows 3 s
    /// later.
    /// </summary>
    IEnumerator drop_cor(float _time)
    {
        yield return new WaitForSeconds(_time);
        dropP[0].SetActive(true);
        thlyUtro = true;
        yield return new WaitForSeconds(3.0f);
        levelup = true;
    }
    /// <summary>
    /// Shows the subway camera in place of the main camera for _time seconds.
    /// </summary>
    IEnumerator SubWayScene_cor(float _time)
    {
        mainCam.gameObject.SetActive(false);
        subwaycam.gameObject.SetActive(true);
        yield return new WaitForSeconds(_time);
        mainCam.gameObject.SetActive(true);
        subwaycam.gameObject.SetActive(false);
    }
  
    /// <summary>
    /// After the delay the rigidbody is frozen for 2 s, then all constraints are cleared.
    /// </summary>
    IEnumerator stop_cor(float _time)
    {
        yield return new WaitForSeconds(_time);
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        print(" constrints");
        yield return new WaitForSeconds(2);
        print("after");
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        print("no constrints");
    }
}
