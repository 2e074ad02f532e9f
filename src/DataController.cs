/*
 * Keeps its GameObject alive across scene loads and offers a static helper that loads a Resources
 * text asset by name and deserializes its JSON into the requested type.
 */
using Newtonsoft.Json;
using UnityEngine;

public class DataController : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public static T LoadGameData<T>(string gameDataFileName)
    {
        TextAsset dataAsJson = Resources.Load(gameDataFileName) as TextAsset;
        return JsonConvert.DeserializeObject<T>(dataAsJson.text);
    }
}
