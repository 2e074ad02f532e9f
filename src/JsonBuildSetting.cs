/*
 * Holds build settings in a static field that stays an empty object until LoadJson replaces it
 * with the buildsetting resource.
 */
using UnityEngine;

public class JsonBuildSetting : ScriptableObject
{
    public static BuildSetting buildSetting = new BuildSetting();
   
    public static BuildSetting GetData()
    {
        return buildSetting;
    }

    public static void LoadJson()
    {
        buildSetting = DataController.LoadGameData<BuildSetting>(StringData.JsonBuildSettingData);
    }

}
