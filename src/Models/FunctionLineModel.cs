namespace Ixbenix.Models
{
    /// <summary>
    /// A switchable function of the till, such as SpecialPriceAutoChange or Export.
    /// </summary>
    public class FunctionLineModel
    {
        public string Name { get; set; }
        public bool Show { get; set; }
    }
}
