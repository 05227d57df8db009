// Stands in for Plugin.Connectivity: connected while any of the machine's network interfaces,
// loopback included, is not down.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class Connectivity
    {
        public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(network => network.OperationalStatus != OperationalStatus.Down);
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}
