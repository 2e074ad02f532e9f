using Newtonsoft.Json;
using System.IO;
using UnityEngine;

public class DataController : MonoBehaviour
{
    void Start()
    {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Loads a TextAsset from a Resources folder by name without extension and deserializes it; a
    /// missing asset makes dataAsJson null and .text throws.
    /// </summary>
    public static T LoadGameData<T>(string gameDataFileName)
    {
        T gameData = default(T);
        TextAsset dataAsJson = Resources.Load(Path.Combine(string.Empty, gameDataFileName)) as TextAsset;
        gameData = JsonConvert.DeserializeObject<T>(dataAsJson.text);
        return gameData;
    }
}
