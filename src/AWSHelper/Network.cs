using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.Security.Cryptography;
using Facebook.MiniJSON;

namespace AWSHelper
{
    public static class Network
    {
        public static string GetLocalIPAddress()
        {
            try {
                IPHostEntry host;
                host = Dns.GetHostEntry(Dns.GetHostName());
                foreach (var ip in host.AddressList) {
                    // InterNetwork is IPv4, so IPv6 addresses are skipped.
                    if (ip.AddressFamily == AddressFamily.InterNetwork) {
                        return ip.ToString();
                    }
                }
            }
            catch {
                UnityEngine.Debug.LogError("Can't get IP address");
                return "0.0.0.0";
            }
            return "0.0.0.0";
        }

    }
}
