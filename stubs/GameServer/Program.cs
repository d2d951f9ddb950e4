// Stand-in for the game server: prints what clients send and sends each typed line to them.
using System;

namespace GameServer
{
    /// <summary>
    /// Runs the relay on 127.0.0.1 at the port given as the first argument, 9090 by default.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 9090;
            var relay = new Relay(port);
            relay.Received += packet => Console.WriteLine("Received : " + packet);
            relay.Start();
            Console.WriteLine("Listening at " + relay.Url);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Length > 0)
                {
                    relay.Send(line);
                }
            }
            relay.Stop();
        }
    }
}
