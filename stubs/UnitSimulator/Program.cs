// Stands in for the network gateway and the sensor unit behind it (see Gateway and Unit).
using System;
using System.Net;
using System.Threading;

namespace UnitSimulator
{
    public static class Program
    {
        /// <summary>UnitSimulator PORT [ADDRESS]: listens on ADDRESS (loopback by default), PORT.</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.Error.WriteLine("usage: UnitSimulator PORT [ADDRESS]");
                return 2;
            }

            var address = args.Length == 2 ? IPAddress.Parse(args[1]) : IPAddress.Loopback;
            var gateway = new Gateway(new Unit(), address, int.Parse(args[0]));
            gateway.Start();
            Console.WriteLine("Unit stand-in listening on {0}:{1}", address, gateway.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
