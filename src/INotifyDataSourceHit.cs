/*
 * One-method contract receiving a flag for whether a query is in progress.
 */
namespace Ixbenix
{
    interface INotifyDataSourceHit
    {
        void QueryInProgress(bool inProgress);
    }
}
