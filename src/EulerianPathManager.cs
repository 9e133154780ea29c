/*
 * Checks that the player traces every link exactly once by clicking stars in order. The first
 * click starts at any star; each following click must reach a neighbor over an unused link, or the
 * whole trace is cleared, and the level is won when every link is selected.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

public class EulerianPathManager : MonoBehaviour
{
    public BasicLevelInterface controller;

    public ClickingPathHint tutorialHint;

    List<EulerianPathStar> stars = new List<EulerianPathStar>();
    List<EulerianPathLink> links = new List<EulerianPathLink>();

    EulerianPathStar lastSelectedStar = null;


    public void AddStar(EulerianPathStar star)
    {
        stars.Add(star);
    }

    public void AddLink(EulerianPathLink link)
    {
        links.Add(link);
    }

    public void OnStarClick(EulerianPathStar star)
    {
        if (tutorialHint != null)
        {
            // The tutorial hint is removed on the first click of any kind.
            Destroy(tutorialHint.gameObject);
            tutorialHint = null;
        }
        if (IsWin())
        {
            return;
        }
        if (!lastSelectedStar)
        {
            lastSelectedStar = star;
            star.SetSelected(true);
            return;
        }
        var link = lastSelectedStar.GetLink(star);
        if (link == null || link.IsSelected())
        {
            Replay();
            return;
        }
        link.SetSelected(true);
        // The final star stays unhighlighted on a win.
        star.SetSelected(!IsWin());
        lastSelectedStar.SetSelected(false);
        lastSelectedStar = star;
        if (IsWin())
        {
            controller.Win();
        }
    }

    public void Replay()
    {
        foreach (var link in links)
        {
            link.SetSelected(false);
        }
        if (lastSelectedStar)
        {
            lastSelectedStar.SetSelected(false);
            lastSelectedStar = null;
        }
    }

    public bool IsWin()
    {
        bool win = true;
        foreach (var link in links)
        {
            win = win && link.IsSelected();
        }
        // IsWin also clears the last star's highlight when the level is won, so calling it has a
        // side effect.
        if (win)
        {
            lastSelectedStar.SetSelected(false);
        }
        return win;
    }

    void Awake()
    {
        controller.onReplayEvent += Replay;
    }
}
