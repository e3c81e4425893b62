namespace Ixbenix.Models.Fiskaly
{
    /// <summary>
    /// A Fiskaly signing transaction of this computer, by its TransactionId.
    /// </summary>
    public class FiskalyModel
    {
        public string TransactionId { get; set; }
    }
}
