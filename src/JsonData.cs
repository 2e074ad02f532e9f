/// <summary>
/// Lazy singleton whose constructor reloads the character JSON, so every construction, direct or
/// through Instance, refreshes JsonCharacterData.
/// </summary>
public class JsonData
{
    private static JsonData _instance;
    
    public JsonData()
    {
        InitJsonData();
    }

    public static JsonData Instance()
    {
        if (_instance == null)
        {
            _instance = new JsonData();
        }
        return _instance;
    }

    public void InitJsonData()
    {
        JsonCharacterData.LoadJson();
    }
}
