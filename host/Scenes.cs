// The game's three scenes, built in code as their scene files would hold them: the objects, the
// game's components and their serialized references. A reference a builder leaves unset is filled
// by Fill: an object named after the field, with that component.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Instance fields of any access, so the private fields Unity serializes through
    /// [SerializeField] can be read and set; static fields are left out.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // The ball and the mouse turn about the ring's centre; their trigger circles at the ring's
    // radius touch while they are within about DifDistance (10) degrees of each other.
    const float RingRadius = 300f, TriggerRadius = 26f;

    public static void Register()
    {
        // These keys must match the names passed to LoadScene.
        Engine.Scenes[StringData.SceneLobby] = Lobby;
        Engine.Scenes[StringData.SceneGame] = Game;
        Engine.Scenes["Intro"] = Intro;
    }

    static void Intro()
    {
        // Fill gives every serialized reference of bl_IntroManager that is still unset a child
        // object of its own.
        Fill(Make("Intro", null, typeof(bl_IntroManager)).GetComponent<bl_IntroManager>());
        Make("DataController", null, typeof(DataController));
    }

    static void Lobby()
    {
        GameObject root = Make("Lobby", null, typeof(Bl_LobbyManager));
        var lobby = root.GetComponent<Bl_LobbyManager>();
        // Each Put makes a child named after the lobby field and sets that field, so the nesting
        // below is the panel tree, e.g. MainPanel/BestScoreObject/ScoreText.
        Transform main = Put(lobby, "MainPanel", root.transform).transform;
        Put(lobby, "ScoreText", Put(lobby, "BestScoreObject", main).transform);
        Put(lobby, "coinText", Put(lobby, "CoinObject", main).transform);
        Put(lobby, "BtnCharacter", Put(lobby, "Obj_Character", main).transform);
        Transform ranking = Put(lobby, "Obj_Ranking", main).transform;
        Put(lobby, "BtnRanking", ranking);
        Put(lobby, "rankingImg", ranking);
        Put(lobby, "audioToggle", Put(lobby, "Obj_Audio", main).transform);
        // No scene file holds the listener, so the Play button is wired here, and the Agree button
        // below in the same way.
        Put(lobby, "PlayObject", main, typeof(Button)).GetComponent<Button>().onClick.AddListener(lobby.OnPlay);
        Make("Decoration", main, typeof(Image), typeof(bl_Rotator));
        GameObject privacy = Put(lobby, "Obj_PanPrivacy", root.transform);
        Make("Agree", privacy.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(TORREREN_AppHelper.Instance.AgreePolicy);
        // While building, no Awake runs, and Load wakes only what is active in the hierarchy, so a
        // panel hidden here wakes only when it is shown.
        privacy.SetActive(false);

        GameObject storePanel = Put(lobby, "StorePanel", root.transform, typeof(bl_StoreManager));
        var store = storePanel.GetComponent<bl_StoreManager>();
        Put(lobby, "BtnClose", storePanel.transform);
        Put(lobby, "CatPanel", storePanel.transform);
        // Fill runs before the copy below so that tapSoundSource exists by then. The store then
        // shares these three objects with the lobby, instead of Fill(store) making its own.
        Fill(lobby, main);
        foreach (string shared in new[] { "BtnClose", "CatPanel", "tapSoundSource" })
            Set(store, shared, lobby.GetType().GetField(shared, Fields).GetValue(lobby));
        Set(store, "lobbyMgr", lobby);
        GameObject buyPanel = Put(store, "chacterPanel", storePanel.transform);
        foreach (string field in new[] { "ModalPanel", "selectCharacter", "btnYes", "btnNo" })
            Put(store, field, buyPanel.transform);
        buyPanel.SetActive(false);
        // The slot prefab: its children in the store's child order.
        GameObject prefabs = Make("Prefabs", storePanel.transform);
        prefabs.SetActive(false);
        Transform slot = Put(store, "btnCharacter", prefabs.transform).transform;
        string[] parts = { "HoldText", "SelectText", "SoonText", "CoinText", "CoinIcon", "CatImage", "AdImage", "NoSaleImage" };
        string[] texts = { "Hold", "Select", "Coming soon", "0" };
        for (int i = 0; i < parts.Length; i++)
        {
            // The first four parts get a Text with texts[i], the rest an Image: i = 3 is CoinText
            // reading "0", and i = 4 is CoinIcon. Of all eight parts, only CatImage stays active.
            GameObject part = Make(parts[i], slot, i < texts.Length ? typeof(Text) : typeof(Image));
            part.SetActive(parts[i] == "CatImage");
            if (i < texts.Length) part.GetComponent<Text>().text = texts[i];
        }
        // No parent is given, so the store's remaining references become children of StorePanel.
        Fill(store);
        // Hidden only after every reference is set, for the same reason as the privacy panel.
        storePanel.SetActive(false);
    }

    static void Game()
    {
        GameObject root = Make("Game", null, typeof(bl_GameManager), typeof(bl_AdManager));
        var manager = root.GetComponent<bl_GameManager>();
        Transform circle = Put(manager, "Circle", root.transform, typeof(Image)).transform;
        // The ball's trigger sits RingRadius above its own origin, so turning the ball about the
        // ring's centre carries the trigger round the ring, together with the cat objects under
        // CenterTrans.
        GameObject ball = Ring(Make("Ball", circle, typeof(bl_Ball)));
        GameObject center = Put(ball.GetComponent<bl_Ball>(), "CenterTrans", ball.transform);
        center.transform.localPosition = new Vector3(0, RingRadius, 0);
        Put(manager, "catObj", center.transform);
        Put(manager, "catTailObj", center.transform);
        // The marks get the same trigger. Two such triggers touch when the chord between them, 2 ×
        // 300 × sin(θ/2), is at most 2 × 26, which holds for θ up to about 9.9 degrees.
        Ring(Put(manager, "MarksObject", circle, typeof(Image)));
        Put(manager, "MarksObjectBad", circle, typeof(Image)).SetActive(false);
        // The timer runs out a second after the ball could have gone round once at its starting speed.
        float seconds = 360f / (ball.GetComponent<bl_Ball>().Speed * 4f) + 1;
        Put(manager, "CircleTimerAnim", root.transform, typeof(bl_AnimationCallback))
            .GetComponent<Animator>().AddClip("Timer", seconds * manager.CircleTimerSpeed, "OnTimeCompleted");
        GameObject prefabs = Make("Prefabs", root.transform);
        prefabs.SetActive(false);
        // Placed under the inactive Prefabs object, so the floating-text template stays hidden and
        // is never woken.
        Put(manager, "FloatTextPrefab", prefabs.transform, typeof(bl_FloatingText), typeof(Text), typeof(CanvasGroup));
        foreach (string effect in new[] { "ComboPrefab", "CatchPerfectPrefab", "SuccessPrefab", "FailPrefab" })
            Put(manager, effect, root.transform, typeof(Image)).SetActive(false);
        Button audio = Make("AudioButton", root.transform, typeof(Button)).GetComponent<Button>();
        audio.onClick.AddListener(manager.SetAudio);
        Put(manager, "AudioText", audio.transform);
        // Fill skips arrays, because an array type is not a UnityEngine.Object, so TapSounds and
        // ArrHealthImg are set here by hand.
        Set(manager, "TapSounds", new[] { new AudioClip { name = "Tap1" }, new AudioClip { name = "Tap2" } });
        Sprite[] lifes = new[] { "Lifes3", "Lifes2", "Lifes1" }.Select(name => new Sprite { name = name }).ToArray();
        Set(manager, "ArrHealthImg", lifes);
        // HealthImg starts on lifes[0], Lifes3. Put adds the field's component type, which this
        // line needs to be an Image.
        Put(manager, "HealthImg", root.transform).GetComponent<Image>().sprite = lifes[0];
        GameObject fade = Make("Fade", root.transform, typeof(Image), typeof(bl_FadeOut));
        fade.GetComponent<bl_FadeOut>().fade = fade.GetComponent<Image>();

        GameObject endPanel = Put(manager, "gameEndPanel", root.transform, typeof(bl_EndGameManager));
        var end = endPanel.GetComponent<bl_EndGameManager>();
        // The end manager's panel field points at its own object; a Put would make a second one.
        Set(end, "gameEndPanel", endPanel);
        // The reward panel is a child of the root, not of the end panel, so hiding one does not
        // hide the other.
        GameObject rewardPanel = Put(end, "gameRewardPanel", root.transform, typeof(bl_RewardEndManager));
        var reward = rewardPanel.GetComponent<bl_RewardEndManager>();
        Make("BtnGoHome", rewardPanel.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(reward.OnClick_BtnGoHome);
        foreach (string text in new[] { "coinText", "rewardCoinText", "rewardCoinPopupText" })
            Put(manager, text, rewardPanel.transform);
        // Filled after the hand-made references, because Fill leaves non-null fields as they are
        // and only adds what is still missing.
        Fill(manager);
        Fill(end);
        Fill(reward);
        endPanel.SetActive(false);
        rewardPanel.SetActive(false);
    }

    static GameObject Ring(GameObject go)
    {
        var trigger = go.AddComponent<Collider2D>();
        trigger.offset = new Vector2(0, RingRadius);
        trigger.radius = TriggerRadius;
        trigger.isTrigger = true;
        return go;
    }

    // Every object gets an Animator, so whatever the game animates has one.
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        // Animator is appended last, and a type already present is not added twice, so passing
        // Animator or a repeated type still gives one component.
        foreach (Type component in components.Append(typeof(Animator)))
            if (go.GetComponent(component) == null) go.AddComponent(component);
        return go;
    }

    // Makes the object a serialized field refers to and sets the field.
    static GameObject Put(Component owner, string field, Transform parent, params Type[] components)
    {
        FieldInfo info = owner.GetType().GetField(field, Fields);
        GameObject go = Make(field, parent, components);
        // A GameObject field gets the object itself. Any other field gets the component of its
        // type, which is added if the listed types did not include it. A field name the owner
        // lacks throws.
        Set(owner, field, info.FieldType == typeof(GameObject) ? go : go.GetComponent(info.FieldType) ?? go.AddComponent(info.FieldType));
        return go;
    }

    static void Set(Component owner, string field, object value) => owner.GetType().GetField(field, Fields).SetValue(owner, value);

    static void Fill(Component owner, Transform parent = null)
    {
        foreach (FieldInfo field in owner.GetType().GetFields(Fields))
        {
            bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField));
            // Only fields Unity would serialize, of a UnityEngine.Object type, and still null.
            if (!serialized || !typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || field.GetValue(owner) != null)
                continue;
            // GameObject and Component fields get a child named after the field. Other types, such
            // as an AudioClip or a Sprite, are made bare with their parameterless constructor.
            if (field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType))
                Put(owner, field.Name, parent ?? owner.transform);
            else
                field.SetValue(owner, Activator.CreateInstance(field.FieldType));
        }
    }
}
