// Stand-in for the RSL10 dongle: started as a program it prints its serial port and serves until stopped.
using System;
using System.Threading;

namespace Rsl10Dongle
{
    public static class Program
    {
        public static void Main()
        {
            using (var dongle = new DongleStandIn())
            {
                Console.WriteLine(dongle.PortName);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (sender, args) => { args.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (sender, args) => stop.Set();
                stop.Wait();
            }
        }
    }
}
