/// <summary>
/// Version and build-number strings read from the build settings JSON resource.
/// </summary>
public class BuildSetting
{
    public string bundleVersion { get; set; }
    public string androidBundleVersionCode{ get; set; }
    public string iOSBuildNumber { get; set; }

}
