/*
 * Holds the brewing recipes. Each Recipe lists ingredient bottle ids and the id it produces, all
 * indexes into BottleList.bottles, and WitchcraftManager picks from RecipeList.recipes by the
 * in-level index. For example, the first entry, {0, 3} giving 2, turns Glacial Ice and Lifestone
 * into Spring Water.
 */
using UnityEngine;

public class Recipe
{
    public int[] ingredients;
    public int result;

    public Recipe( int[] ingredients,  int result) {
        this.ingredients = ingredients;
        this.result = result;
    }
}

struct RecipeList {
    /// <summary>
    /// Ingredient counts run from 2 to 4, the sizes WitchcraftManager has start panels for.
    /// </summary>
    public static Recipe[] recipes = { new Recipe(new int[]{0, 3}, 2),
                                                new Recipe(new int[]{14, 2, 1}, 5),
                                                new Recipe(new int[]{9, 4, 7}, 10),
                                                new Recipe(new int[]{2, 11, 3, 12}, 13),
                                                new Recipe(new int[]{19, 20, 21, 1}, 22),
                                                new Recipe(new int[]{13, 22}, 23),
                                                new Recipe(new int[]{15, 16, 17}, 18),
                                                new Recipe(new int[]{4, 10, 7, 20}, 29),
                                                new Recipe(new int[]{6, 0, 1}, 25),
                                                new Recipe(new int[]{10, 18, 8, 14}, 26),
                                                new Recipe(new int[]{5, 4, 1, 3}, 30)
    };
}
