/*
 * The scene "guide": the ad SDK's guide screen, GuideMain with its text and one button for each of
 * its public methods, as the engine's scene loader would build it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GuideScene
{
    public static void Build()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var main = MainScene.UI("GuideMain", canvas.transform).AddComponent<GuideMain>();
        main.text = MainScene.Label("text", canvas.transform, "");
        var actions = new (string, UnityEngine.Events.UnityAction)[]
        {
            ("ReadyBanner", main.ReadyBanner), ("ReadyInterstitial", main.ReadyInterstitial), ("ReadyVideo", main.ReadyVideo),
            ("CreateBanner", main.CreateBanner), ("CreateInterstitial", main.CreateInterstitial), ("CreateVideo", main.CreateVideo),
            ("CreatePoint", main.CreatePoint), ("RemoveBanner", main.RemoveBanner),
        };
        foreach (var (name, action) in actions)
            MainScene.Btn(name, canvas.transform).onClick.AddListener(action);
    }
}
