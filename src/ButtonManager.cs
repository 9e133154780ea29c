/*
 * Holds one rotatable puzzle piece: its four exit flags turn together with its sprite in quarter
 * turns, and both the sprite shown and the win flag follow the lit state last passed to
 * UpdateImage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    private const int rotationAngle = 90;

    public bool isPower;

    public List<bool> exits = new List<bool> { false, false, false, false };

    public Button button;

    public Sprite lightOn;
    public Sprite lightOff;

    private bool isWinPosition = false;

    public void Rotate(int times)
    {
        // Each step adds 90 degrees, wrapping 270 to 0, and shifts exits left by one, so
        // {true,false,false,false} becomes {false,false,false,true}.
        for (int i = 0; i < times; i++)
        {
            var desiredAngle = Mathf.RoundToInt(button.transform.eulerAngles.z) + rotationAngle == 360 ? 0 : button.transform.eulerAngles.z + rotationAngle;
            button.transform.eulerAngles = new Vector3(0, 0, desiredAngle);
            var tmp = exits[0];
            for (int j = 1; j < exits.Count; j++)
            {
                exits[j - 1] = exits[j];
            }

            exits[exits.Count - 1] = tmp;
        }
    }

    public void UpdateImage(bool isLightOn)
    {
        isWinPosition = isLightOn;
        button.image.overrideSprite = isLightOn ? lightOn : lightOff;
    }

    public bool IsWinPosition() { return isWinPosition; }
}
