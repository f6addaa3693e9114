// Starts the DrateNix.svc stand-in: DrateNixService.exe [baseUrl], e.g. http://127.0.0.1:8086/
// (a loopback address; the default comes from the DrateNixBaseUrl app setting or that value).
using System;
using System.Configuration;

namespace DrateNixService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string baseUrl = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["DrateNixBaseUrl"] ?? "http://127.0.0.1:8086/";
            using (var server = new DrateNixServer(baseUrl))
            {
                server.Start();
                Console.WriteLine("DrateNix.svc stand-in at " + server.ServiceUrl + " - press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
