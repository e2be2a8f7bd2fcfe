/*
 * Game-over panel: when shown it hides the pause button, freezes the play timer and shows the
 * run's time beside the stored best, saving a new best when this run is longer. Pausing the game
 * and showing ads wait until the slide-in ends. Restart and Exit resume the game, put the banner
 * away and restore the pause button before handing off to the game controller.
 */
using UnityEngine;

public class AUUIOverPanel : AUUIBasePanel<AUUIOverPanel>
{
    [SerializeField] GameObject _objPause;
    [SerializeField] GameObject _objRestart;
    [SerializeField] GameObject _objExit;
    [SerializeField] UILabel _lblBestTime;
    [SerializeField] UILabel _lblNowTime;

    void OnEnable()
    {
        UIEventListener.Get(_objRestart).onClick += ButtonClick;
        UIEventListener.Get(_objExit).onClick += ButtonClick;
    }

    void OnDisable()
    {
        UIEventListener.Get(_objRestart).onClick -= ButtonClick;
        UIEventListener.Get(_objExit).onClick -= ButtonClick;
    }

    void ButtonClick(GameObject obj)
    {
        if (obj == _objRestart)
        {
            PauseController.Resume();
            AUAd.CacheBanner();
            AUAd.HideBanner();

            // Restores the pause button that Show turned off.
            _objPause.SetActive(true);
            AUGameController.Restart();
        }
        else if (obj == _objExit)
        {
            PauseController.Resume();
            AUAd.CacheBanner();
            AUAd.HideBanner();

            _objPause.SetActive(true);
            AUGameController.Exit();
        }
    }

    public override bool Show()
    {
        if (base.Show())
        {
            _objPause.SetActive(false);

            AUPlayUI ui = AUPlayUI.instance;
            ui.StopTiming();
            // Read right after StopTiming, so this is the time the run ended.
            float passtime = ui.passTime;
            _lblNowTime.text = passtime.ToString("f2");

            float bestTime = SaveRecord(passtime);
            _lblBestTime.text = bestTime.ToString("f2");

            return true;
        }
        return false;
    }

    protected override void Showed()
    {
        base.Showed();
        PauseController.Pause();
        AUAd.ShowBanner();
        AUAd.ShowInterstitial();
    }

    float SaveRecord(float curTime)
    {
        int curLevel = FindObjectOfType<AUGameController>().curLevel;
        // E.g. level 2 uses the key "Level2BestTime".
        string field = "Level" + curLevel.ToString() + "BestTime";

        float bestTime = PlayerPrefs.GetFloat(field);

        // A missing key reads as 0, so the first finished run is always saved; a larger time
        // counts as the better one.
        if (curTime > bestTime)
        {
            PlayerPrefs.SetFloat(field, curTime);
            AULeaderboard.ReportTime(curLevel, curTime);
            return curTime;
        }
        return bestTime;
    }
}
