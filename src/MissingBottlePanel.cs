/*
 * Tells the player which recipe ingredient they lack, showing its name and sprite, and offers
 * either to skip to the next level or to jump to the level that rewards that bottle. OnShow stores
 * the bottle id that OnClickGet later searches for.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(FadingWindow))]
public class MissingBottlePanel : MonoBehaviour {    
    public BasicLevelInterface controller;

    public Text congratsText;
    public Image bottle;

    private FadingWindow fadingWindow;

    private const string endString = "You are missing {0}. Get it first to complete your recipe.";

    /// <summary>
    /// Stays -1 until OnShow runs, so Get pressed before that matches no level and only fades out.
    /// </summary>
    private int id = -1;

    public void OnClickNext() {
        Common.PlayerPrefManager.LoadNextLevel(true);
        fadingWindow.FadeOut();
    }

    public void OnClickGet() {
        // The first level rewarding this bottle is loaded; with no match the panel just fades.
        for (int i = 0; i < Common.LevelList.Levels.Length; i++)
        {
            if (Common.LevelList.Levels[i].bottleId == id) {
                Common.PlayerPrefManager.LoadLevelById(i);
                fadingWindow.FadeOut();
                return;
            }            
        }
        fadingWindow.FadeOut();
    }

    public void OnShow(int id) {
        this.id = id;
        gameObject.SetActive(true);
        string path = Common.BottleList.bottles[id].path;
        congratsText.text = string.Format(endString, Common.BottleList.bottles[id].name);
        // With an empty path the image is disabled; a later bottle with a path shows it again.
        bottle.enabled = path.Length != 0;
        if (path.Length != 0) {
            bottle.sprite = Resources.Load<Sprite>(path);
        }
        fadingWindow.FadeIn();
    }

    private void Awake() {
        fadingWindow = GetComponent<FadingWindow>();
    }
}
