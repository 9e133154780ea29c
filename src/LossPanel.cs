/*
 * Loss window that fades in when shown; its replay button fades it out and asks the level
 * controller to restart, using the FadingWindow cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(FadingWindow))]
public class LossPanel : MonoBehaviour {

    public BasicLevelInterface controller;

    private FadingWindow fadingWindow;

    public void OnButtonReplay() {
        fadingWindow.FadeOut();
        controller.Replay();
    }

    public void OnShow() {
        gameObject.SetActive(true);
        fadingWindow.FadeIn();
    }

    private void Awake() {
        fadingWindow = GetComponent<FadingWindow>();
    }
}
