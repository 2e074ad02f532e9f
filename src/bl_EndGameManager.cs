/*
 * Drives the end-of-game panel: on each enable it logs an event, submits a best score to the
 * leaderboard and either offers a rewarded ad or hides itself. The offer is made only while
 * GamePlayer's IsAdImage is unset, which ContinuePlay sets, and only for a best score or a score
 * of 100 or more. It shows a ten-second draining timer; a completed ad restarts the game through
 * bl_GameManager, while an expired timer shows the reward panel. Whenever the reward panel is
 * active, FixedUpdate hides this panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class bl_EndGameManager : MonoBehaviour
{
    [SerializeField]
    private GameObject gameEndPanel, gameRewardPanel;
    [SerializeField]
    private AudioSource tapSoundSource;
    [SerializeField]
    private Image countdownImage;
    [SerializeField]
    private Button adButton;
    [SerializeField]
    private GameObject adImageObj;
    [SerializeField]
    private GameObject countdownPanel;

    private float time;
    /// <summary>
    /// Init does not reset this, so on a later enable it still tells whether an earlier enable
    /// offered the ad.
    /// </summary>
    private bool isAd = false;
    private float timeAmt = 10f;
    public Image destObject;
    public  Text countDown;

    void Start()
    {
    }

    void OnEnable()
    {
        // Runs on every enable, the first one included, resetting the countdown time.
        Init();
    }
    IEnumerator PlayAnimation()
    {
        Animator animatorAdImageObj = adImageObj.GetComponent<Animator>();
        animatorAdImageObj.enabled = true;
        animatorAdImageObj.SetBool("IsClick", true);
        
        Animator animatorModalPanel = countdownPanel.GetComponent<Animator>();
        animatorModalPanel.enabled = true;
        animatorModalPanel.SetBool("IsClick", true);

        // The half-second delay lets both click animations play before the panel is hidden.
        yield return new WaitForSeconds(.5f);
        gameObject.SetActive(false);
    }

    void Init()
    {
        TORREREN_AppHelper.Instance.FA_LogEvent("GameEnd");

        time = timeAmt;
        GamePlayer.Instance().EndPanelCount = 1;

        if (GamePlayer.Instance().isBestScore)
        {
            TORREREN_AppHelper.Instance.GPGS_AGC_SendLeaderboardScore(GamePlayer.Instance().CurrentScore, GPGSIds.leaderboard_best_score);
        }

        if (!GamePlayer.Instance().IsAdImage)
        {
            if (GamePlayer.Instance().isBestScore || GamePlayer.Instance().CurrentScore >= 100)
            {
                isAd = true;
                StartCoroutine(CountDown());
                // Removing first keeps repeated enables from stacking the handler, which would
                // otherwise run once per enable on each click.
                adButton.onClick.RemoveListener(OnClick_AdButton);
                adButton.onClick.AddListener(OnClick_AdButton);
            }
            else
            {
                // ActivePanel hides this panel at once; the reward panel shown next would also
                // hide it in FixedUpdate.
                StartCoroutine(ActivePanel());
                gameRewardPanel.SetActive(true);
            }
        }
        else
        {
            if (isAd)
            {
                gameObject.SetActive(false);
                gameRewardPanel.SetActive(true);
            }
            else
            {
                StartCoroutine(ActivePanel());
            }
        }
    }

    void RunTapSound()
    {
        if (!GamePlayer.Instance().OptionAudio)
        {
            tapSoundSource.Play();
        }
    }

    private void FixedUpdate()
    {
        if (gameRewardPanel.activeSelf)
        {
            gameObject.SetActive(false);
            return;
        }

        if (!isAd)
        {
            return;
        }

        if (time > 0)
        {
            time -= Time.deltaTime;
            // Drains from full to empty over timeAmt seconds; with 7.5 of 10 seconds left the fill
            // is 0.75.
            countdownImage.fillAmount = time / timeAmt;
        }
    }

    public void OnClick_AdButton()
    {
        // Does nothing when no video ad is available; play resumes only if the callback reports
        // the ad completed.
        if (TORREREN_AppHelper.Instance.isVideoAdsAble)
            TORREREN_AppHelper.Instance.ShowRewardedAds((_complete) => {
                if (_complete)
                {
                    // rewarded Ad have shown
                    ContinuePlay();
                }
           });
    }


    public void ContinuePlay()
    {
        StartCoroutine(PlayAnimation());
        
        GamePlayer.Instance().IsAdImage = true;
        bl_GameManager manager = FindObjectOfType<bl_GameManager>();
        manager.ExternalRestart();
    }

    IEnumerator ActivePanel()
    {
        gameObject.SetActive(false);
        yield return new WaitForSeconds(0.03f);
    }

    IEnumerator CountDown()
    {
        int i = 10;
        // Counts 10 down to 0 at one step a second, shown while countDown is assigned.
        while (i > -1)
        {
            if (countDown != null)
            {
                countDown.text = i.ToString();
            }
            i--;
            yield return new WaitForSeconds(1f);
        }
        // The loop waits eleven times, once for each value from 10 to 0, so this runs about eleven
        // seconds after the offer, a second after the fill empties.
        StartCoroutine(PlayAnimation());
        
        gameRewardPanel.SetActive(true);
    }
}
