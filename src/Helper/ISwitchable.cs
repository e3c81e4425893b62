namespace Ixbenix.Helper
{
    /// <summary>
    /// A page that MainWindow shows and can hand a state to.
    /// </summary>
    public interface ISwitchable
    {
        void UtilizeState(object state);
    }
}
