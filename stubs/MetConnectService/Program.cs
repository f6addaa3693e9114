// Starts the MetConnect service stand-in: MetConnectService.exe [baseUrl], e.g. http://127.0.0.1:8085/
// (a loopback address; the default comes from the MetConnectBaseUrl app setting or that value).
using System;
using System.Configuration;

namespace MetConnectService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string baseUrl = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["MetConnectBaseUrl"] ?? "http://127.0.0.1:8085/";
            using (var server = new MetConnectServer(baseUrl))
            {
                server.Start();
                Console.WriteLine("MetConnect stand-in at " + server.BaseUrl + " (data service " + server.ServiceUrl + ") - press Enter to stop.");
                Console.ReadLine();
            }
        }
    }
}
