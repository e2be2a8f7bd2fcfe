/*
 * Drives the main menu: level buttons in a centered scroll list, plus start, sound and leaderboard
 * buttons, all routed to one ButtonClick handler. Start reads the last played level from
 * PlayerPrefs and, one frame later, scrolls the list to it. The level used by start and the
 * leaderboard is whichever button the centering component has centered, falling back to that saved
 * level. Loading a level stores its index back under "InitLevel" before switching scenes.
 */
using UnityEngine;
using System.Collections;

public class AUMainUI : MonoBehaviour {

    private const int LEVEL_NUM = 3;

    [SerializeField] GameObject[] _objLevels;
    [SerializeField] GameObject _objStart;
    [SerializeField] GameObject _objSound;
    [SerializeField] GameObject _objLeaderboard;

    [SerializeField] UICenterOnChild _centerOnChild;
    [SerializeField] UIScrollBar _scrollBar;

    int _initLevel;
    /// <summary>
    /// Scene names, where index 0 is the menu itself, so level i loads entry i + 1.
    /// </summary>
    string[] _levelName = new string[] {"0Main", "1Parking", "2Park", "3Plots" };

    void OnEnable()
    {
        int length = _objLevels.Length;

        for (int i = 0; i < length; ++i)
        {
            UIEventListener.Get(_objLevels[i]).onClick += ButtonClick;
        }

        UIEventListener.Get(_objStart).onClick += ButtonClick;
        UIEventListener.Get(_objSound).onClick += ButtonClick;
        UIEventListener.Get(_objLeaderboard).onClick += ButtonClick;
    }

    void OnDisable()
    {
        int length = _objLevels.Length;

        for (int i = 0; i < length; ++i)
        {
            UIEventListener.Get(_objLevels[i]).onClick -= ButtonClick;
        }

        UIEventListener.Get(_objStart).onClick -= ButtonClick;
        UIEventListener.Get(_objSound).onClick -= ButtonClick;
        UIEventListener.Get(_objLeaderboard).onClick -= ButtonClick;
    }
    void Start()
    {
        // GetInt returns 0 when the key has never been set, so a first launch starts at level 0.
        _initLevel = PlayerPrefs.GetInt("InitLevel");

        AUSoundManager.PlayMain(0);

        StartCoroutine(ISetScrollBarValue());
    }

    IEnumerator ISetScrollBarValue()
    {
        // Waits one frame before touching the scroll bar.
        yield return null;

        _scrollBar.enabled = true;
        // Maps the level index onto the 0..1 scroll range as if there were three levels, e.g.
        // level 1 gives 0.5 and level 2 gives 1.
        _scrollBar.value = _initLevel / 2f;
        // Turning the centering component off and on makes it recenter on the new scroll position.
        _centerOnChild.enabled = false;
        _centerOnChild.enabled = true;
    }

    void ButtonClick(GameObject obj)
    {
        if (obj == _objStart)
        {
            LoadLevel(GetLevel(_initLevel));
        }
        else if (obj == _objSound)
        {
            AUSoundManager.ChangeState();
        }
        else if(obj == _objLeaderboard)
        {
            AULeaderboard.Show(GetLevel(_initLevel));

        }
        else
        {
            int length = _objLevels.Length;

            for (int i = 0; i < length; ++i)
            {
                if (obj == _objLevels[i])
                {
                    // A level button loads only if it is already the centered one; clicking a
                    // button that is off center does nothing here.
                    if (_centerOnChild.centeredObject == _objLevels[i])
                    {
                        LoadLevel(i);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the index of the centered level button, or the given level if no button is centered.
    /// </summary>
    private int GetLevel(int level)
    {
        for (int i = 0; i < _objLevels.Length; ++i)
        {
            if (_centerOnChild.centeredObject == _objLevels[i])
            {
                level = i;
                break;
            }
        }
        return level;
    }

    void LoadLevel(int level)
    {
        PlayerPrefs.SetInt("InitLevel", level);

        // Example: level 0 stores 0 and loads "1Parking".
        Application.LoadLevel(_levelName[level + 1]);
    }
}
