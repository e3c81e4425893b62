using System;
using System.Net.NetworkInformation;

namespace Ixbenix
{
    /// <summary>
    /// Whether the VexelPay terminal answers on the network.
    /// </summary>
    public static class IpScanner
    {
        /// <summary>
        /// "" when the terminal at VexelPayInfo.IpAddress answers a ping, otherwise why not.
        /// </summary>
        public static string GetTerminalStatus()
        {
            var ipAddress = Helper.GlobalInfo.VexelPayInfo?.IpAddress;
            try
            {
                using var ping = new Ping();
                var reply = ping.Send(ipAddress, 1000);
                return reply.Status == IPStatus.Success ? "" : $"The terminal at {ipAddress} does not answer ({reply.Status}).";
            }
            catch (Exception ex)
            {
                return $"The terminal at {ipAddress} cannot be reached: {ex.Message}";
            }
        }
    }
}
