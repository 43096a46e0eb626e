namespace BriraVo.RSL10.Adapter
{
    using System.Reflection;

    using global::Arendi.BleLibrary.Local;

    using global::Arendi.DotNETLibrary.Log;
    using global::Arendi.DotNETLibrary.Log.log4net;

    using global::Newtonsoft.Json;

    using global::BriraVo.RSL10.Adapter.Local;

    public static class CentralFactory
    {
        public static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static ICentral GetCentral(string serialPort, string bondFolder)
        {
            CheckForNeededLibraries();
            return new Central(serialPort, bondFolder);
        }

        private static void CheckForNeededLibraries()
        {
            // Check if Newtonsoft.Json can be loaded.
            Assembly jsonAssembly = typeof(JsonReader).Assembly;
            string jsonAssemblyName = jsonAssembly.FullName;
            Log.Info(jsonAssemblyName + " used");

            {
                Assembly bleLibraryDotNetAssembly = typeof(ILog).Assembly;
                string bleLibraryDotNetAssemblyName = bleLibraryDotNetAssembly.FullName;
                Log.Info(bleLibraryDotNetAssemblyName + " used");
            }

            {
                Assembly bleLibraryDotNetLog4NetAssembly = typeof(LogProvider).Assembly;
                string bleLibraryDotNetLog4NetAssemblyName = bleLibraryDotNetLog4NetAssembly.FullName;
                Log.Info(bleLibraryDotNetLog4NetAssemblyName + " used");
            }

            {
                Assembly log4NetAssembly = typeof(log4net.ILog).Assembly;
                string log4NetAssemblyName = log4NetAssembly.FullName;
                Log.Info(log4NetAssemblyName + " used");
            }
        }
    }
}
