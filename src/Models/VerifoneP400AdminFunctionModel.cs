/*
 * Describes an admin function by id, name and an active flag.
 */
namespace Ixbenix.Models
{
    public class VerifoneP400AdminFunctionModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
