/*
 * Tests UI and scene effects by letting them run on the frame loop that Host drives. At set times
 * the tests sample position, alpha, fill, scale and sort order. Effects with serialized fields are
 * built through Make or by setting private fields by name through Scenes.Set. Several checks use
 * ranges or rounded comparisons, because the sampled times fall on frame boundaries.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The UI effects, each on the DOTween replacement and the frame loop.</summary>
public class EffectsTests
{
    public EffectsTests()
    {
        Play.Start();
        Host.Errors.Clear();
    }

    /// <summary>An inactive object, so its serialized fields are set before Awake, as the editor does.</summary>
    static T Make<T>(string name, Action<T, GameObject> setup = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var component = go.AddComponent<T>();
        setup?.Invoke(component, go);
        // The setup runs while the object is inactive. On activation, Unity runs Awake with the
        // fields already written.
        go.SetActive(true);
        return component;
    }

    [Fact]
    public void GuideMessageFadesInAndHidesAway()
    {
        // The toast still has an alpha of 0 at 0.5 s and is fully visible by 1.5 s. After Hide,
        // the message object is destroyed within half a second.
        UserGuideMsg.Show(Scenes.MakeCanvas("GuideCanvas"), "Go!");
        var msg = Host.Find("UserGuideMsg(Clone)").GetComponent<UserGuideMsg>();
        var toast = Host.Find("Toast").GetComponent<CanvasGroup>();
        Host.Run(0.5f);
        Assert.Equal(0f, toast.alpha);
        Host.Run(1f);
        Assert.Equal(1f, toast.alpha);
        Assert.Equal("Go!", Host.Find("MsgText").GetComponent<Text>().text);
        msg.Hide();
        Host.Run(0.5f);
        Assert.False(msg);
    }

    [Fact]
    public void FloatingTextRisesAndGoes()
    {
        var parent = Scenes.MakeCanvas("TextCanvas").transform;
        // By 1.1 s the text has risen to a height of 90 to 100 and faded to almost nothing. It is
        // destroyed before 1.4 s.
        FadeUpAway.ShowText(parent, "+5");
        var text = Host.Find("FloatText(Clone)");
        Assert.Equal("+5", text.transform.Find("InfoText").GetComponent<Text>().text);
        Host.Run(1.1f);
        Assert.InRange(text.transform.localPosition.y, 90f, 100f);
        Assert.InRange(text.GetComponent<CanvasGroup>().alpha, 0f, 0.2f);
        Host.Run(0.3f);
        Assert.False(text);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// The container and the particle start inactive. The target is an unparented RectTransform at
    /// the given point, and the hint button is a separate HintButtonAnim object. Field names such
    /// as cointText are used exactly as written.
    /// </summary>
    static FloatHintAnim HintBubble(Vector3 target) => Make<FloatHintAnim>("FloatHint", (hint, go) =>
    {
        var container = Scenes.Node("Container", go.transform);
        container.SetActive(false);
        Scenes.Set(hint, "container", container);
        foreach (var image in new[] { "countDownImage", "innerImage", "lightBgImage", "hintImage", "coinImage" })
            Scenes.Set(hint, image, Scenes.Node<Image>(image, container.transform));
        Scenes.Set(hint, "text", Scenes.Label("Text", container.transform, "FREE"));
        Scenes.Set(hint, "cointText", Scenes.Label("CoinText", container.transform, "200"));
        Scenes.Set(hint, "target", Scenes.Node<RectTransform>("Target", null, target.x, target.y));
        var particle = Scenes.Node("Particle", go.transform);
        particle.SetActive(false);
        Scenes.Set(hint, "particle", particle);
        Scenes.Set(hint, "hintButton", Scenes.Node<HintButtonAnim>("HintButton").gameObject);
    });

    [Fact]
    public void HintBubbleFliesInCountsDownTenSecondsAndShrinksAway()
    {
        var hint = HintBubble(new Vector3(4, 6));
        // After 1.1 s the bubble sits on its target, and no particle clone has appeared.
        hint.StartAnim(true);
        Host.Run(1.1f);
        Assert.Equal(new Vector3(4, 6), hint.transform.position);
        Assert.Null(Host.Find("Particle(Clone)"));
        // At 7 s the countdown ring is about half full. If it drains evenly over ten seconds, that
        // means the count began roughly two seconds in. The bubble is gone by 12.5 s.
        Host.Run(5.9f);
        var ring = Host.Find("countDownImage").GetComponent<Image>();
        Assert.InRange(ring.fillAmount, 0.45f, 0.55f);
        Host.Run(5.5f);
        Assert.False(hint);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ATapOnTheHintBubbleRunsItsCallbackOnce()
    {
        var hint = HintBubble(Vector3.zero);
        int taps = 0;
        hint.StartAnim(false);
        // This first click happens before any listener exists. The final count of 1 shows that
        // only the later click reached the callback, and the bubble is destroyed after that click.
        hint.OnButtonClicked();
        hint.RegisterClickListener(() => taps++);
        Host.Run(2f);
        hint.OnButtonClicked();
        Host.Run(0.5f);
        Assert.Equal(1, taps);
        Assert.False(hint);
    }

    [Fact]
    public void ProgressRingCallsBackOnceWhenTimeRunsOut()
    {
        var ring = Make<FloatHintProgressAnim>("Progress", (anim, go) => Scenes.Set(anim, "countDownImage", go.AddComponent<Image>()));
        int calls = 0;
        // With a two-second countdown, the ring is almost empty at 2.1 s but the callback has not
        // run yet. By 3.1 s the callback has run once and the fill is exactly 0.
        ring.SetCountDownTime(2f);
        ring.StartAnim(() => calls++);
        Host.Run(2.1f);
        Assert.Equal(0, calls);
        Assert.InRange(ring.GetComponent<Image>().fillAmount, 0f, 0.1f);
        Host.Run(1f);
        Assert.Equal(1, calls);
        Assert.Equal(0f, ring.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void BouncePanelShowsWithAnOvershootAndDismisses()
    {
        // The panel's rest position is x = 100. Show starts it at 330, overshoots to 70 by 0.5 s
        // and settles at 100 by 1 s, then calls back. Dismiss takes it back to 330 within 0.3 s. A
        // precision of 0 compares values rounded to whole units.
        var panel = Make<BounceRightAnim>("Panel", (anim, go) => go.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, 0));
        var rect = panel.GetComponent<RectTransform>();
        bool shown = false, dismissed = false;
        panel.Show(() => shown = true);
        Host.Run(0.1f);
        Assert.Equal(330f, rect.anchoredPosition.x, 0);
        Host.Run(0.4f);
        Assert.Equal(70f, rect.anchoredPosition.x, 0);
        Host.Run(0.5f);
        Assert.Equal(100f, rect.anchoredPosition.x, 0);
        Assert.True(shown);
        panel.Dismiss(() => dismissed = true);
        Host.Run(0.3f);
        Assert.Equal(330f, rect.anchoredPosition.x, 0);
        Assert.True(dismissed);
    }

    [Fact]
    public void HeartPopsRisesFadesAndGoes()
    {
        var heart = Scenes.Node<Image>("Heart");
        // Adding the component to an existing image starts the effect right away. At 3.05 s the
        // heart is 850 to 1000 units up, no more than 200 to either side, almost transparent and
        // scaled by 1.25 to 1.3. It is destroyed by 3.25 s.
        heart.gameObject.AddComponent<AddHeartAmin>();
        Host.Run(3.05f);
        Assert.InRange(heart.rectTransform.anchoredPosition.y, 850f, 1000f);
        Assert.InRange(Math.Abs(heart.rectTransform.anchoredPosition.x), 0f, 200f);
        Assert.InRange(heart.color.a, 0f, 0.05f);
        Assert.InRange(heart.transform.localScale.x, 1.25f, 1.3f);
        Host.Run(0.2f);
        Assert.False(heart);
    }

    [Fact]
    public void TranslatorGoesBackAndForthBetweenItsEnds()
    {
        // The mover runs between (0, 0) and (2, 1), so every point on its path has y equal to x /
        // 2.
        var mover = Make<CustomTranslate>("Mover", (translate, go) =>
        {
            go.AddComponent<Rigidbody2D>();
            translate.start = new Vector2(0, 0);
            translate.end = new Vector2(2, 1);
        });
        float max = 0;
        // Over 60 frames it must reach x ≈ 2 and then head back, ending between -0.2 and 1.5 on
        // the same line.
        for (int i = 0; i < 60; i++)
        {
            Host.Frame();
            max = Math.Max(max, mover.transform.position.x);
        }
        Assert.InRange(max, 2f, 2.2f);
        Assert.InRange(mover.transform.position.x, -0.2f, 1.5f);
        Assert.Equal(mover.transform.position.x / 2, mover.transform.position.y, 1);
    }

    [Fact]
    public void DragThresholdScalesWithTheScreenDensity()
    {
        int before = EventSystem.current.pixelDragThreshold;
        Scenes.Node<DragThresholdUtil>("DragThreshold");
        Host.Frame();
        // The threshold scales by dpi / 160 and is truncated to an int. A threshold of 10 at 320
        // dpi becomes 20.
        Assert.Equal((int)(before * Screen.dpi / 160), EventSystem.current.pixelDragThreshold);
    }

    [Fact]
    public void PortalsSpinAndObstaclesPickOneOfTheirStones()
    {
        Play.Open(3, 2);
        var swirl = Host.Find("Portal(Clone)").transform.Find("Swirl");
        float angle = swirl.localEulerAngles.z;
        // The portal swirl turns -1 degree each frame, so after ten frames its z angle has dropped
        // by 10.
        Host.Run(10 * Host.FrameTime);
        Assert.Equal(angle - 10, swirl.localEulerAngles.z, 3);
        var stone = Host.Find("Obstacle(Clone)").GetComponent<SpriteRenderer>().sprite.name;
        // An obstacle's sprite must be one of the three stone sprites.
        Assert.Contains(stone, new[] { "stone_1", "stone_2", "stone_3" });
    }

    [Fact]
    public void LoadingPanelOpensOnceAndClosesItselfAfterItsTime()
    {
        LoadingDialog.StartLoading();
        // A second StartLoading call and Escape must still leave exactly one LoadingPanel in the
        // dump. After EndLoading, the panel is gone one frame later.
        LoadingDialog.StartLoading();
        Host.Key(KeyCode.Escape);
        Assert.Single(Host.Dump().Split('\n'), l => l.StartsWith("LoadingPanel(Clone)"));
        LoadingDialog.EndLoading();
        Host.Frame();
        Assert.Null(Host.Find("LoadingPanel(Clone)"));

        bool dismissed = false;
        // A one-second panel is still there at 0.9 s. By 1.1 s it has closed and run its callback.
        LoadingDialog.ShowDialog(1f, () => dismissed = true);
        Host.Run(0.9f);
        Assert.NotNull(Host.Find("LoadingPanel(Clone)"));
        Host.Run(0.2f);
        Assert.True(dismissed);
        Assert.Null(Host.Find("LoadingPanel(Clone)"));
    }

    [Fact]
    public void StarEffectReplacesThePlainStarAndDoesNotStack()
    {
        // Registers the halo prefab under the resource path that the star effect loads.
        Host.RegisterResource("Prefabs/StarEffect/StarEffect_Halo", Host.BuildPrefab("StarEffect_Halo", root => root.AddComponent<SpriteRenderer>()));
        var star = Scenes.Node<TargetStar>("TargetStar");
        var plain = Scenes.Node("Star", star.transform);
        StarsManager.Instance.SetupStarEffect(star.gameObject, StarType.Halo);
        Host.Frame();
        // A second Halo call must not add a second halo. The plain Star child is hidden while the
        // halo is shown.
        StarsManager.Instance.SetupStarEffect(star.gameObject, StarType.Halo);
        Host.Frame();
        Assert.False(plain.activeSelf);
        Assert.Equal(1, star.transform.Cast<Transform>().Count(t => t.name == "StarEffect_Halo(Clone)"));
        // Default removes the halo and shows the plain star again, leaving it as the only child.
        StarsManager.Instance.SetupStarEffect(star.gameObject, StarType.Default);
        Host.Frame();
        Assert.Equal(1, star.transform.childCount);
        Assert.True(plain.activeSelf);
    }

    [Fact]
    public void BallIsBuiltWithItsEffectsInDrawOrder()
    {
        Host.RegisterResource("Prefabs/Balls/Ball_Fire", Host.BuildPrefab("Ball_Fire", root =>
        {
            root.AddComponent<ParticleSystem>();
            root.AddComponent<ParticleSystemRenderer>();
            foreach (var name in new[] { "Glow", "Sparks" })
            {
                Scenes.Node<ParticleSystem>(name, root.transform).gameObject.AddComponent<ParticleSystemRenderer>();
            }
            Scenes.Node<TrailRenderer>("Trail", root.transform);
        }));
        var container = Make<BallEffectContainer>("Ball", (ball, go) =>
        {
            // baseLayerOrder 20, scale 0.5 and local particles are the values the assertions below
            // trace through.
            Scenes.Set(ball, "baseLayerOrder", 20);
            Scenes.Set(ball, "scale", 0.5f);
            Scenes.Set(ball, "isParticleLocal", true);
        });
        container.AddEffect(BallType.Ball_Fire);
        Host.Frame();
        var effect = container.transform.Find("Ball_Fire(Clone)");
        var body = effect.Find("BallBody").GetComponent<SpriteRenderer>();
        Assert.Equal("Images/Balls/Ball_Fire", body.sprite.name);
        // With a base of 20, the sort orders are: trail 21, body and root particles 22, Glow 23,
        // Sparks 24. The trail sits under the body and the particles above it in child order.
        Assert.Equal(22, body.sortingOrder);
        Assert.Equal(new[] { 22, 23, 24, 21 }, new[] { effect.GetComponent<ParticleSystemRenderer>().sortingOrder,
            effect.Find("Glow").GetComponent<ParticleSystemRenderer>().sortingOrder, effect.Find("Sparks").GetComponent<ParticleSystemRenderer>().sortingOrder,
            effect.Find("Trail").GetComponent<TrailRenderer>().sortingOrder });
        Assert.Equal(0.5f, effect.localScale.x);
        Assert.Equal(ParticleSystemSimulationSpace.Local, effect.Find("Sparks").GetComponent<ParticleSystem>().simulationSpace);
        Assert.False(effect.Find("Trail").gameObject.activeSelf);
        // No prefab is registered for Ball1, and the test still expects no logged error.
        container.AddEffect(BallType.Ball1);
        Assert.Empty(Host.Errors);
    }
}
