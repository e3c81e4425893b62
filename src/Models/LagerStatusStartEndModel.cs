/*
 * Plain data record pairing an integer id with an open flag.
 */
namespace Ixbenix.Models
{
    public class LagerStatusStartEndModel
    {
        public int Id { get; set; }
        public bool IsOpen { get; set; }
    }
}
