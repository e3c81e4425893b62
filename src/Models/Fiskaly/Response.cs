namespace Ixbenix.Models.Fiskaly
{
    /// <summary>
    /// The Fiskaly authentication answer.
    /// </summary>
    public class Response
    {
    }
}
