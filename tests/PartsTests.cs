/*
 * Checks single game parts outside a full round: loading the character and build data, the
 * floating coin image, the fade helpers, and the small scene helpers and ball speed calls. Each
 * test first calls World.Start, which resets the engine and the game's static values on fresh
 * saved data. Time then moves only through Wait, so every expectation is a time window in engine
 * seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

public class PartsTests
{
    [Fact]
    public void Data_LoadsTheCatsAndTheBuildSettings()
    {
        Start();
        List<CharacterData> cats = DataController.LoadGameData<List<CharacterData>>(StringData.JsonCharacterData);
        Assert.All(cats, cat => Assert.InRange(cat.CharacterId, ConstData.startCharacterId, ConstData.endCharacterId));
        Assert.Equal((10000, 0), (cats[0].CharacterId, cats[0].SellType));
        Assert.Contains(cats, cat => cat.SellType == 2);
        // Constructing JsonData fills JsonCharacterData, which must hold as many entries as the
        // direct load above.
        new JsonData();
        Assert.Equal(cats.Count, JsonCharacterData.GetData().Count);
        JsonBuildSetting.LoadJson();
        Assert.Equal("1.0.0", JsonBuildSetting.GetData().bundleVersion);
        // A missing data name is expected to throw rather than return null.
        Assert.Throws<System.NullReferenceException>(() => DataController.LoadGameData<BuildSetting>("missing"));
    }

    [Fact]
    public void FloatingImage_CurvesToItsTargetFadesAndHides()
    {
        Start();
        var image = new GameObject("Coin");
        image.AddComponent<CanvasGroup>();
        var floating = image.AddComponent<bl_FloatingImage>();
        var target = new GameObject("Target").GetComponent<RectTransform>();
        target.position = new Vector3(100, 0, 0);
        floating.DoFloat(Vector3.zero, target, 50);
        // At 0.2 s the image is at full scale. At 0.9 s it is above its straight path to the
        // target and partly faded. By 3.1 s it sits on the target's x and is hidden.
        Wait(0.2f);
        Assert.Equal(1f, image.transform.localScale.x, 1);
        Wait(0.7f);
        Assert.True(image.transform.position.y > 10);
        Assert.InRange(image.GetComponent<CanvasGroup>().alpha, 0.1f, 0.85f);
        Wait(2.2f);
        Assert.False(image.activeSelf);
        Assert.Equal(100f, image.transform.position.x, 1);
    }

    [Fact]
    public void Fades_ReachTheirAlphaAndCallBack()
    {
        Start("Game");
        var fadeImage = Named("Fade").GetComponent<Image>();
        Wait(0.5f);
        Assert.InRange(fadeImage.color.a, 0.15f, 0.45f);
        Wait(0.5f);
        Assert.False(fadeImage.gameObject.activeSelf);

        var image = new GameObject("Image").AddComponent<Image>();
        int calls = 0;
        // FadeIn takes the alpha down to 0 within a second and calls its callback exactly once;
        // FadeOut with a null callback ends at the alpha asserted below.
        new bl_FadeIn().FadeIn(image, () => calls++);
        Wait(0.5f);
        Assert.InRange(image.color.a, 0.01f, 0.99f);
        Wait(0.5f);
        Assert.Equal((0f, 1), (image.color.a, calls));
        new bl_FadeIn().FadeOut(image, null);
        Wait(1f);
        Assert.Equal(0.627451f, image.color.a);
    }

    [Fact]
    public void Helpers_RotatorAnimationCallbackAndBall()
    {
        Start("Lobby");
        Wait(0.5f);
        Assert.Equal(100f, Named("Decoration").transform.localEulerAngles.z, 0);

        Start("Game");
        Wait(0.1f);
        var manager = Find<bl_GameManager>();
        var callback = Find<bl_AnimationCallback>();
        callback.Play();
        Assert.True(manager.isPlaying && !manager.isPaused);
        callback.DesactiveObject();
        Assert.False(callback.gameObject.activeSelf);

        var ball = Find<bl_Ball>();
        // Stop, reset and slow each set a fixed speed: 0, 10 and 4.
        ball.StopBall();
        Assert.Equal(0f, ball.Speed);
        ball.ResetBall();
        Assert.Equal(10f, ball.Speed);
        ball.SlowBall();
        Assert.Equal(4f, ball.Speed);
    }
}
