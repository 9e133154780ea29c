/*
 * Runs one brewing level: Awake picks a recipe by the in-level index, fills the bottle slots with
 * its ingredients plus other owned bottles, and shows the start panel sized for that recipe. After
 * each drop, where a pot hit gets its win state and an explosion, the level is lost if any used
 * bottle is not an ingredient. Otherwise it is won once every ingredient is used, which deletes
 * those bottles from saved progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class WitchcraftManager : MonoBehaviour
{

    public BasicLevelInterface controller;
    public Bottle[] bottles;
    public BoxCollider2D pot;

    public ParticleSystem explosionParticle;
    public AudioClip explosionAudioClip;


    public StartPanelForWitchcraft panelForTwo;
    public StartPanelForWitchcraft panelForThree;
    public StartPanelForWitchcraft panelForFour;
    public LossPanel lossPanel;
    public MissingBottlePanel missingBottlePanel;

    private Recipe recipe;

    private const string alreadyAchieved = "You have already brewed ";

    /// <summary>
    /// Ingredient counts other than 2, 3 or 4 return without showing anything; otherwise the chosen
    /// panel's first slots get each ingredient's sprite and label in recipe order.
    /// </summary>
    public void OnShowRecipe() {
        var bottleList = Common.BottleList.bottles;
        StartPanelForWitchcraft panel;
        switch (recipe.ingredients.Length)
        {
            case 2:
                panel = panelForTwo;
                break;
            case 3:
                panel = panelForThree;
                break;
            case 4:
                panel = panelForFour;
                break;
            default:
                return;
        }
        for (int i = 0; i < recipe.ingredients.Length ; i++)
        {
            panel.recipeBottles[i].sprite = Resources.Load<Sprite>(bottleList[recipe.ingredients[i]].path);
            panel.recipeBottles[i].GetComponentInChildren<Text>().text = bottleList[recipe.ingredients[i]].name;
        }
        panel.resultBottle.sprite = Resources.Load<Sprite>(bottleList[recipe.result].path);
        panel.resultBottle.GetComponentInChildren<Text>().text = bottleList[recipe.result].name;
        panel.Show();
    }

    public void OnBottleDropped(Bottle bottle) {

        if (bottle.bounds.Intersects(pot.bounds)) {
            bottle.SetWinState(true);
            SoundManager.instance.PlayOneShot(explosionAudioClip);
            GameObject clone = Instantiate(explosionParticle.gameObject, transform.position, transform.rotation);
            clone.transform.SetParent(transform);
            // The clone lives for the effect duration plus the constant start lifetime, so the
            // last particles finish before it is destroyed.
            Destroy(clone, explosionParticle.main.duration + explosionParticle.main.startLifetime.constant);
        }
        // Loss is checked first, so one wrong bottle in the pot loses even when every ingredient
        // is also used.
        if (IsLose()) {
            OnLose();
        } else if (IsWin()) {
            foreach (var item in recipe.ingredients)
            {
                Common.PlayerPrefManager.DeleteBottle(item);
            }
            controller.Win();
        }
    }

    public bool IsWin() {
        int count = 0;
        foreach (Bottle bottle in bottles) {
            if (bottle.IsUsed() && IsIngredientPresent(bottle.GetId())) {
                count++;
            }
        }
        // Slot ids are distinct after SetBottlesForLevel, so the count reaches the ingredient
        // total only when every ingredient bottle is used.
        return count >= recipe.ingredients.Length;
    }


    public void Replay() {
        SetBottlesForLevel();
    }

    private void OnLose() {
        lossPanel.OnShow();
    }

    /// <summary>
    /// Fisher–Yates shuffle in place: each pass swaps position n with a random k from 0 to n
    /// inclusive.
    /// </summary>
    public static void Shuffle(List<int> list) {
        System.Random rng = new System.Random();
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            int value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// Returns false when the level cannot start. An owned result shows the already-brewed end
    /// panel, and a missing ingredient shows the missing-bottle panel; the owned-result check runs
    /// during the scan, so it takes precedence.
    /// </summary>
    private bool SetBottlesForLevel() {
        Common.BottleList.BottleInfo[] bottleList = Common.BottleList.bottles;

        int missingBottleId = -1;
        List<int> indexes = new List<int>();
        foreach (var item in recipe.ingredients)
        {
            if (!Common.PlayerPrefManager.IsBottleAchieved(item)) {
                // Later missing ingredients overwrite earlier ones, so the panel names the last
                // missing one.
                missingBottleId = item;
            }
            indexes.Add(item);
        }
        // Example with 6 slots and recipe {0, 3} giving 2, owning 0, 3, 5, 6, 9 and 12: indexes
        // starts [0, 3], skips 0 and 3, adds 5, 6, 9 and 12, then stops at six.
        for (int i = 0; i < bottleList.Length; i++)
        {
            if (Common.PlayerPrefManager.IsBottleAchieved(i)) {
                if (recipe.result == i) {
                    controller.endPanel.onWin(alreadyAchieved);
                    return false;
                }
                bool isIndexConstains = false;
                foreach (var index in indexes)
                {
                    if (index == i) {
                        isIndexConstains = true;
                        break;
                    }
                }
                if (isIndexConstains) {
                    continue;
                }
                indexes.Add(i);
                // Stops once ingredients and distractors fill every slot, unless the owned result
                // is still to be found.
                if (bottles.Length <= indexes.Count && !Common.PlayerPrefManager.IsBottleAchieved(recipe.result)) {
                    break;
                }
            }
        }
        if (missingBottleId >= 0) {
            missingBottlePanel.OnShow(missingBottleId);
            return false;
        }
        Shuffle(indexes);
        for (int i = 0; i < indexes.Count; i++)
        {
            bottles[i].SetImage(bottleList[indexes[i]].path);
            bottles[i].SetId(indexes[i]);
        }
        return true;
    }

    private bool IsLose() {
        foreach (Bottle bottle in bottles) {
            if (bottle.IsUsed() && !IsIngredientPresent(bottle.GetId())) {
                return true;
            }
        }
        return false;
    }

    private bool IsIngredientPresent(int id) {
        foreach (int ingredient in recipe.ingredients) {
            if (ingredient == id) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Replay is subscribed before the first fill, and the recipe panel appears only when that fill
    /// succeeds.
    /// </summary>
    private void Awake() {
        controller.onReplayEvent += Replay;
        recipe = RecipeList.recipes[Common.PlayerPrefManager.GetIndexInsideLevel()];
        if (SetBottlesForLevel()) {
            OnShowRecipe();
        }
    }
}
