// The caller's part: opens the RSL10 dongle as an Arendi central and runs the library's jobs.
// Usage: dotnet run --project example -- <serial port> [bond folder]
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using BriraVo.RSL10.Adapter;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("Usage: Example <serial port> [bond folder]");
            return 2;
        }
        string bondFolder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "rsl10-bonds");
        Directory.CreateDirectory(bondFolder);
        log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Program).Assembly));
        ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository(typeof(Program).Assembly)).Root.Level = log4net.Core.Level.Warn;
        ((log4net.Repository.Hierarchy.Logger)log4net.LogManager.GetLogger("BriraVo.RSL10.Adapter.Local.Central").Logger).Level = log4net.Core.Level.Info;

        // Job 1: open the dongle
        ICentral central = CentralFactory.GetCentral(args[0], bondFolder);
        central.FatalError += (sender, e) => Console.WriteLine("Fatal error: " + e.Message);
        if (!SpinWait.SpinUntil(() => central.SystemInformation.Count > 0, 5000))
        {
            Console.WriteLine("The dongle does not answer");
            return 1;
        }
        foreach (var item in central.SystemInformation)
            Console.WriteLine($"{item.Key}: {item.Value}");

        // Job 3: TX power (the central logs the result)
        central.SetTxPower(0);

        // Job 2: scan, without and with a service UUID filter
        IPeripheral peripheral = Scan(central, null);
        Scan(central, new[] { new Uuid("180F") });
        if (peripheral == null)
            return 1;

        ((IDisposable)central).Dispose();
        return 0;
    }

    private static IPeripheral Scan(ICentral central, Uuid[] filter)
    {
        IPeripheral found = null;
        var discovered = new ManualResetEventSlim();
        EventHandler<PeripheralDiscoveredEventArgs> handler = (sender, e) =>
        {
            if (discovered.IsSet)
                return;
            found = e.Peripheral;
            Console.WriteLine($"Discovered {e.Peripheral.Name} ({e.Peripheral.Address.ToExtendedString()}), RSSI {e.Rssi} dBm");
            discovered.Set();
        };
        central.PeripheralDiscovered += handler;
        Console.WriteLine(filter == null ? "Scanning" : "Scanning for " + string.Join(", ", filter.Select(uuid => uuid.ToString())));
        if (filter == null)
            central.StartScan();
        else
            central.StartScan(filter);
        if (!discovered.Wait(5000))
            Console.WriteLine("Nothing discovered");
        central.StopScan();
        central.PeripheralDiscovered -= handler;
        return found;
    }
}
