/*
 * Shared string constants: buy and reward messages, scene names, colour names, audio labels, the
 * starting score text and Resources names.
 */
using UnityEngine;

public class StringData : ScriptableObject
{
    public const string BuyMessage = " 구매하시겠습니까?";
    public const string RewardMessage = "RewardCoin : ";
    public const string SceneGame = "Game";
    public const string SceneLobby = "Lobby";
    public const string BadColor = "red";
    public const string GoodColor = "green";
    public const string AudioOn = "On";
    public const string AudioOff = "Off";
    public const string InitScore = "000";
    public const string CatSoonImage = "commingsoon";
    /// <summary>
    /// Passed to Resources.Load, so these must match asset names inside a Resources folder, without
    /// extension.
    /// </summary>
    public const string JsonCharacterData = "CharacterData";
    public const string JsonBuildSettingData = "buildsetting";

}
