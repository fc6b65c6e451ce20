/*
 * Pairs an integer ingredient label with its required amount, stored as a float.
 */
namespace CustomScale.Business.CustomModel
{
    /// <summary>
    /// 一桶配方中一个料仓的用料：标签和需求量
    /// </summary>
    public class IngredientModel
    {
        public int IngredientLabel { get; set; }

        public float IngredientRequiredvalue { get; set; }
    }
}
