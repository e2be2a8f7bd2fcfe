/*
 * Pause menu panel: Show shows ads and re-enables its buttons, Resume slides the panel out and
 * resumes the game only after the slide ends, and Restart or Exit resume at once and hand off to
 * the game controller.
 */
using UnityEngine;

public class AUUIPausePanel : AUUIBasePanel<AUUIPausePanel>
{
    [SerializeField] GameObject _objResume;
    [SerializeField] GameObject _objRestart;
    [SerializeField] GameObject _objExit;

    /// <summary>
    /// Set once a resume has started so clicks during the slide-out are ignored; cleared by the
    /// next successful Show.
    /// </summary>
    bool _isDisableButton;

    void OnEnable()
    {
        UIEventListener.Get(_objResume).onClick += ButtonClick;
        UIEventListener.Get(_objRestart).onClick += ButtonClick;
        UIEventListener.Get(_objExit).onClick += ButtonClick;
    }
    void OnDisable()
    {
        UIEventListener.Get(_objResume).onClick -= ButtonClick;
        UIEventListener.Get(_objRestart).onClick -= ButtonClick;
        UIEventListener.Get(_objExit).onClick -= ButtonClick;
    }

    void ButtonClick(GameObject obj)
    {
        if (_isDisableButton)
            return;

        if (obj == _objResume)
        {
            // Hide returns false if the panel is not fully shown, leaving the buttons live.
            _isDisableButton = Hide();

            AUAd.CacheBanner();
            AUAd.HideBanner();
        }
        else if (obj == _objRestart)
        {
            PauseController.Resume();
            AUAd.CacheBanner();
            AUAd.HideBanner();

            AUGameController.Restart();
        }
        else if (obj == _objExit)
        {
            PauseController.Resume();
            AUAd.CacheBanner();
            AUAd.HideBanner();

            AUGameController.Exit();
        }
    }

    public override bool Show()
    {
        if (base.Show())
        {
            _isDisableButton = false;

            AUAd.ShowBanner();
            AUAd.ShowInterstitial();

            return true;
        }
        return false;
    }

    protected override void Hided()
    {
        base.Hided();
        // Resuming here keeps the game paused until the panel is fully out of view.
        PauseController.Resume();
    }
}
