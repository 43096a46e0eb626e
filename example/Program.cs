// The caller's part: opens the RSL10 dongle as an Arendi central and uses what the library offers.
// Usage: dotnet run --project example -- <serial port> [bond folder] [.fota file]
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Extention;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Arendi.BleLibrary.Service;
using Arendi.DotNETLibrary.Utility;
using BriraVo.RSL10.Adapter;
using BriraVo.RSL10.Fota;

/// <summary>
/// Main opens the central, scans twice, and hands the first peripheral found to UsePeripheral, then
/// Secure, then Update when a third argument is given. Each of these connects and disconnects on
/// its own, so every step starts from a disconnected peripheral.
/// </summary>
public static class Program
{
    /// <summary>
    /// The custom UUIDs are passed to FindService and GetCharacteristic as strings, while the SIG
    /// short forms further down are wrapped in Uuid.
    /// </summary>
    private const string CustomServiceUuid = "6e400001-b5a3-f393-e0a9-e50e24dcca9e";
    private const string CustomWriteUuid = "6e400002-b5a3-f393-e0a9-e50e24dcca9e";
    private const string CustomIndicateUuid = "6e400003-b5a3-f393-e0a9-e50e24dcca9e";

    public static int Main(string[] args)
    {
        // Exit codes: 2 for missing arguments, 1 when the dongle does not answer or nothing is
        // discovered, and 0 after a full run.
        if (args.Length < 1)
        {
            Console.WriteLine("Usage: Example <serial port> [bond folder] [.fota file]");
            return 2;
        }
        // Without a second argument, bonds go to an rsl10-bonds folder under the temp directory.
        // CreateDirectory does nothing if the folder exists, so repeated runs reuse it.
        string bondFolder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "rsl10-bonds");
        Directory.CreateDirectory(bondFolder);
        // The root logger is set to Warn, but the central's logger to Info, so results the central
        // logs (such as the TX power) stay visible.
        log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Program).Assembly));
        ((log4net.Repository.Hierarchy.Hierarchy)log4net.LogManager.GetRepository(typeof(Program).Assembly)).Root.Level = log4net.Core.Level.Warn;
        ((log4net.Repository.Hierarchy.Logger)log4net.LogManager.GetLogger("BriraVo.RSL10.Adapter.Local.Central").Logger).Level = log4net.Core.Level.Info;

        // Open the dongle
        ICentral central = CentralFactory.GetCentral(args[0], bondFolder);
        // This is subscribed right after opening, so failures during the wait below are reported
        // too.
        central.FatalError += (sender, e) => Console.WriteLine("Fatal error: " + e.Message);
        // A non-empty SystemInformation is taken as proof that the dongle answered. SpinUntil
        // polls for at most 5000 ms and returns false on timeout.
        if (!SpinWait.SpinUntil(() => central.SystemInformation.Count > 0, 5000))
        {
            Console.WriteLine("The dongle does not answer");
            return 1;
        }
        foreach (var item in central.SystemInformation)
            Console.WriteLine($"{item.Key}: {item.Value}");

        // TX power (the central logs the result)
        central.SetTxPower(0);

        // Scan, without and with a service UUID filter
        IPeripheral peripheral = Scan(central, null);
        // The filtered scan only shows that a filter can be passed. Its result is dropped, and the
        // peripheral from the unfiltered scan is used.
        Scan(central, new[] { new Uuid("180F") });
        // Null means the unfiltered scan found nothing within its 5 seconds.
        if (peripheral == null)
            return 1;

        UsePeripheral(peripheral);
        Secure(central, peripheral);
        if (args.Length > 2)
            Update(peripheral, args[2]);

        ((IDisposable)central).Dispose();
        return 0;
    }

    private static void UsePeripheral(IPeripheral peripheral)
    {
        // Connect
        peripheral.Connect(10000);
        Console.WriteLine($"Connected: {peripheral.State}");

        // Link settings
        Console.WriteLine($"ATT MTU: {peripheral.ExchangeAttMtu(247)}");
        // Asking for an ATT MTU of 247 with a 251-byte data length lets one ATT packet (247 bytes
        // plus the 4-byte L2CAP header) fill a single link-layer payload.
        peripheral.UpdateDataLength(new DataLengthSet(251, 251));
        Console.WriteLine($"Data length: {peripheral.DataLength}");
        // The values printed after each update show what the link actually settled on.
        peripheral.UpdatePhy(new PhySet(Phy.Le2M, Phy.Le2M));
        Console.WriteLine($"PHY: {peripheral.Phy}");
        peripheral.UpdateParameter(new ParameterSet(12, 0, 100));
        Console.WriteLine($"Connection parameters: {peripheral.Parameter}");
        // RSSI is read with a 2000 ms timeout.
        Console.WriteLine($"RSSI: {peripheral.ReadRssi(2000)} dBm");

        // Discover
        foreach (var service in peripheral.DiscoverServices(15000))
        {
            Console.WriteLine($"Service {service.Uuid}");
            foreach (var characteristic in service.Characteristics)
                Console.WriteLine($"  Characteristic {characteristic.Uuid} ({characteristic.Property}), descriptors: {string.Join(", ", characteristic.Descriptors.Keys)}");
        }

        // Read and write
        var batteryLevel = peripheral.FindCharacteristic(new Uuid("2A19"));
        // Battery Level (0x2A19) holds the percentage in its first byte. Each ReadData call has a
        // 4000 ms timeout and no cancellation.
        Console.WriteLine($"Battery level: {batteryLevel.ReadData(4000, CancellationToken.None)[0]} %");
        // The Client Characteristic Configuration descriptor is read and printed as hex, showing
        // whether notifications are currently enabled.
        Console.WriteLine($"Battery level notifications: 0x{BinaryString.ToString(batteryLevel.Descriptors[DescriptorType.ClientCharacteristicConfiguration].ReadData(4000, CancellationToken.None))}");
        var custom = peripheral.FindService(CustomServiceUuid).GetCharacteristic(CustomWriteUuid);
        Console.WriteLine($"Custom value: {Encoding.ASCII.GetString(custom.ReadData(4000, CancellationToken.None))}");
        // Each write is followed by a read-back. A write without response gets no confirmation, so
        // the read is the only check that it arrived.
        custom.WriteData(Encoding.ASCII.GetBytes("with response"), WriteType.WithResponse, 4000, CancellationToken.None);
        Console.WriteLine($"Written with response, read back: {Encoding.ASCII.GetString(custom.ReadData(4000, CancellationToken.None))}");
        custom.WriteData(Encoding.ASCII.GetBytes("without response"), WriteType.WithoutResponse, 4000, CancellationToken.None);
        Console.WriteLine($"Written without response, read back: {Encoding.ASCII.GetString(custom.ReadData(4000, CancellationToken.None))}");

        // Notifications and indications (the peripheral sends back what is written)
        var arrived = new SemaphoreSlim(0);
        // The semaphore counts arrivals. Wait(2000) just returns false on timeout, and the run
        // goes on either way.
        batteryLevel.NotificationReceived += (sender, e) => { Console.WriteLine($"Notification: {Encoding.ASCII.GetString(e.Data)}"); arrived.Release(); };
        // Notifications are enabled before the write, so the echo it triggers is not missed.
        batteryLevel.ChangeNotification(true, 4000, CancellationToken.None);
        custom.WriteData(Encoding.ASCII.GetBytes("notify me"), WriteType.WithResponse, 4000, CancellationToken.None);
        arrived.Wait(2000);
        batteryLevel.ChangeNotification(false, 4000, CancellationToken.None);
        var indicating = peripheral.FindService(CustomServiceUuid).GetCharacteristic(CustomIndicateUuid);
        indicating.IndicationReceived += (sender, e) => { Console.WriteLine($"Indication: {Encoding.ASCII.GetString(e.Data)}"); arrived.Release(); };
        indicating.ChangeIndication(true, 4000, CancellationToken.None);
        custom.WriteData(Encoding.ASCII.GetBytes("indicate me"), WriteType.WithResponse, 4000, CancellationToken.None);
        arrived.Wait(2000);
        indicating.ChangeIndication(false, 4000, CancellationToken.None);

        // Disconnect
        peripheral.Disconnect(3000);
        Console.WriteLine($"Disconnected: {peripheral.State}");
    }

    private static void Secure(ICentral central, IPeripheral peripheral)
    {
        // Pair and bond, entering the passkey the peripheral displays
        central.SecurityManager.BondingSupported = true;
        // KeyboardOnly means the central can type a passkey but not show one, so pairing runs as
        // passkey entry with the peripheral displaying the key.
        central.SecurityManager.IoCapabilities = IoCapabilities.KeyboardOnly;
        peripheral.AuthenticationPasskeyEntry += (sender, e) =>
        {
            Console.WriteLine("Enter the passkey the peripheral displays:");
            // The handler blocks on Console.ReadLine until the user types the key, then passes it
            // back to the peripheral.
            peripheral.AuthenticationPasskeyEntryReply(Console.ReadLine());
        };
        peripheral.Connect(10000);
        // With no bond stored yet, this Encrypt pairs and bonds. The second Encrypt below reuses
        // the stored bond.
        peripheral.Encrypt(true);
        Console.WriteLine($"Paired and bonded: {peripheral.Security}");
        foreach (var bond in central.BondManager.BondList)
            Console.WriteLine($"Bond: {bond.Title} ({bond.Details})");
        // Bond files are the *.bond files in FolderPath, the folder given to GetCentral.
        foreach (var file in Directory.GetFiles(central.BondManager.FolderPath, "*.bond"))
            Console.WriteLine($"Bond file: {file}");
        peripheral.Disconnect(3000);

        // Encryption with the stored bond
        peripheral.Connect(10000);
        peripheral.Encrypt(true);
        Console.WriteLine($"Encrypted with the stored bond: {peripheral.Security}");
        peripheral.Disconnect(3000);

        // ToList copies the bonds first, so DeleteBond does not change the sequence being
        // enumerated.
        foreach (var bond in central.BondManager.BondList.ToList())
            central.BondManager.DeleteBond(bond);
        // Both counts should be 0 once every bond is deleted.
        Console.WriteLine($"Bonds left: {central.BondManager.BondList.Count()}, bond files left: {Directory.GetFiles(central.BondManager.FolderPath, "*.bond").Length}");
    }

    private static void Update(IPeripheral peripheral, string fotaFile)
    {
        // Update the firmware over the air from a .fota file
        var file = new FotaFile(fotaFile);
        Console.WriteLine($"FOTA file: {file.FotaImage.Version} and {file.AppImage.Version}");
        var controller = new FotaController();
        // Step starts as null, so the first Progress event always prints. After that, a line is
        // printed only when the step changes.
        FotaUpdateStep? step = null;
        controller.Progress += (sender, e) =>
        {
            if (e.Step != step)
                Console.WriteLine($"Update step: {e.Step}");
            step = e.Step;
        };
        controller.Completed += (sender, e) => Console.WriteLine($"Update completed: {e.Status}");
        // The peripheral is wrapped in EnhancedPeripheral for the controller, and the final status
        // arrives through Completed.
        controller.Update(new EnhancedPeripheral(peripheral), file, new FotaOptions(), CancellationToken.None);

        peripheral.Connect(10000);
        // Services are discovered again after reconnecting, because FindCharacteristic needs them.
        peripheral.DiscoverServices(15000);
        foreach (var (name, number) in new[] { ("BLE stack", 4), ("Application", 5) })
        {
            // The number is formatted with two digits, so the BLE stack version is read from
            // b2152466-d604-11e8-9f8b-f2801f1b9fd1 and the application version from ...d605....
            var characteristic = peripheral.FindCharacteristic(new Uuid($"b2152466-d6{number:00}-11e8-9f8b-f2801f1b9fd1"));
            Console.WriteLine($"{name} version: {new FirmwareVersion(characteristic.ReadData(4000, CancellationToken.None))}");
        }
        peripheral.Disconnect(3000);
    }

    /// <summary>
    /// Returns the first peripheral discovered within 5 seconds, or null if none is.
    /// </summary>
    private static IPeripheral Scan(ICentral central, Uuid[] filter)
    {
        IPeripheral found = null;
        var discovered = new ManualResetEventSlim();
        EventHandler<PeripheralDiscoveredEventArgs> handler = (sender, e) =>
        {
            // Once the event is set, later discoveries before StopScan are ignored, so only the
            // first one is kept and printed.
            if (discovered.IsSet)
                return;
            found = e.Peripheral;
            Console.WriteLine($"Discovered {e.Peripheral.Name} ({e.Peripheral.Address.ToExtendedString()}), RSSI {e.Rssi} dBm");
            discovered.Set();
        };
        central.PeripheralDiscovered += handler;
        // A filter is printed with Uuid.ToString, the full 128-bit lower-case form.
        Console.WriteLine(filter == null ? "Scanning" : "Scanning for " + string.Join(", ", filter.Select(uuid => uuid.ToString())));
        if (filter == null)
            central.StartScan();
        else
            central.StartScan(filter);
        if (!discovered.Wait(5000))
            Console.WriteLine("Nothing discovered");
        // Stopping and unsubscribing keeps this handler, and its captured variables, out of later
        // scans.
        central.StopScan();
        central.PeripheralDiscovered -= handler;
        return found;
    }
}
