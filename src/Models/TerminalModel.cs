/*
 * Pairs a terminal's id with its name.
 */
namespace Ixbenix.Models
{
    public class TerminalModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
