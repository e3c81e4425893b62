namespace Ixbenix.Models
{
    /// <summary>
    /// One nutritional fact of an item per 100 g, such as energy in kJ.
    /// </summary>
    public class NutritionalFactModel
    {
        public string Name { get; set; }
        public string Unit { get; set; }
        public decimal Value { get; set; }
    }
}
