namespace EvriNex.Models
{
    /// <summary>
    /// A craft recipe as the recipe library and the prompts show it.
    /// </summary>
    public class RecipeModel
    {
        public int RecipeId;
        public string groupSortValue;
        public bool isHandmade;
    }
}
