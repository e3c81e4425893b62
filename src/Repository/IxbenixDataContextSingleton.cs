using System;
using System.Data;
using Ixbenix.Helper;

namespace Ixbenix.Repository
{
    /// <summary>
    /// One shared IxbenixDataContext for the process, created on first use of Instance with the
    /// connection string read at that moment.
    /// </summary>
    public class IxbenixDataContextSingleton
    {
        private readonly string _connectionString;
        private readonly IxbenixDataContext _context;
        public static IxbenixDataContextSingleton Instance => lazyInstance.Value;
        private static readonly Lazy<IxbenixDataContextSingleton> lazyInstance = new Lazy<IxbenixDataContextSingleton>(() =>
        {
           return new IxbenixDataContextSingleton();
        });

        private IxbenixDataContextSingleton()
        {
            _connectionString = GlobalInfo.ConnectionString;
            _context = new IxbenixDataContext(_connectionString);
        }

        public  IxbenixDataContext GetContext()
        {
            // Reopens the shared connection if it was closed, broken or never opened, so callers
            // always get an open connection back; a broken one is closed first.
            if (_context.Connection.State != ConnectionState.Open)
            {
                _context.Connection.Close();
                _context.Connection.Open();
            }
            return _context;
        }
    }
}
