/*
 * Coordinates a transfusion level: it builds the jars from the generator for the current level
 * index, pours between jars when one is dropped on another, and declares a win as soon as any jar
 * reaches its target. On a win every jar is frozen and the controller is told. A replay from the
 * controller returns each jar to its starting amount and position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORBEBEX;
using Common;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(TransfusionGenerator))]
public class TransfusionManager : MonoBehaviour
{
  public BasicLevelInterface controller;
  public List<Jar> jars;
  public AudioClip pouringAudioClip;
  public DraggingHint draggingHintPrefab;
  private DraggingHint draggingHint;

  public void OnJarPicked()
  {
    if (draggingHint != null) {
      // The tutorial hint is removed on the first pick and not shown again.
      GameObject.Destroy(draggingHint.gameObject);
    }
  }

  public void OnJarDropped(Jar jar)
  {
    foreach (Jar anotherJar in jars)
    {
      if (anotherJar != jar)
      {
          if (anotherJar.bounds.Intersects(jar.bounds))
          {
            int initialPlenum = jar.plenum;
            // The dropped jar pours everything, and keeps only the surplus the other jar returns;
            // e.g. 3L into a jar with 1L of room leaves it 2L.
            jar.SetPlenum(anotherJar.AddLiqud(jar.plenum));
            // The loop stops only after liquid actually moved, so a full overlapping jar lets the
            // next overlapping jar be tried.
            if (jar.plenum != initialPlenum) {
              SoundManager.instance.PlayOneShot(pouringAudioClip);
              break;
            }
          }
      }
    }

    if (IsWin())
    {
      OnWin();
    }
  }

  public bool IsWin() {
    // A single jar at its target is enough to win.
    foreach (Jar jar in jars) {
      if (jar.IsWin()) {
        return true;
      }
    }
    return false;
  }

  private void OnWin()
  {
    foreach (Jar jar in jars)
    {
      jar.SetWinState(true);
    }

    controller.Win();
  }

  public void Replay()
  {
    foreach (Jar jar in jars)
    {
      jar.SetWinState(false);
    }
  }

  void Awake() {
    controller.onReplayEvent += Replay;
  }

  void Start()
  {
    TransfusionGenerator generator = GetComponent<TransfusionGenerator>();
    TransfusionGenerator.LevelInfo info = generator.GenerateLevel(LevelParams.Instance().levelIndex);

    jars = generator.CreateJars(info);

    if (info.isTutorial) {
      this.draggingHint = GameObject.Instantiate(draggingHintPrefab, transform);
      draggingHint.SetEndpoints(jars[info.moveFrom].transform.position, jars[info.moveTo].transform.position);
      draggingHint.movingSpeed = 3;
    }

    foreach (Jar jar in jars) {
      // The start panel describes the first jar with a positive target, since targets of -1 or
      // below mean no goal.
      if (jar.winPlenum > 0) {
        controller.startPanel.SetText(string.Format("Pour the potion between jars until you get {0}L in the following jar:", jar.winPlenum));
        controller.startPanel.SetImage(jar.imagePath);
        break;
      }
    }
  }
}
