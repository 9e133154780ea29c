/*
 * StartPanel variant with image slots for recipe ingredients and result.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;



public class StartPanelForWitchcraft : StartPanel
{

    public Image[] recipeBottles;
    public Image resultBottle;
}
