/*
 * Runs the lobby (main menu) scene: on each load it resets per-visit flags on the GamePlayer
 * singleton, restores the audio option, coin count and scores, and wires the menu buttons. The
 * static play counter keeps its value across scene reloads, so the app helper, ads and analytics
 * are set up only on the first visit. Later visits use that counter to decide whether to show a
 * more-game popup or an interstitial. A privacy-agreement coroutine hides the menu until the
 * policy is accepted and then starts the game-service login. Play, store and close buttons drive
 * Animator "IsClick" transitions, with short waits before the panel swap or scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api.Mediation.Vungle;

/// <summary>
/// MonoBehaviour placed in the lobby scene; every serialized reference below must be assigned in
/// the inspector, since the methods use them without null checks.
/// </summary>
public class Bl_LobbyManager : MonoBehaviour
{
    [Header("References")]
    [SerializeField]
    Text MainMenuScoreText;
    [SerializeField]
    Text ScoreText;
    [SerializeField]
    Toggle audioToggle;
    [SerializeField]
    Image rankingImg;
    //Other variables.
    private bool AudioEnable = true;

    [SerializeField]
    GameObject MainPanel;
    [SerializeField]
    GameObject StorePanel;
    [SerializeField]
    Button BtnCharacter;
    [SerializeField]
    Button BtnClose;
    [SerializeField]
    Button BtnRanking;
    [SerializeField]
    Text coinText;
    [SerializeField]
    AudioSource tapSoundSource;
    [SerializeField]
    AudioSource bgmSoundSource;
    /// <summary>
    /// Exposes the music source read-only so other components can stop or query the lobby music.
    /// </summary>
    public AudioSource BGMSound { get { return bgmSoundSource; } }

    [SerializeField]
    GameObject BestScoreObject;
    [SerializeField]
    GameObject CoinObject;
    [SerializeField]
    GameObject TitleObject;
    [SerializeField]
    GameObject PlayObject;
    [SerializeField]
    GameObject CatPanel;
    [SerializeField]
    GameObject Obj_PanPrivacy;
    [SerializeField]
    GameObject Obj_Character;
    [SerializeField]
    GameObject Obj_Ranking;
    [SerializeField]
    GameObject Obj_Audio;

    /// <summary>
    /// Static, so it counts lobby visits across scene reloads for the whole app session; Start
    /// increments it before the ad checks, so the first visit sees 1.
    /// </summary>
    static int CntPlay = 0;
    /// <summary>
    /// Default visit interval for the more-game popup; CheckAdsConfig may overwrite it from the
    /// remote config, and the new value applies from the next lobby visit on.
    /// </summary>
    static int Cnt_moreGameTurn = 4;
    /// <summary>
    /// Default visit interval for interstitials, also overwritable by the remote config. With the
    /// defaults 4 and 2, visits 2 and 6 show an interstitial, while visit 4 shows the more-game
    /// popup when it is loaded, otherwise an interstitial.
    /// </summary>
    static int Cnt_InterAdsTurn = 2;

    const string _reqLeaderboard_rank = GPGSIds.leaderboard_best_score;

    private void Awake()
    {
        // Requests 60 fps before any Start runs.
        Application.targetFrameRate = 60;
    }

    private void Update()
    {
        // On Android the back button arrives as Escape, so pressing it in the lobby closes the
        // app.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void Start()
    {
        // Touches the singleton before any of its fields are used below.
        GamePlayer.Instance();
        GamePlayer.Instance().IsAdImage = false;
        GamePlayer.Instance().isBestScore = false;

        // CntPlay is still 0 only on the first lobby load of the session, so the helper setup runs
        // once.
        if(CntPlay == 0)
        {
            TORRERENAppHelper_Init();
        }
        CntPlay++;

        // SetAudioOption sets audioToggle.isOn before the listener is added on the next lines, so
        // restoring the saved state does not fire OnEventAudioToggle and re-save or replay sound.
        SetAudioOption();
        SetUICoin();
        CheckScore();

        audioToggle.onValueChanged.AddListener(OnEventAudioToggle);
        BtnCharacter.onClick.AddListener(OnClick_BtnCharacter);
        BtnClose.onClick.AddListener(OnClick_BtnClose);
        BtnRanking.onClick.AddListener(OnClick_BtnRanking);

        // OptionAudio true means muted, so music is stopped; otherwise the lobby music starts.
        if (GamePlayer.Instance().OptionAudio)
        {
            bgmSoundSource.Stop();
        }
        else
        {
            bgmSoundSource.Play();
        }

        // The more-game popup takes priority; if its interval does not match or it is not loaded,
        // the interstitial interval is checked instead, so at most one of the two is scheduled per
        // visit.
        if (CntPlay > 0 && CntPlay % Cnt_moreGameTurn == 0 && TORREREN_AppHelper.Instance.isLoadedMoreGame)
        {
            Invoke("ShowMoreGame", 1f);
        }
        else if (CntPlay > 0 && CntPlay % Cnt_InterAdsTurn == 0 && TORREREN_AppHelper.Instance.isVideoAdsAble)
        {
            Invoke("ShowInterAds", 0.5f);
        }
    }

    /// <summary>
    /// TORREREN : 앱 초기화
    /// </summary>
    void TORRERENAppHelper_Init()
    {
        // Logged before InitHelper; everything that needs the helper ready goes in the completion
        // callback below.
        TORREREN_AppHelper.Instance.FA_LogEvent("App_Open");
        // The callback sets up attribution, analytics, the more-game module, the config fetch,
        // test devices and ad mediation, and finally the policy check, in that order.
        TORREREN_AppHelper.Instance.InitHelper("YOUR_HELPER_APP_ID", () =>
        {
            TORREREN_AppHelper.Instance.AppsFlyer_SendInfo("YOUR_APPSFLYER_DEV_KEY", "YOUR_APPLE_APP_ID", "com.example.tapcircle");

            TORREREN_AppHelper.Instance.FA_Init();

            // Passes 600 as the more-game setting; ShowMoreGame is only scheduled once
            // isLoadedMoreGame reports true.
            TORREREN_AppHelper.Instance.Init_MoreGame(600f);
            // Starts the remote config request; its result arrives later and only changes the
            // static intervals.
            CheckAdsConfig();

            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_01");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_02");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_03");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_04");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_05");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_06");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_07");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_08");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_09");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_10");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_11");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_12");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_13");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_14");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_15");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_16");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_17");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_07");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_18");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_19");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_20");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_21");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_22");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_23");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_24");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_25");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_26");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_27");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_28");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_29");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_30");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_31");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_32");
            TORREREN_AppHelper.Instance.Add_AdsTestDeviceIDs("YOUR_TEST_DEVICE_ID_33");

            // 전면 비디오 광고 플레이스먼트 할당
            VungleInterstitialMediationExtras vungleInterstitialExtra = new VungleInterstitialMediationExtras();
            // On platforms other than Android and iOS, such as the editor, no placement is set on
            // the extras.
            if (Application.platform == RuntimePlatform.Android)
            {
                // [[AOS Vungle 인터 플레이스먼트 ID]]
                vungleInterstitialExtra.SetAllPlacements(new[] { "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT_AOS" });
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // [[iOS Vungle 인터 플레이스먼트 ID]]
                vungleInterstitialExtra.SetAllPlacements(new[] { "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT_IOS" });
            }

            // Reward plac. 보상형 플레이스먼트
            VungleRewardedVideoMediationExtras vungleRewardedExtra = new VungleRewardedVideoMediationExtras();
            if (Application.platform == RuntimePlatform.Android)
            {
                // [[AOS Vungle 보상형 플레이스먼트 ID]]
                vungleRewardedExtra.SetAllPlacements(new[] { "YOUR_VUNGLE_REWARDED_PLACEMENT_AOS" });
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // [[iOS Vungle 보상형 플레이스먼트 ID]]
                vungleRewardedExtra.SetAllPlacements(new[] { "YOUR_VUNGLE_REWARDED_PLACEMENT_IOS" });
            }

            // Both mediation extras are registered before the rewarded and interstitial ad units
            // are initialized below.
            TORREREN_AppHelper.Instance.Add_InterAdMobMediationExtra(vungleInterstitialExtra);
            TORREREN_AppHelper.Instance.Add_AdMobMediationExtra(vungleRewardedExtra);

            TORREREN_AppHelper.Instance.Init_AdMobRewardAds(
                "YOUR_ADMOB_REWARDED_UNIT_ID_AOS",         // 보상형 AOS 광고유닛
                "YOUR_ADMOB_REWARDED_UNIT_ID_IOS"          // 보상형 iOS 광고유닛
                );

            TORREREN_AppHelper.Instance.Init_AdMobInterstitialAds(
                "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_AOS",       // 전면 AOS 광고유닛
                "YOUR_ADMOB_INTERSTITIAL_UNIT_ID_IOS"        // 전면 iOS 광고유닛
                );

            // Started inside the init callback, so the policy check and game-service login wait
            // for helper initialization.
            StartCoroutine(TORRERENHelper_Policy());
        });
    }

    /// <summary>
    /// TORREREN : 정책 체크
    /// </summary>
    /// <returns></returns>
    IEnumerator TORRERENHelper_Policy()
    {
        // Without agreement, all menu controls are hidden so nothing can be pressed while the
        // privacy panel is up.
        if (TORREREN_AppHelper.Instance.IsAgree_PolicyTORREREN() == false)
        {
            BestScoreObject.SetActive(false);
            CoinObject.SetActive(false);
            PlayObject.SetActive(false);
            Obj_Character.SetActive(false);
            Obj_Ranking.SetActive(false);
            Obj_Audio.SetActive(false);

            // The panel appears one second after the menu is hidden.
            yield return new WaitForSeconds(1f);
            Obj_PanPrivacy.SetActive(true);

            yield return new WaitForSeconds(1f);
            // Polls the agreement state once per second; the coroutine stays here until the policy
            // is accepted.
            while (TORREREN_AppHelper.Instance.IsAgree_PolicyTORREREN() == false)
            {
                yield return new WaitForSeconds(1f);
            }
            Obj_PanPrivacy.SetActive(false);
            TORREREN_AppHelper.Instance.FA_LogEvent("Agree_Policy");

            // Restores the same six objects hidden above.
            BestScoreObject.SetActive(true);
            CoinObject.SetActive(true);
            PlayObject.SetActive(true);
            Obj_Character.SetActive(true);
            Obj_Ranking.SetActive(true);
            Obj_Audio.SetActive(true);
        }

        // Reached in both paths only after agreement; on a successful login the helper's user id
        // is also set as the analytics user id.
        TORREREN_AppHelper.Instance.Init_GPGS_AGC((_result) =>
        {
            Debug.Log($"GPGS_AGC_Login : {_result} : {TORREREN_AppHelper.Instance.TORREREN_UserID}");
            if (_result)
            {
                TORREREN_AppHelper.Instance.FA_SetUserId(TORREREN_AppHelper.Instance.TORREREN_UserID);
            }
        });
    }

    /// <summary>
    /// TORREREN : 광고/모어게임 제어
    /// </summary>
    void CheckAdsConfig()
    {
        // Asynchronous request; when it fails the default intervals stay in effect.
        TORREREN_AppHelper.Instance.NetRequestUrl("https://config.example/TapTapCat/LIVE/config.json", null, (_result, _dataDic) =>
        {
            if (_result)
            {
                // The response data is expected to be a string-keyed dictionary; absent keys leave
                // the matching interval unchanged. For example {"moregame": 5} makes every fifth
                // visit a more-game candidate.
                Dictionary<string, object> _dic = _dataDic as Dictionary<string, object>;
                if (_dic.ContainsKey("moregame"))
                {
                    Cnt_moreGameTurn = int.Parse(_dic["moregame"].ToString());
                }
                if (_dic.ContainsKey("interad"))
                {
                    Cnt_InterAdsTurn = int.Parse(_dic["interad"].ToString());
                }
            }
        });
    }

    /// <summary>
    /// TORREREN : 모어게임 열기
    /// </summary>
    void ShowMoreGame()
    {
        TORREREN_AppHelper.Instance.FA_LogEvent("View_MoreGame");
        TORREREN_AppHelper.Instance.ShowPopup_MoreGame();
    }

    /// <summary>
    /// TORREREN : 전면광고
    /// </summary>
    void ShowInterAds()
    {
        // Music is stopped before the interstitial and restarted afterwards only when the player
        // has not muted audio.
        bgmSoundSource.Stop();
        TORREREN_AppHelper.Instance.ShowInterAds();
        if (!GamePlayer.Instance().OptionAudio)
            bgmSoundSource.Play();
    }

    void RunTapSound()
    {
        // Tap sounds follow the same inverted flag: they play only when OptionAudio is false.
        if(!GamePlayer.Instance().OptionAudio)
        {
            tapSoundSource.Play();
        }
    }

    void SetUICoin()
    {
        // Reads the stored coin count, defaulting to 0, and shows it as plain text.
        coinText.text = GamePlayer.Instance().LoadCoin(0).ToString();
    }

    void SetAudioOption()
    {
        // A stored 0 maps to OptionAudio true, and OptionAudio true means muted: music is stopped
        // and tap sounds are skipped. Keep this inverted mapping in step with the save in
        // OnEventAudioToggle.
        GamePlayer.Instance().OptionAudio = GamePlayer.Instance().LoadOptionAudio(1) == 0;
        // The toggle's on state therefore means muted.
        audioToggle.isOn = GamePlayer.Instance().OptionAudio;
    }

    #region CharacterStore

    //상점버튼을 눌러 이미지 이동
    void OnClick_BtnCharacter()
    {
        TORREREN_AppHelper.Instance.FA_LogEvent("StoreIN");
        RunTapSound();
        // The store panel's coin text is refreshed before the panel is shown, so it matches the
        // stored count.
        bl_StoreManager _panel = StorePanel.GetComponent<bl_StoreManager>();
        _panel.SetUICoin();
        MainPanel.SetActive(false);
        StorePanel.SetActive(true);
    }

    //상점에서 메인을 눌러 이미지 이동
    public void OnClick_BtnClose()
    {
        // Panels are swapped only after the close animation delay in PlayAnimation.
        StartCoroutine(PlayAnimation());
    }

    void OnClick_BtnRanking()
    {
        Debug.Log($"OnClick_BtnRanking : {_reqLeaderboard_rank}");
        RunTapSound();
        // Opens the leaderboard UI for the GPGSIds best-score id held in _reqLeaderboard_rank.
        TORREREN_AppHelper.Instance.GPGS_AGC_ShowLeaderboardUI(_reqLeaderboard_rank);
    }

    //PanelStore를 닫을때, 메인으로 이동시 애니메이션 실행
    IEnumerator PlayAnimation()
    {
        //Close button
        var v_animator = BtnClose.GetComponent<Animator>();
        // Both the close button and the category panel animators are enabled and set to "IsClick"
        // together.
        v_animator.enabled = true;
        v_animator.SetBool("IsClick", true);

        //Category panel
        var c_animator = CatPanel.GetComponent<Animator>();
        c_animator.enabled = true;
        c_animator.SetBool("IsClick", true);

        // The half-second wait lets the close animations play before the store is hidden.
        yield return new WaitForSeconds(0.5f);
        RunTapSound();
        // Coins may have changed in the store, so the main menu coin text is reloaded before the
        // main panel returns.
        SetUICoin();
        MainPanel.SetActive(true);
        StorePanel.SetActive(false);
    }
    #endregion

    #region Option
    /// <summary>
    /// A true value hides the option group (the audio toggle), and a false value shows it.
    /// </summary>
    void OnEventOptionToggle(bool isValue)
    {
        RunTapSound();

        if (isValue)
        {
            GameOptionGroupActive(false);
        }
        else
        {
            GameOptionGroupActive(true);
        }
    }

    void OnEventAudioToggle(bool isValue)
    {
        RunTapSound();
        // Saves 0 for muted and 1 for unmuted, the inverse mapping SetAudioOption reads back.
        GamePlayer.Instance().SaveOptionAudio(isValue ? 0 : 1);
        GamePlayer.Instance().OptionAudio = isValue;

        if (GamePlayer.Instance().OptionAudio)
        {
            bgmSoundSource.Stop();
        }
        else
        {
            bgmSoundSource.Play();
        }
    }

    /// <summary>
    /// Only plays the tap sound; the toggle value is not used.
    /// </summary>
    void OnEventHelpToggle(bool isValue)
    {
        RunTapSound();
    }
    #endregion

    public void CheckScore()
    {
        // The stored best defaults to 0, so any positive current score on a first run becomes the
        // best.
        int _BestScore = GamePlayer.Instance().LoadBestScore(0);

        MainMenuScoreText.text = string.Format("{0}", GamePlayer.Instance().CurrentScore);

        // Example: current 15 and stored best 10 saves 15 and shows 15 in both texts; current 8
        // leaves the best at 10.
        if (GamePlayer.Instance().CurrentScore > _BestScore)
        {
            _BestScore = GamePlayer.Instance().CurrentScore;
            GamePlayer.Instance().SaveBestScore(GamePlayer.Instance().CurrentScore);
        }

        ScoreText.text = string.Format("{0}", _BestScore);
    }

    /// <summary>
    /// Separate from OptionAudio: it flips a local flag, saves 1 for enabled and 0 for disabled,
    /// and pauses the global AudioListener while disabled.
    /// </summary>
    public void SetAudio()
    {
        AudioEnable = !AudioEnable;
        GamePlayer.Instance().SaveAudio(AudioEnable ? 1 : 0);
        AudioListener.pause = !AudioEnable;
    }

    /// <summary>
    /// The ranking image follows isOn, but the audio toggle is hidden in both cases.
    /// </summary>
    public void GamePlayActive(bool isOn)
    {
        rankingImg.gameObject.SetActive(isOn);
        audioToggle.gameObject.SetActive(false);
    }

    void GameOptionGroupActive(bool isOn)
    {
        audioToggle.gameObject.SetActive(isOn);
    }

    /// <summary>
    /// The 0.3 s fade and the animations run while GoGame waits 0.5 s, so the fade finishes before
    /// the game scene loads.
    /// </summary>
    public void OnPlay()
    {
        PlayOutAnimation();
        StartCoroutine(FadeoutSound(0.3f));
        StartCoroutine(GoGame());
    }

    IEnumerator FadeoutSound(float duration)
    {
        float currentTime = 0.0f;
        float waitTime = 0.02f;
        float firstVol = bgmSoundSource.volume;

        // Volume falls linearly with currentTime / duration in 0.02 s steps; at about 0.1 s of a
        // 0.3 s fade it is about two-thirds of the starting volume.
        while (duration > currentTime)
        {
            bgmSoundSource.volume = Mathf.Lerp(firstVol, 0f, currentTime / duration);
            yield return new WaitForSeconds(waitTime);
            currentTime += waitTime;
        }
    }

    /// <summary>
    /// Enables each menu animator and sets "IsClick" to start its exit transition; the
    /// current-score text instead replays its "Do" state from the start.
    /// </summary>
    void PlayOutAnimation()
    {
        //PlayObject
        var anim = PlayObject.GetComponent<Animator>();
        anim.enabled = true;
        anim.SetBool("IsClick", true);
        //상점 버튼
        var storeAnim = BtnCharacter.GetComponent<Animator>();
        storeAnim.enabled = true;
        storeAnim.SetBool("IsClick", true);
        //오디오 버튼
        var audioAnim = audioToggle.GetComponent<Animator>();
        audioAnim.enabled = true;
        audioAnim.SetBool("IsClick", true);
        //Score text
        var scoreAnim = BestScoreObject.GetComponent<Animator>();
        scoreAnim.enabled = true;
        scoreAnim.SetBool("IsClick", true);
        //랭킹 버튼
        var rankingAnim = rankingImg.GetComponent<Animator>();
        rankingAnim.enabled = true;
        rankingAnim.SetBool("IsClick", true);
        //코인 버튼
        var coinAnim = CoinObject.GetComponent<Animator>();
        coinAnim.enabled = true;
        coinAnim.SetBool("IsClick", true);

        //MainMenuScoreText(현재 점수)
        MainMenuScoreText.GetComponent<Animator>().enabled = true;
        MainMenuScoreText.GetComponent<Animator>().Play("Do", 0, 0);

        //TitleObject
        var retryAnim = TitleObject.GetComponent<Animator>();
        retryAnim.enabled = true;
        retryAnim.SetBool("IsClick", true);
    }

    IEnumerator GoGame()
    {
        // The delay gives the exit animations and sound fade time to run before the scene changes.
        yield return new WaitForSeconds(0.5f);
        // Called with false, so the ranking image and audio toggle are hidden just before
        // StringData.SceneGame loads.
        GamePlayActive(false);
        SceneManager.LoadScene(StringData.SceneGame);
    }
}
