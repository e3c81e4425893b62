namespace Ixbenix.Models
{
    public class GroupModel
    {
        public string Name { get; set; }
    }
}
