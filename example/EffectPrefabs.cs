// The engine's part of the game: the prefabs of the coin animation, the floating text and the
// float video ad, kept under their Resources paths as the editor's files would hold them.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Scenes;

public static class EffectPrefabs
{
    public static void Register()
    {
        var coin = Host.BuildPrefab("CoinImage", root => root.AddComponent<Image>().sprite = new Sprite { name = "coin" });
        Host.RegisterResource("Dialogs/AddCoinsAnimation", Host.BuildPrefab("AddCoinsAnimation", root =>
        {
            root.AddComponent<Canvas>();
            var animation = root.AddComponent<AddCoinsAnimation>();
            animation.coinImagePrefab = coin;
            animation.coinAnimContainer = Node("Container", root.transform).transform;
        }));
        Host.RegisterResource("Prefabs/FloatText", Host.BuildPrefab("FloatText", root =>
        {
            var text = root.AddComponent<FadeUpAway>();
            Set(text, "infoText", Label("InfoText", root.transform, ""));
        }));
        Host.RegisterResource("Prefabs/Ads/FloatVideoAd", Host.BuildPrefab("FloatVideoAd", root =>
        {
            root.AddComponent<CanvasGroup>();
            var ad = root.AddComponent<FloatVideoAd>();
            Set(ad, "videoPlayer", root.AddComponent<VideoPlayer>());
            Set(ad, "videoView", Node<RawImage>("VideoView", root.transform));
            var button = MakeButton("CallToAction", root.transform, ad.OnAdClick, 0, -200);
            Set(ad, "callToAction", button);
            Set(ad, "callToActionTxt", Label("Text", button.transform, ""));
            Set(ad, "title", Label("Title", root.transform, ""));
        }));
    }
}
