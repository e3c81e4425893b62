/*
 * A producer, known here only by its name.
 */
namespace Ixbenix.Models
{
    public class ProducerModel
    {
        public string Name { get; set; }
    }
}
