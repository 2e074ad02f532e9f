/*
 * Holds the character list in a static field; it stays empty until LoadJson replaces it with the
 * CharacterData resource.
 */
using System.Collections.Generic;

public class JsonCharacterData
{
    public static List<CharacterData> List = new List<CharacterData>();

    public static List<CharacterData> GetData()
    {
        return List;
    }

    public static void LoadJson()
    {
        List = DataController.LoadGameData<List<CharacterData>>(StringData.JsonCharacterData);
    }
    
}
