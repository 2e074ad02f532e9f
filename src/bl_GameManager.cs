/*
 * Runs one round of a ring-tapping game. After a countdown it puts a target mark at a random angle
 * on a ring, and each tap reaches Calculate, which scores a hit by its angular distance or starts
 * a mouse animation that costs a life. TimeOut treats an expired timer as a miss in the same way.
 * A life is only taken when the mouse tween finishes in DoDisappear, and running out of lives
 * leads to OnGameOver, which pays coins and shows the end panel. GameReStart repeats GameRun's
 * setup but keeps the score, and isPlaying gates taps, timeouts, rotation and play-time counting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json; 
using DG.Tweening;
using UnityEngine.Audio;

public class bl_GameManager : MonoBehaviour
{
    bl_AdManager Ad;
    #region Game Public Variables
    //These are the variables that alters the game parameters every time

    [Header("References")]
    [SerializeField]
    Animator CircleTimerAnim;
    [SerializeField]
    RectTransform MarksObject;
    [SerializeField]
    RectTransform MarksObjectBad;
    [SerializeField]
    RectTransform Circle;
    [SerializeField]
    Text ScoreText, MoveText, AudioText;
    [SerializeField]
    Image LifeImg;
    [SerializeField]
    GameObject FloatTextPrefab, ComboPrefab, CatchPerfectPrefab, SuccessPrefab, FailPrefab;
    [SerializeField]
    Transform InstancePanel;
    [SerializeField] AudioMixerSnapshot NormalSnap, MainMenuSnap;
    [SerializeField] AudioSource BackgroudSource, CatAudioSource, TapTypeSource;//Main, effects, taps
    [SerializeField] AudioClip GoodAudioClip, BadAudioClip, GameOverAudio, BackgroundAudio;
    [SerializeField] AudioClip[] TapSounds;
    [SerializeField] GameObject gameEndPanel;
    [SerializeField] RuntimeAnimatorController CircleInAni;
    /// <summary>
    /// Copy of Lifes taken in GameRun; restart and OnPlay restore Lifes from it, and DoLife uses it
    /// to pick the health sprite.
    /// </summary>
    int DefaultLifes;
    /// <summary>
    /// Set true after the countdown and false by the first OnGameOver, which also makes later
    /// OnGameOver calls return early.
    /// </summary>
    public bool isPlaying;
    int CurrentFloatText;
    bl_Ball Ball;
    int TapsCount;
    /// <summary>
    /// Counts consecutive hits worth 5 or more points; a lower hit or any miss sets it back to
    /// zero.
    /// </summary>
    int perfectCount;
    [SerializeField]
    Image HealthImg;
    [SerializeField]
    Sprite[] ArrHealthImg;
    [Header("Settings")][Header("TimeOut 시간")]
    [Range(0.1f, 2)]//TimeOut 시간
    public float CircleTimerSpeed = 0.5f;
    [Header("고양이 속도 업을 위한 탭성공횟수")]
    [Range(1, 10)]//Taps count for enabling SpeedIncrease
    public int IncreaseSpeedEach = 3;
    [Header("고양이 속도 업 수치")]
    [Range(0.1f, 15)]//Speed increase value after taps count reaches IncreaseSpeedEach
    public float SpeedIncrease = 15;
    [Header("생명 갯수")]
    [Range(1, 10)]//Player lifes
    public int Lifes = 3;
    [Header("점수계산을 위한 거리")]
    [Range(1, 10)]//Score difference
    public float DifDistance = 10;
    [Header("쥐 이동 패턴 https://easings.net/ko")]//https://easings.net/ko
    public Ease MouseEase = Ease.OutElastic;//Ease pattern for mark bad
    [Header("쥐 스폰시간")]
    [Range(0f, 10)]
    public float mouseSpawnTime;

    [Header("쥐 이동 시간")]//Time for move the mark bad
    public float MouseMoveTime = 1f;
    public bool isPaused = true;
    bool AudioEnable = true;
 
    #endregion

    #region Public Variables
    [SerializeField]
    UnityEngine.UI.Image catObj;
    [SerializeField]
    UnityEngine.UI.Image catTailObj;

    [SerializeField]
    UnityEngine.UI.Text coinText;
    [SerializeField]
    UnityEngine.UI.Text rewardCoinText;
    [SerializeField]
    UnityEngine.UI.Text rewardCoinPopupText;

    #endregion
    #region Private Variables
    List<GameObject> FloatTextPool = new List<GameObject>();//Float text pool
    Vector3 Direction = Vector3.forward;//Circle move direction.
    bool RotateRight = true;
    /// <summary>
    /// Drives only the ring's rotation; the ball's own speed is Ball.Speed, raised in CheckLevel.
    /// </summary>
    float Speed = 10;
   
    #endregion
    float circleRotationStartTime = 25f;//잠시후에 원을 회전하기 위
    void Awake()
    {
        //You can alter this value to play the game at the FPS that you want.
        Application.targetFrameRate = 60;

        //Get his references that are going to be use.
        Ball = FindObjectOfType<bl_Ball>();
        Ad = GetComponent<bl_AdManager>();

    }

    void Start()
    {
        new JsonData();
        SelectedCharacter();

        PlayInAnimation();
        StartCoroutine(GameRun());
    }

    public UnityEngine.UI.Text countDown;
   /// <summary>
   /// Seconds of play, counted only while isPlaying; nothing here resets it, so after a restart the
   /// ring keeps turning once it has passed the start time.
   /// </summary>
   float timeSpan = 0;
    void Update()
    {
        if (isPlaying)
        {
            timeSpan+=Time.deltaTime;
        }
     
      
    }

    private void FixedUpdate()
    {


        if (isPlaying)
        {
            RotateCircle();
        }
    }

    void PlayInAnimation()
    {
        Circle.GetComponent<Animator>().enabled = true;
        Circle.GetComponent<Animator>().runtimeAnimatorController = CircleInAni;
        Circle.GetComponent<Animator>().Play("Do",0,0);
        this.ScoreText.GetComponent<Animator>().enabled = true;
        this.ScoreText.GetComponent<Animator>().Play("Do", 0, 0);
        HealthImg.GetComponent<Animator>().enabled = true;
        HealthImg.GetComponent<Animator>().Play("Do", 0, 0);

    }

    /// <summary>
    /// Initilaze game parameters
    /// </summary>
    IEnumerator GameRun()
    {
        TORREREN_AppHelper.Instance.FA_LogEvent("GmaeStart");


        countDown.gameObject.SetActive(true);
        var countDownNum = 3;
      
        // Shows 3, 2, 1 and 0 for one second each, so play starts about four seconds later.
        while (countDownNum>(-1))
        {
            if(countDown != null)
            {
                countDown.text = countDownNum.ToString();
                countDownNum--;
            }

            yield return new WaitForSeconds(1);



        }

        countDown.gameObject.SetActive(false);


        CircleTimerAnim.speed = CircleTimerSpeed;
        // The timer animator stays off until SetPause(false) below turns it back on.
        CircleTimerAnim.enabled = false;
        MainMenuSnap.TransitionTo(1.0f);

        LifeImg.fillAmount = 1;
        DefaultLifes = Lifes;

        //Instance the float text pools again
        InstancePools();

        //Check the best score
        CheckScore();

        //Start the mark timer again
        StartCoroutine(SetMark());
        SetPause(false);

        isPlaying = true;

        // Forced to false so that SetAudio's toggle lands on true, which saves 1 and unpauses the
        // AudioListener.
        AudioEnable = false;
        SetAudio();
        // false clears CurrentScore for a fresh game.
        Play(false);


    }

    public void ExternalRestart()
    {
        StartCoroutine(GameReStart());
    }


    IEnumerator GameReStart()
    {

        // Restores the full-health sprite and shows the health image that DoLife hid at game over.
        HealthImg.sprite = ArrHealthImg[0];
        HealthImg.gameObject.SetActive(true);
        countDown.gameObject.SetActive(true);
        var countDownNum = 3;

        while (countDownNum > (-1))
        {
            if (countDown != null)
            {
                countDown.text = countDownNum.ToString();
                countDownNum--;
            }

            yield return new WaitForSeconds(1);



        }

        countDown.gameObject.SetActive(false);


        CircleTimerAnim.speed = CircleTimerSpeed;
        CircleTimerAnim.enabled = false;
        MainMenuSnap.TransitionTo(1.0f);

        LifeImg.fillAmount = 1;
        Lifes = DefaultLifes;
        //Instance the float text pools again
        InstancePools();

        //Check the best score
        CheckScore();

        //Start the mark timer again
        StartCoroutine(SetMark());
        SetPause(false);

        isPlaying = true;

        AudioEnable = false;  
        SetAudio();
        // true keeps CurrentScore, so the restarted round continues from the previous total.
        Play(true);
    }

    void RotateCircle()
    {
        // The ring only starts turning once play time passes circleRotationStartTime (25 seconds),
        // so early rounds use a still ring. Rotation rate is Speed*4, for example 40 degrees per
        // second at Speed 10.
        if (timeSpan > circleRotationStartTime)
            Circle.Rotate(Direction * Time.deltaTime * (Speed*4));
    }

    void Play(bool isRestart)
    {
        // A false OptionAudio means sound is on; the same check gates every sound effect played by
        // this class.
        if (!GamePlayer.Instance().OptionAudio)
            PlayBGM();
        OnPlay(isRestart);
    }


    void SelectedCharacter()
    {
        var characterlist = JsonCharacterData.GetData();

        string defaultFileName = string.Empty;
        string defaultTailFileName = string.Empty;

        //초기화 되면 Default CharacterId = 10000 으로 한다.
        var selectedCharacter = GamePlayer.Instance().LoadSelectedCharacter(ConstData.startCharacterId);

        foreach (var item in characterlist)
        {
            // If several entries share the id, the last one wins.
            if (selectedCharacter == item.CharacterId)
            {
                defaultFileName = item.ResourceFileName_Play;
                defaultTailFileName = item.ResourceFileName_Play_Tail;
            }
        }

        catObj.sprite = Resources.Load(defaultFileName, typeof(Sprite)) as Sprite;
        catTailObj.sprite = Resources.Load(defaultTailFileName, typeof(Sprite)) as Sprite;

       
    }


    public void PlayBGM()
    {
        BackgroudSource.clip = BackgroundAudio;
        BackgroudSource.loop = true;
        BackgroudSource.Play();
    }
    public void StopBGM()
    {
        BackgroudSource.Stop();
    }
    /// <summary>
    /// Set the mark into de current angle when player tap.
    /// </summary>
    /// <param name="rot">Angle</param>
    /// <param name="good">Hit in mark?</param>
    /// <param name="t">points</param>
    public void SetTapMark(float rot, bool good, string t, int points)
    {
        if (!isPlaying) return;


        if (good)
        {
            // points already include AddScore's play-count bonus, so this threshold is easier to
            // reach after many plays.
            if (points >= 5)
            {
                perfectCount++;
                StartCoroutine(DisablePerfect());
            }
            else
            {
                perfectCount = 0;
                StartCoroutine(DisableSuccess());
            }

            // Fires on every perfect from the third in a row onward, not only on the third.
            if (perfectCount >= 3)
            {
                StartCoroutine(DisableCombo());
            }
        }
        else
        {
            // The fail effect stays visible until DoDisappear calls DisableFail when the mouse
            // tween ends.
            FailPrefab.transform.position = Ball.CenterTrans.position;
            FailPrefab.SetActive(true);
        }


        if (good)
        {
            GameObject floatT = FloatTextPool[CurrentFloatText];
            floatT.SetActive(true);
            floatT.GetComponent<bl_FloatingText>().DoFloat(t, Ball.CenterTrans.position, this.MoveText.GetComponent<RectTransform>());
            // Cycles through slots 0 to 6, matching the seven objects InstancePools creates.
            CurrentFloatText = (CurrentFloatText + 1) % 7;
        }
    }
    IEnumerator DisableSuccess()
    {
        SuccessPrefab.transform.position = Ball.CenterTrans.position;
        SuccessPrefab.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        SuccessPrefab.SetActive(false);
    }

    IEnumerator DisablePerfect()
    {
        CatchPerfectPrefab.transform.position = Ball.CenterTrans.position;
        CatchPerfectPrefab.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        CatchPerfectPrefab.SetActive(false);
    }

    IEnumerator DisableCombo()
    {
        ComboPrefab.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        ComboPrefab.SetActive(false);
    }


    void DisableFail()
    {
        FailPrefab.SetActive(false);
    }

    void InstancePools()
    {
        // Each call adds seven more objects, and it runs both at game start and on every restart.
        for (int i = 0; i < 7; i++)
        {
            GameObject go = Instantiate(FloatTextPrefab);
            go.transform.SetParent(InstancePanel, false);
            go.SetActive(false);
            FloatTextPool.Add(go);
        }
    }


    //타이밍 체크 코루틴
    IEnumerator SetMark()
    {
        // The old mark stays where it is until this delay passes.
        yield return new WaitForSeconds(mouseSpawnTime);
        MarksObject.gameObject.SetActive(false);
        // The integer overload excludes the upper bound, so the angle runs from 1 to 359.
        Vector3 rot = new Vector3(0, 0, (Random.Range(1, 360)));
        // The bad mark takes the previous target's angle, so the mouse appears where the missed
        // mark sat.
        MarksObjectBad.transform.localEulerAngles = MarksObject.localEulerAngles;
        MarksObject.transform.localEulerAngles = rot;

        
        MarksObject.gameObject.SetActive(true);
        // Restarts the timer animation from its first frame for the new mark.
        CircleTimerAnim.Play("Timer", 0, 0);
    }

    public void Calculate(float ballZ, bool isCollider)
    {
        // The spin direction flips on every tap, even after the last life is gone.
        RotateRight = !RotateRight;
        Direction = RotateRight ? Vector3.forward : -Vector3.forward;

        if (Lifes <= 0) return;

        if (!GamePlayer.Instance().OptionAudio)
        {
            // Range(0, 2) yields only 0 or 1, so just the first two tap sounds are used.
            CatAudioSource.clip = TapSounds[Random.Range(0, 2)];
            CatAudioSource.Play();
        }

        // Jumps any running mouse tween to its end, which fires DoDisappear and takes that life
        // before this tap is scored.
        MarksObjectBad.DOComplete(true);

        Ball.SetIsCollider();
        float Angle = MarksObject.localEulerAngles.z;

        // The difference is taken the short way round the ring, so 359 against 1 gives 2.
        float dif = Angle - ballZ;
        dif = Mathf.Abs(dif);
        if (dif > 180) dif = 360 - dif;

        // isCollider alone decides hit or miss; the angle difference only sets the score.
        if (isCollider)
        {
           
            int score = OnGood(dif);
            SetTapMark(ballZ, true, "+" + score, score);
            StartCoroutine(SetMark());
        }
        else
        {
           
            OnBad();
            SetTapMark(ballZ, false, string.Empty, 0);
            StartCoroutine(SetMark());
        }
    }



    int OnGood(float dif)
    {
        // With DifDistance 10, a difference of 2.6 rounds to 3 and scores 10 − 3 + 1 = 8; a
        // difference of 12 gives −1, which is raised to 1.
        int score = Mathf.RoundToInt(dif);
        score = (int)DifDistance - score + 1;
        if (score <= 0) score = 1;
        score = AddScore(score);
        GamePlayer.Instance().CurrentScore += score;

        // The "000" format pads to three digits, so 8 shows as "008".
        ScoreText.text = GamePlayer.Instance().CurrentScore.ToString("000");
        if (!GamePlayer.Instance().OptionAudio)
        {
            TapTypeSource.clip = GoodAudioClip;
            TapTypeSource.Play();
        }
        CheckLevel();

        return score;
    }

    int AddScore(int score)
    {
        var playCount = GamePlayer.Instance().LoadPlayCount(1);
        // With a play count of 7, 7 × 0.5 = 3.5 truncates to a bonus of 3.
        score += (int)(playCount*0.5); //게임횟수에 따른 추가 점수 게임회수당 0.5 : 초반 점수 너무 낮음 방지
        return score;
    }
    /// <summary>
    /// When the timer ends
    /// </summary>
    public void TimeOut()
    {
        if (!isPlaying) return;

        MarksObjectBad.transform.localEulerAngles = MarksObject.localEulerAngles;
        OnBad();
        StartCoroutine(SetMark());
    }

    void OnBad()
    {
        perfectCount = 0;
        // Lifes is not reduced until DoDisappear runs, so a value of 1 here means this miss takes
        // the last life.
        if (Lifes - 1 == 0)
        {
            Ball.StopBall();
            TapTypeSource.clip = GameOverAudio;
        }
        else
        {
            TapTypeSource.clip = BadAudioClip;
        }

        if (!GamePlayer.Instance().OptionAudio)
            TapTypeSource.Play();

        MarksObjectBad.gameObject.SetActive(true);
        // Slides the mouse by tweening its pivot over MouseMoveTime, then calls DoDisappear, which
        // takes the life.
        MarksObjectBad.DOPivot(new Vector2(0.2f, 0.2f), MouseMoveTime).SetEase(MouseEase).OnComplete(DoDisappear);

    }


    void DoDisappear()
    {
        DoLife();
        MarksObjectBad.gameObject.SetActive(false);
        // Puts the pivot back at its start value so the next miss animates along the same path.
        MarksObjectBad.pivot = new Vector2(3.865922f, 0.4999999f);
        DisableFail();
    }

    IEnumerator SetPositionAnimation()
    {
        yield return new WaitForSeconds(1f);
        MarksObject.transform.position = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// call when player lose a life.
    /// </summary>
    public void DoLife()
    {
        Lifes -= 1;

        if (Lifes <= 0)
        {
            Ball.StopBall();
            MarksObjectBad.gameObject.SetActive(false);
            MarksObject.gameObject.SetActive(false);
            HealthImg.gameObject.SetActive(false);
            OnGameOver();
        }
        else
        {
            // With 3 default lives, one loss shows sprite 1 and two losses show sprite 2.
            HealthImg.sprite = ArrHealthImg[DefaultLifes - Lifes];
        }
    }

    /// <summary>
    /// if current score have the value of increase velocity, increase it
    /// </summary>
    void CheckLevel()
    {
        // With IncreaseSpeedEach 3, the counter runs 1, 2, 0, so every third good tap speeds up
        // the ball; OnPlay resets it.
        TapsCount = (TapsCount + 1) % IncreaseSpeedEach;
        if (TapsCount <= 0)
        {
            Ball.Speed += SpeedIncrease;
        }
    }


    /// <summary>
    /// Play the game again
    /// </summary>
    public void OnPlay(bool isRestart)
    {
        Lifes = DefaultLifes;
        LifeImg.fillAmount = 1;
        if (!isRestart)
            GamePlayer.Instance().CurrentScore = 0;
        TapsCount = 0;
        Ball.ResetBall();
        ScoreText.text = GamePlayer.Instance().CurrentScore.ToString("000");
        NormalSnap.TransitionTo(1.0f);
    }

    /// <summary>
    /// Check the best score
    /// </summary>
    void CheckScore()
    {
        // Also runs at round start in GameRun, so a score kept through a restart is checked there
        // too.
        int hs = GamePlayer.Instance().LoadBestScore(0);
        if (GamePlayer.Instance().CurrentScore > hs)
        {
            GamePlayer.Instance().SaveBestScore(GamePlayer.Instance().CurrentScore);
        }
    }
    /// <summary>
    /// Pause ans unpause the game (logic)
    /// </summary>
    /// <param name="isP"></param>
    public void SetPause(bool isP)
    {
        isPaused = isP;
        // While paused, the timer animator is disabled, so the mark's countdown freezes.
        CircleTimerAnim.enabled = !isP;
    }

    /// <summary>
    /// Off/On game audio
    /// </summary>
    public void SetAudio()
    {
        AudioEnable = !AudioEnable;
        GamePlayer.Instance().SaveAudio(AudioEnable ? 1 : 0);
        AudioText.text = string.Format("Audio\n<color={0}>{1}</color>", AudioEnable ? StringData.GoodColor : StringData.BadColor, AudioEnable ? StringData.AudioOn : StringData.AudioOff);
        // Pausing the AudioListener silences all game audio, including the background music.
        AudioListener.pause = !AudioEnable;
    }

    #region In Game Buttons
    /// <summary>
    /// When player lose all lifes
    /// </summary>
    public void OnGameOver()
    {

        if (!this.isPlaying)
        {
            return;
        }

       

        this.isPlaying = false;


        this.MarksObjectBad.gameObject.SetActive(false);

        this.StopBGM();
        Handheld.Vibrate();

        bool ad_shown = false;
        if (Application.isMobilePlatform )
        {
            // SetTry reports whether an ad was shown; the game is paused below only when it was
            // not.
            ad_shown = this.Ad.SetTry();
        }

        CheckScore();
        this.MainMenuSnap.TransitionTo(1.0f); 

        if (!ad_shown)
        {
            this.SetPause(true);
        }
        RewardCoin();

        this.MarksObject.gameObject.SetActive(false);
        gameEndPanel.SetActive(true);
    }

    /// <summary>
    /// Total coins already paid during this scene's life; it is kept across restarts.
    /// </summary>
    int rewardedCoin;
    void RewardCoin(){

        var oriCoin= GamePlayer.Instance().LoadCoin(0);

        // Coins are a quarter of the score, truncated, less what an earlier game over in this
        // game already paid. A score of 123 awards 30.
        var rewardCoin = (int)(GamePlayer.Instance().CurrentScore * 0.25f) - rewardedCoin;
        // If a restarted round carries a score of 123 on to 200, the second payout is 50 − 30 =
        // 20.
        rewardedCoin += rewardCoin;
        GamePlayer.Instance().SaveCoin(oriCoin + rewardCoin);
        coinText.text = (oriCoin + rewardCoin).ToString();

        rewardCoinText.text = StringData.RewardMessage + rewardCoin;
        rewardCoinPopupText.text = (oriCoin + rewardCoin).ToString();
    }

    #endregion
}
