/*
 * Instantiates a recipe library button under a parent and fills it from a recipe and its article.
 * It also registers the button so the tutorial can find it by recipe id.
 */
using System;
using EvriNex.Content;
using EvriNex.Infrastructure;
using EvriNex.Models;
using UnityEngine;

public class RecipeLibraryButtonFabric
{
	public static RecipeLibraryButtonHierarchy Create (GameObject parent, RecipeModel recipe, ArtikulsEntries artikul)
	{
		NguiManager nguiManager = SingletonManager.Get<NguiManager> ();
		PrefabsManagerNGUI prefabsManager = SingletonManager.Get<PrefabsManagerNGUI> ();
		
		RecipeLibraryButtonHierarchy h = prefabsManager.InstantiateNGUIIn <RecipeLibraryButtonHierarchy> ("UIRecipeLibraryButton", parent);

		h.resultName.text = artikul.title;
		nguiManager.SetIconSprite (h.resultImage, artikul.id.ToString ());

		h.itemId = recipe.RecipeId;
		// Turns the group sort value into a zero-based index, so a value of 3 gives 2;
		// Convert.ToInt32 throws if the value is not numeric.
		h.groupSortId = Convert.ToInt32(recipe.groupSortValue) - 1;

		TutorialStorage.Register (h.gameObject, TutorialKeys.TS_OpenRecipeButton, recipe.RecipeId);
		
		return h;						
	}
}
