/*
 * Times the current level and shows the elapsed seconds in a label whose color shifts as time goes
 * on, while the pause button pauses the game and opens the pause panel. StopTiming freezes only
 * the label; passTime keeps counting from Start.
 */
using UnityEngine;

public class AUPlayUI : MonoSingleton<AUPlayUI>
{
    [SerializeField] int _levelNo;
    [SerializeField] GameObject _objPause;
    [SerializeField] UILabel _lblTime;

    bool _isStopTiming;
    float _startTime;
    float _passTime;

    public float passTime { get { return _passTime; } }

    public void StopTiming()
    {
        _isStopTiming = true;
    }

    void OnEnable()
    {
        UIEventListener.Get(_objPause).onClick += NGUIClick;
    }

    void OnDisable()
    {
        UIEventListener.Get(_objPause).onClick -= NGUIClick;
    }

    void Start()
    {
        _isStopTiming = false;
        _startTime = Time.time;

        // _levelNo is 1-based, the sound index 0-based.
        AUSoundManager.PlayLevel(_levelNo-1);
    }

    void Update()
    {
        _passTime = Time.time - _startTime;

        if (!_isStopTiming)
        {
            _lblTime.text = _passTime.ToString("f2");
            // At 10 seconds the color is (0.65, 0.8, 0.55).
            _lblTime.color = new Color(0.5f + 0.5f * _passTime * 0.03f, 1 - _passTime * 0.02f, 0.75f - 0.5f * _passTime * 0.04f);
        }
    }

    void NGUIClick(GameObject obj)
    {
        if (obj == _objPause)
        {
            PauseController.Pause();
            AUUIPausePanel.instance.Show();
        }
    }
}
