/*
 * Stand-in for the service hosts: starts the server stand-in on the port of Server.config.
 */
using System;
using System.Threading;

namespace ServerStandIn
{
    static class Program
    {
        static void Main()
        {
            Server server = new Server();
            server.Start();
            Console.WriteLine("Server stand-in listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
