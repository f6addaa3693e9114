// Runs the asset-management server stand-in until Enter is pressed: VellavanServer.exe [http://127.0.0.1:PORT/]
using System;

namespace VellavanServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "http://127.0.0.1:" + VellavanStandIn.FreePort() + "/";
            using (var server = new VellavanStandIn(url))
            {
                server.Start();
                Console.WriteLine("Asset-management stand-in listening on " + server.BaseUrl + " (data service " + server.ServiceUrl + "). Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
