/*
 * Plays whole rounds through World: Start and Round load the lobby and game scenes and wait out
 * the countdown, then taps, direct Calculate calls and Wait drive the round. The helpers below
 * read the manager's private fields by reflection, so renaming Lifes, HealthImg or an effect field
 * breaks them. Expected values follow the scoring, streak, life and game-over rules, traced in
 * numbers where each test checks them. Every test relies on the one-at-a-time run that World sets
 * up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class RoundTests
{
    static int Lifes(bl_GameManager manager) => Get<int>(manager, "Lifes");
    static string Health(bl_GameManager manager) => Get<Image>(manager, "HealthImg").sprite.name;
    static GameObject Effect(bl_GameManager manager, string name) => Get<GameObject>(manager, name);

    [Fact]
    public void Round_CountsDownScoresTapsOnTheMouseAndCostsLivesForMissesAndTimeouts()
    {
        Start("Game");
        var manager = Find<bl_GameManager>();
        var ball = Find<bl_Ball>();
        var texts = new System.Collections.Generic.List<string>();
        // Samples the countdown text every frame until play starts; nulls are dropped and repeats
        // merged, so only the order 3, 2, 1, 0 is checked.
        Until(() => { texts.Add(manager.countDown.text); return manager.isPlaying; });
        Assert.Equal(new[] { "3", "2", "1", "0" }, texts.Where(text => text != null).Distinct());
        Assert.Equal(1, Count("Analytics: GmaeStart"));
        Assert.True(Get<AudioSource>(manager, "BackgroudSource").isPlaying);
        float start = ball.transform.localEulerAngles.z;
        Wait(0.5f);
        // The ball turns about 20 degrees in half a second at its starting speed.
        Assert.Equal(20f, ball.transform.localEulerAngles.z - start, 1);

        // The timer runs out: the mouse runs, and its run costs a life.
        var bad = Get<RectTransform>(manager, "MarksObjectBad");
        // With no tap the mouse's timer ends and MarksObjectBad shows; the life is only taken a
        // second later, so it is still 3 here.
        Until(() => bad.gameObject.activeSelf, 10);
        Assert.Equal(3, Lifes(manager));
        Wait(1f);
        Assert.Equal(2, Lifes(manager));
        Assert.Equal("Lifes2", Health(manager));

        // A miss shows FailPrefab at once but, as with the timeout, costs its life a second later.
        TapOff();
        Assert.True(Effect(manager, "FailPrefab").activeSelf);
        Wait(1f);
        Assert.Equal(1, Lifes(manager));
        Assert.Equal("Lifes1", Health(manager));

        // Taps on the mouse until the ring has started turning; fewer speed-ups keep the ball
        // slow enough for a tap in the middle of the mouse.
        manager.IncreaseSpeedEach = 10;
        var circle = Get<RectTransform>(manager, "Circle");
        TapOn();
        // Exactly one floating text is active after the first hit, and it shows that hit's score,
        // which is the whole score so far.
        GameObject floating = Engine.Objects.Single(go => go.activeInHierarchy && go.GetComponent<bl_FloatingText>() != null);
        Assert.Equal($"+{GamePlayer.Instance().CurrentScore}", floating.GetComponent<Text>().text);
        Assert.True(Effect(manager, "SuccessPrefab").activeSelf || Effect(manager, "CatchPerfectPrefab").activeSelf);
        int hits = 1;
        // Keeps tapping on the mouse until the ring has turned; each hit scores at least 2, hence
        // the lower bound below.
        for (; circle.localEulerAngles.z == 0; hits++)
            TapOn();
        Assert.True(GamePlayer.Instance().CurrentScore >= 2 * hits);
        // The score text is padded to three digits, e.g. 7 shows as 007.
        Assert.Equal(GamePlayer.Instance().CurrentScore.ToString("000"), Get<Text>(manager, "ScoreText").text);
        Assert.Equal(1, Lifes(manager));

        // The audio button pauses the listener and shows Off in red.
        Do("click AudioButton");
        Assert.True(AudioListener.pause);
        Assert.Equal("Audio\n<color=red>Off</color>", Get<Text>(manager, "AudioText").text);
    }

    [Fact]
    public void Scoring_FollowsTheDistanceRuleWithAMinimumAndThePlayCountBonus()
    {
        var manager = Round();
        float mouse = Get<RectTransform>(manager, "MarksObject").localEulerAngles.z;
        // Calculate scores from the distance to the mouse: 2.4 degrees off adds 10 - 2 + 1 + 1 =
        // 10.
        manager.Calculate(mouse - 2.4f, true);
        Assert.Equal(10 - 2 + 1 + 1, GamePlayer.Instance().CurrentScore);
        // A frame passes between hits, and the mouse's angle is read again after it.
        Engine.Step();
        mouse = Get<RectTransform>(manager, "MarksObject").localEulerAngles.z;
        // 30 degrees off adds only the minimum of 1 + 1, so the total is 12.
        manager.Calculate(mouse + 30, true);
        Assert.Equal(10 + 1 + 1, GamePlayer.Instance().CurrentScore);
        Engine.Step();
        // A hit a few degrees across 0 scores as a hit the same few degrees off elsewhere.
        Get<RectTransform>(manager, "MarksObject").localEulerAngles = new Vector3(0, 0, 3);
        // 358 against 3 is 5 degrees apart across 0, so this hit adds 10 - 5 + 1 + 1 and the total
        // is 19.
        manager.Calculate(358, true);
        Assert.Equal(12 + 10 - 5 + 1 + 1, GamePlayer.Instance().CurrentScore);
        Engine.Step();
        // With a play count of 7, a perfect hit adds 11 + 3 instead of 12, for 33.
        GamePlayer.Instance().SavePlayCount(7);
        Hit(manager);
        Assert.Equal(19 + 11 + 3, GamePlayer.Instance().CurrentScore);
    }

    [Fact]
    public void Streaks_ThreePerfectsMakeACombo_AndEveryThirdHitSpeedsTheBallUp()
    {
        var manager = Round();
        var ball = Find<bl_Ball>();
        // Two hits then a miss leave the speed at 10. The third hit brings it to 25, so the miss
        // does not reset the count of hits for speed-ups.
        Hit(manager);
        Hit(manager);
        TapOff();
        Assert.Equal(10f, ball.Speed);
        Hit(manager);
        Assert.Equal(25f, ball.Speed);
        Assert.False(Effect(manager, "ComboPrefab").activeSelf);
        // The third perfect in a row after the miss shows the combo, which hides again within 0.6
        // s.
        Hit(manager);
        Hit(manager);
        Assert.True(Effect(manager, "ComboPrefab").activeSelf);
        Wait(0.6f);
        Assert.False(Effect(manager, "ComboPrefab").activeSelf);
        // A hit 9 degrees off breaks the run, so the two perfects after it do not reach three.
        manager.Calculate(Get<RectTransform>(manager, "MarksObject").localEulerAngles.z + 9, true);
        Engine.Step();
        Hit(manager);
        Hit(manager);
        Assert.False(Effect(manager, "ComboPrefab").activeSelf);
    }

    [Fact]
    public void Lives_AreTakenWhenTheMouseHasRun_OrAtOnceByTheNextTap()
    {
        var manager = Round();
        // The first miss takes its life only after a full second: still 3 at 0.9 s, 2 at 1.0 s.
        TapOff();
        Assert.Equal(3, Lifes(manager));
        Wait(0.9f);
        Assert.Equal(3, Lifes(manager));
        Wait(0.1f);
        Assert.Equal(2, Lifes(manager));
        // The next tap takes a pending life at once. After two more misses the count is 1, with
        // the second miss's life still pending, the ball stopped and the end panel not yet shown.
        TapOff();
        TapOff();
        Assert.Equal(1, Lifes(manager));
        Assert.Equal(0f, Find<bl_Ball>().Speed);
        Assert.False(Get<GameObject>(manager, "gameEndPanel").activeSelf);
        Wait(1f);
        Assert.Equal(0, Lifes(manager));
        Assert.False(manager.isPlaying);
    }

    [Fact]
    public void GameOver_PaysAQuarterOfTheScoreSavesAndPostsTheBestAndVibrates()
    {
        Start();
        // Starts from 10 coins and a best of 5; Round(fresh: false) keeps these saved values.
        GamePlayer.Instance().SaveCoin(10);
        GamePlayer.Instance().SaveBestScore(5);
        var manager = Round(fresh: false);
        Hit(manager);
        // A perfect hit (12) and one 30 degrees off (2) make 14.
        manager.Calculate(Get<RectTransform>(manager, "MarksObject").localEulerAngles.z + 30, true);
        Assert.Equal(14, GamePlayer.Instance().CurrentScore);
        LoseAllLives();
        // Game over pays a quarter of the score in whole coins: 14 / 4 = 3, so 10 + 3.
        Assert.Equal(10 + 3, GamePlayer.Instance().LoadCoin(0));
        Assert.Equal("13", Get<Text>(manager, "coinText").text);
        Assert.Equal("RewardCoin : 3", Get<Text>(manager, "rewardCoinText").text);
        Assert.Equal(14, GamePlayer.Instance().LoadBestScore(0));
        Assert.True(Get<GameObject>(manager, "gameEndPanel").activeSelf);
        Assert.Equal(1, Count("Handheld.Vibrate"));
        Assert.False(Get<AudioSource>(manager, "BackgroudSource").isPlaying);
        // Showing the leaderboard logs the saved best.
        TORREREN_AppHelper.Instance.GPGS_AGC_ShowLeaderboardUI(GPGSIds.leaderboard_best_score);
        Assert.Equal(1, Count("Leaderboard YOUR_LEADERBOARD_ID: best 14"));
        // While the end panel stays open, no interstitial is shown.
        Wait(1.1f);
        Assert.Equal(0, Count("Ads: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID_AOS shown"));
    }

    [Fact]
    public void Continue_AWatchedVideoResumesTheRoundOnce_ThenTheSecondGameOverShowsTheInterstitial()
    {
        var manager = Round();
        Hit(manager);
        Hit(manager);
        Hit(manager);
        int score = GamePlayer.Instance().CurrentScore;
        LoseAllLives();
        var end = Find<bl_EndGameManager>();
        // After game over the end panel counts down from 10.
        Wait(0.1f);
        Assert.Equal("10", end.countDown.text);
        Assert.Equal(1, Count("Analytics: GameEnd"));
        // The video takes about 3 s. Once IsAdImage is set, the panel closes and the round counts
        // down again with the same score, full lives and the ball speed kept, which is 25 after
        // three hits.
        Do("click adButton");
        Wait(3.1f);
        Assert.True(GamePlayer.Instance().IsAdImage);
        Wait(0.5f);
        Assert.False(end.gameObject.activeSelf);
        Until(() => manager.isPlaying);
        Assert.Equal(score, GamePlayer.Instance().CurrentScore);
        Assert.Equal(3, Lifes(manager));
        Assert.Equal("Lifes3", Health(manager));
        Assert.Equal(25f, Find<bl_Ball>().Speed);

        // The second game over pays nothing more for the score that the first one paid for.
        LoseAllLives();
        // Coins stay at one quarter of the score, paid once by the first game over.
        Assert.Equal(score / 4, GamePlayer.Instance().LoadCoin(0));
        // This time the end panel does not reopen; within 1.1 s the reward panel and the
        // interstitial show.
        Wait(1.1f);
        Assert.False(end.gameObject.activeSelf);
        Assert.True(Named("gameRewardPanel").activeSelf);
        Assert.Equal(1, Count("Ads: interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID_AOS shown"));
    }

    [Fact]
    public void ContinueOffer_IsMadeForAHundredWithoutABest_UntilItsCountdownEnds()
    {
        Start();
        GamePlayer.Instance().SaveBestScore(1000);
        var manager = Round(fresh: false);
        // A score of exactly 100 opens the continue offer even though the best is 1000.
        GamePlayer.Instance().CurrentScore = 100;
        LoseAllLives();
        var end = Find<bl_EndGameManager>();
        Assert.NotNull(end);
        Assert.False(Named("gameRewardPanel").activeSelf);
        // Left alone, the offer's countdown runs out within about 10 s and hands over to the
        // reward panel.
        Wait(11f);
        Assert.True(Named("gameRewardPanel").activeSelf);
        Assert.False(end.gameObject.activeSelf);
    }

    [Fact]
    public void RewardPanelHome_ShowsTheScoresAndCoinsInTheLobby()
    {
        Start();
        GamePlayer.Instance().SaveBestScore(1000);
        GamePlayer.Instance().SaveCoin(7);
        var manager = Round(fresh: false);
        // Two hits score well under the best of 1000.
        Hit(manager);
        Hit(manager);
        int score = GamePlayer.Instance().CurrentScore;
        LoseAllLives();
        // Neither a best score nor 100: no continue offer.
        Assert.False(Get<GameObject>(manager, "gameEndPanel").activeSelf);
        // Going home loads the lobby, which shows the last score, the saved best and the coins
        // with this round's quarter added: 7 + score / 4.
        Do("click BtnGoHome");
        Wait(0.5f);
        var lobby = Find<Bl_LobbyManager>();
        Assert.NotNull(lobby);
        Wait(0.1f);
        Assert.Equal(score.ToString(), Get<Text>(lobby, "MainMenuScoreText").text);
        Assert.Equal("1000", Get<Text>(lobby, "ScoreText").text);
        Assert.Equal((7 + score / 4).ToString(), Get<Text>(lobby, "coinText").text);
    }
}
