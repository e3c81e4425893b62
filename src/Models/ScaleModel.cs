/*
 * Pairs a scale's id with its name.
 */
namespace Ixbenix.Models
{
    public class ScaleModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
