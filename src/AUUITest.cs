/*
 * Looks up the UIScrollView on its own GameObject and keeps it in _scrollView.
 */
using UnityEngine;

public class AUUITest : MonoBehaviour
{
    UIScrollView _scrollView;
    void Start()
    {
        _scrollView = GetComponent<UIScrollView>();
    }
}
