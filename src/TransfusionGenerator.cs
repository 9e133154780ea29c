/*
 * Builds the jar layout for one transfusion level and instantiates the jars for it. GenerateLevel
 * always places three jars at fixed positions and fills in each one's capacity, starting amount,
 * target, scale and sprite path from a per-level table. CreateJars then creates one Jar per entry,
 * wires it to the TransfusionManager on the same object, and passes it its settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransfusionGenerator : MonoBehaviour
{
  public Jar jarPrefab;
  public Transform parentTransform;

  public LevelInfo GenerateLevel(int level)
  {
    LevelInfo levelInfo = new LevelInfo();
    levelInfo.jars = new List<JarInfo>(3);

    levelInfo.jars.Add(new JarInfo(new Vector2(400, 390)));
    levelInfo.jars.Add(new JarInfo(new Vector2(510, 770)));
    levelInfo.jars.Add(new JarInfo(new Vector2(260, 770)));
    
    // SetSettings takes capacity, initial amount, target, scale and sprite path in that order.
    switch (level)
    {
      case 0:
        {
          // For example, jar 0 holds 3 of 3 and jar 1 needs 1. Pouring jar 0 into jar 2 fills jar
          // 2 (1 of 1) and leaves 2 in jar 0. Pouring jar 0 into jar 1 then gives jar 1 its 1L and
          // wins.
          levelInfo.jars[0].SetSettings(3, 3, -1, 1.4f, "BottlesTransfusion/jar3");
          levelInfo.jars[1].SetSettings(2, 0, 1, 1.2f, "BottlesTransfusion/jar6");
          levelInfo.jars[2].SetSettings(1, 0, -1, 1f, "BottlesTransfusion/jar3");
          levelInfo.isTutorial = true;
          // The tutorial hint is drawn from jar 0 to jar 2, the first pour of that solution.
          levelInfo.moveFrom = 0;
          levelInfo.moveTo = 2;
        }
        break;

      case 1:
        {
          levelInfo.jars[0].SetSettings(6, 6, -1, 1.4f, "BottlesTransfusion/jar5");
          levelInfo.jars[1].SetSettings(4, 0, 1, 1.1f, "BottlesTransfusion/jar2");
          levelInfo.jars[2].SetSettings(3, 0, -1, 1f, "BottlesTransfusion/jar5");
        }
        break;

      case 2:
        {
          levelInfo.jars[0].SetSettings(8, 8, -1, 1.5f, "BottlesTransfusion/jar1");
          levelInfo.jars[1].SetSettings(5, 0, 1, 1.2f, "BottlesTransfusion/jar6");
          levelInfo.jars[2].SetSettings(3, 0, -1, 1f, "BottlesTransfusion/jar1");
        }
        break;

      case 3:
        {
          levelInfo.jars[0].SetSettings(12, 12, -1, 1.5f, "BottlesTransfusion/jar6");
          levelInfo.jars[1].SetSettings(8, 0, 1, 1.2f, "BottlesTransfusion/jar2");
          levelInfo.jars[2].SetSettings(5, 0, -1, 1f, "BottlesTransfusion/jar6");
        }
        break;

      case 4:
        {
          // Only jar 1 has a reachable target here (5 of 6). No jar amount is ever negative, so
          // the -5 targets never match.
          levelInfo.jars[0].SetSettings(7, 6, -5, 1.5f, "BottlesTransfusion/jar4");
          levelInfo.jars[1].SetSettings(6, 4, 5, 1.4f, "BottlesTransfusion/jar6");
          levelInfo.jars[2].SetSettings(3, 0, -5, 1f, "BottlesTransfusion/jar4");
        }
        break;
      default:
        {
          // Level indexes outside 0 to 4 produce no layout.
          return null;
        }
    }

    return levelInfo;
  }

  public List<Jar> CreateJars(LevelInfo info) {
    TransfusionManager manager = GetComponent<TransfusionManager>();
    List<Jar> jars = new List<Jar>();

    for (int i = 0; i < info.jars.Count; ++i) {
      JarInfo jarInfo = info.jars[i];
      // The prefab is placed under parentTransform, and Initialize sets its local position there.
      Jar jar = GameObject.Instantiate(jarPrefab, parentTransform).GetComponent<Jar>();
      jar.name = "Jar_" + i;
      jar.manager = manager;
      jar.Initialize(jarInfo);
      jars.Add(jar);
    }

    return jars;
  }

  public class JarInfo
  {
    public Vector2 position;
    public int capacity;
    public int initialPlenum;
    public int targetPlenum;
    public string imagePath;
    /// <summary>
    /// Defaults to 1 until SetSettings replaces it.
    /// </summary>
    public float scale = 1;

    public JarInfo(Vector2 position)
    {
      this.position = position;
    }

    public void SetSettings(int capacity, int initialPlenum, int targetPlenum, float scale, string imagePath)
    {
      this.capacity = capacity;
      this.initialPlenum = initialPlenum;
      this.targetPlenum = targetPlenum;
      this.scale = scale;
      this.imagePath = imagePath;
    }
  }

  public class LevelInfo
  {
    public List<JarInfo> jars;
    public bool isTutorial;
    /// <summary>
    /// moveFrom and moveTo are jar indexes used only for the tutorial hint.
    /// </summary>
    public int moveFrom;
    public int moveTo;
  }
}
