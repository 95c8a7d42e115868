// Stand-in of the ad service: no ad is fetched or shown; each call prints which ad was asked for.
using System;

public class AdCallerScriptCombo
{
    public static AdCallerScriptCombo Instance { get; } = new AdCallerScriptCombo();

    public void ShowBannerAd() => Asked("banner");
    public void LoadAdCall() => Asked("load");
    public void PauseAdCall() => Asked("pause");
    public void LevelCompleteAdCall() => Asked("level complete");
    public void LevelFailedAdCall() => Asked("level failed");

    static void Asked(string ad) => Console.WriteLine("ad asked for: " + ad);
}
