/*
 * Lazy singleton that holds in-memory player state and reads and writes stored values through
 * PlayerPrefs, one key per setting. Save methods write at once, and Load methods return the
 * caller's default when the key is absent. Properties and stored values are separate:
 * SaveSelectedCharacter is the only save that also updates its property, and SaveBestScore raises
 * isBestScore instead of setting BestScore. Creating the instance bumps a stored play counter.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePlayer
{
    public GamePlayer()
    {
        // With no stored count the default 1 is read, so the first creation saves 2; each later
        // creation adds one.
        var playCount = LoadPlayCount(1);
        SavePlayCount(++playCount);
    }

    private static GamePlayer _instance;
    public static GamePlayer Instance()
    {
        // Instance builds the object only while _instance is null, so the play counter moves once
        // per static lifetime through this path.
        if (_instance == null)
        {
            _instance = new GamePlayer();
        }
        return _instance;
    }

    public bool isBestScore { get; set; }
    public bool IsAdImage { get; set; }

    public int CurrentScore { get; set; }
    public int BestScore { get; set; }
    public int Coin { get; set; }
    public int EndPanelCount;

    public List<int> CharacterIdList { get; set; }
    public int SelectedCharacter { get; set; }
    public bool OptionAudio { get; set; }
    public void SaveCharacter(int characterId, int value)
    {
        // Ownership is kept per character under the prefix joined to the ID by an underscore; the
        // store writes 1 to mean owned.
        PlayerPrefs.SetInt(string.Format("{0}_{1}", CHARACTER_KEY, characterId), value);
    }

    public int LoadCharacter(int characterId, int defaultValue)
    {
        return PlayerPrefs.GetInt(string.Format("{0}_{1}", CHARACTER_KEY, characterId), defaultValue);
    }

    public void SaveSelectedCharacter(int value)
    {
        // Sets the property as well as the stored value, so readers of SelectedCharacter see the
        // change without reloading.
        SelectedCharacter = value;
        PlayerPrefs.SetInt(SELECTCHARACTER_KEY, value);
    }

    public int LoadSelectedCharacter(int defaultValue)
    {
        return PlayerPrefs.GetInt(SELECTCHARACTER_KEY, defaultValue);
    }

    public void SaveCoin(int value)
    {
        PlayerPrefs.SetInt(COIN_KEY, value);
    }

    public int LoadCoin(int defaultValue)
    {
        return PlayerPrefs.GetInt(COIN_KEY, defaultValue);
    }

    public void SaveBestScore(int value)
    {
        // Raised on every save and never cleared in this class, so it reads as "a best score was
        // saved this session".
        isBestScore = true;
        PlayerPrefs.SetInt(BEST_SCORE_KEY, value);
    }

    public int LoadBestScore(int defaultValue)
    {
        return PlayerPrefs.GetInt(BEST_SCORE_KEY, defaultValue);
    }

    public void SaveAudio(int value)
    {
        PlayerPrefs.SetInt(AUDIO_KEY, value);
    }

    public int LoadAudio(int defaultValue)
    {
        return PlayerPrefs.GetInt(AUDIO_KEY, defaultValue);
    }

    public void SaveOptionAudio(int value)
    {
        PlayerPrefs.SetInt(OPTIONAUDIO_KEY, value);
    }

    public int LoadOptionAudio(int defaultValue)
    {
        return PlayerPrefs.GetInt(OPTIONAUDIO_KEY, defaultValue);
    }

    public void SavePlayCount(int value)
    {
        PlayerPrefs.SetInt(PLAYCOUNT_KEY, value);
    }

    public int LoadPlayCount(int defaultValue)
    {
        return PlayerPrefs.GetInt(PLAYCOUNT_KEY, defaultValue);
    }

    private const string BEST_SCORE_KEY = "taptapcircle.platform.bestscore";
    private const string AUDIO_KEY = "taptapcircle.platform.audio";
    private const string SELECTCHARACTER_KEY = "taptapcircle.platform.selectedcharacter";
    private const string COIN_KEY = "taptapcircle.platform.coin";
    private const string CHARACTER_KEY = "taptapcircle.platform.character";
    private const string OPTIONAUDIO_KEY = "taptapcircle.platform.optionaudio";
    private const string PLAYCOUNT_KEY = "taptapcircle.platform.playcount";
}
