using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Local;
using Arendi.BleLibrary.Remote;
using Arendi.DotNETLibrary.Log;
using Newtonsoft.Json;
using BriraVo.RSL10.Driver.Ceva;

namespace BriraVo.RSL10.Adapter.Local
{
    /// <summary>
    /// Stores the bonding informations.
    /// </summary>
    internal class BondManager : IBondManager, IDisposable
    {
        public event EventHandler<BondAddedEventArgs> BondAdded;
        public event EventHandler<BondRemovedEventArgs> BondRemoved;
        public event EventHandler<BondUpdatedEventArgs> BondUpdated;

        private readonly List<Bond> bondList;    

        public readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public IEnumerable<IBond> BondList
        {
            get
            {
                lock (bondList)
                {
                    // Returns a snapshot copy, so callers can enumerate it while bonds are added
                    // or removed.
                    return new List<IBond>(bondList);
                }
            }
        }

        private Central Central { get; set; }

        #region IBondManager Members //////////////////////////////////////////////

        /// <summary>
        /// The path to the bond folder (assigned by the constructor).
        /// </summary>
        public string FolderPath { get; private set; }

        #endregion      

        #region Constructor ////////////////////////////////////////////////////

        public BondManager(Central central, string folderPath)
        {
            Central = central;

            FolderPath = folderPath;
            bondList = new List<Bond>();

            ReadBondings();
        }

        #endregion     

        #region Private Methods /////////////////////////////////////////////////

        ///<summary>
        ///Reads all stored bondings información
        ///</summary>
        private void ReadBondings()
        {
            // A null or missing folder leaves the list empty and is not logged.
            if (!IsFolderPathValid())
            {
                return;
            }

            try
            {
                var files = Directory.GetFiles(FolderPath, "*.bond");
                // Files that cannot be read or parsed are logged and skipped, so one bad file does
                // not stop the others from loading.
                foreach (var file in files)
                {
                    try
                    {
                        var bonding = ReadBonding(file);
                        // The path is taken from disk rather than from the JSON, so DeleteBond
                        // removes the file this bond came from.
                        bonding.Filename = file;
                        bondList.Add(bonding);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Failed to read bonding file '" + file + "'", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to search bonding files", ex);
            }
        }    

        private bool IsFolderPathValid()
        {
            return FolderPath != null && Directory.Exists(FolderPath);
        }

        #endregion //////////////////////////////////////////////////

        #region IBondManager Members ////////////////////////////////////

        public void DeleteBond(IBond bond)
        {
            lock (bondList)
            {
                // A bond that is not in the list is ignored, so no file is deleted and no event is
                // raised. The cast throws for an IBond that is not a Bond.
                if (!bondList.Remove((Bond)bond))
                    return;
            }

            try
            {
                File.Delete(((Bond)bond).Filename);
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete bonding file '" + ((Bond)bond).Filename + "'", ex);
            }

            // Raised even when the file deletion failed, because the bond is already gone from
            // memory.
            Central.Adapter.TriggerEvent(BondRemoved, this, new BondRemovedEventArgs(bond));
        }
        
        /// <summary>
        /// Asynchronously sends a "delete bonding information" request for the specified bond.
        /// </summary>
        /// <param name="bond">The <see cref="IBond"/> instance of the bond to delete.</param>
        public async Task DeleteBondAsync(IBond bond)
        {
            await Task.Run(() =>
            {
                DeleteBond(bond);
            });
        }

        /// <summary>
        /// Checks if the bonding is already stored and otherwise stores the bonding
        /// </summary>
        /// <param name="bond">The bonding to store</param>
        internal bool StoreBond(IBond bond)
        {
            if (!IsFolderPathValid())
                return false; 

            lock (bondList)
            {
                // Duplicates are detected with Bond's own equality; a duplicate returns false and
                // raises no event.
                if (bondList.Contains((Bond)bond))
                {
                    return false;
                }

                try
                {
                    string filename = GenerateFileName();
                    string filePath = Path.Combine(FolderPath, filename);
                    // The file is written before the bond is listed. If the write throws, Filename
                    // and the list are left unchanged.
                    WriteBonding(filePath, (Bond)bond);
                    ((Bond)bond).Filename = filePath;
                    bondList.Add((Bond)bond);
                }
                catch (Exception ex)
                {
                    Log.Warn("Failed to store bonding information", ex);
                }
            }

            Central.Adapter.TriggerEvent(BondAdded, this, new BondAddedEventArgs(bond));
            return true;
        }

        /// <summary>
        /// Search the bonding informations for the specified address
        /// </summary>
        /// <param name="bdaddr">The address to search for</param>
        /// <returns>The found bond information or NULL if not available</returns>
        internal Bond Search(GapBdaddr bdaddr)
        {
            foreach (var bond in bondList)
            {
                if (bond.Irk.Addr.AddrType == bdaddr.AddrType && bond.Irk.Addr.Addr.ArrayInst.SequenceEqual(bdaddr.Addr.ArrayInst))
                {
                    return bond;
                }
            }

            return null;
        }

        /// <summary>
        /// Search the bonding informations for the specified irk
        /// </summary>
        /// <param name="irk">The irk to search for</param>
        /// <returns>The found bond information or NULL if not available</returns>
        internal Bond Search(GapSecKey irk)
        {
            foreach (var bond in bondList)
            {
                if (bond.Irk.Irk.ArrayInst.SequenceEqual(irk.ArrayInst))
                {
                    return bond;
                }
            }

            return null;
        }

        /// <summary>
        /// Generates a unique filename containing the current timestamp
        /// </summary>
        /// <returns>The generated filename</returns>
        private string GenerateFileName()
        {
            // Millisecond resolution, giving names of the form bonding_yyyyMMdd_HHmmssfff.bond.
            return @"bonding_" + DateTime.Now.ToString(@"yyyyMMdd_HHmmssfff") + @".bond";
        }

        
        /// <summary>
        /// Search the local bonding informations for the specified address
        /// </summary>
        /// <param name="address">The address to search for</param>
        /// <returns>The found bond information or NULL if not available</returns>
        internal Bond BondSearch(BluetoothAddress address)
        {
            switch (address.Type)
            {
                case BluetoothAddressType.Public:
                case BluetoothAddressType.Random:
                case BluetoothAddressType.AnonymousAdvertiser:
                    foreach (var bond in bondList)
                    {
                        // Identity addresses are matched by type plus exact address bytes against
                        // the address stored with the IRK.
                        GapBdaddr bluetoothAddress = Converter.ConvertAddressToBriraVo(address);
                        if (bond.Irk.Addr.AddrType == bluetoothAddress.AddrType && bond.Irk.Addr.Addr.ArrayInst.SequenceEqual(bluetoothAddress.Addr.ArrayInst))
                        {
                            return bond;
                        }
                    }
                    break;
                // A non-resolvable private address carries no identity, so it can never be tied to
                // a bond.
                case BluetoothAddressType.NonResolvable:
                    return null;
                case BluetoothAddressType.Resolvable:
                    // A resolvable address is tested against each stored IRK; the first key whose
                    // hash matches wins.
                    foreach (var bond in bondList)
                    {
                        if (CheckRandomAddressHash(bond.Irk.Irk.ArrayInst, address))
                            return bond;
                    }
                    break;
                default:
                    // Any address type not listed here is rejected rather than treated as unknown.
                    throw new ArgumentOutOfRangeException();
            }

            return null;
        }

        #endregion ///////////////////////////////////////////

        #region IDisposable Members //////////////////////////

        public void Dispose()
        {
        }

        #endregion ////////////////////////////////////////

        #region Private Methods (On Localhost) //////////////////////////////////

        /// <summary>
        /// Reads a previously store bonding information from the specified file
        /// </summary>
        /// <param name="bondFile">The bonding file to read</param>
        /// <returns>The bonding information</returns>
        private Bond ReadBonding(string bondFile)
        {
            Bond bond = null;
            using (StreamReader file = File.OpenText(bondFile))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Formatting = Formatting.Indented;
                bond = (Bond)serializer.Deserialize(file, typeof(Bond));
            }
            return bond;
        }

        /// <summary>
        /// Writes the bonding information in the specified file
        /// </summary>
        /// <param name="bondFile">target file</param>
        /// <param name="bond">the bond to write</param>
        private void WriteBonding(string bondFile, Bond bond)
        {
            using (StreamWriter file = File.CreateText(bondFile))
            {
                JsonSerializer serializer = new JsonSerializer();
                serializer.Formatting = Formatting.Indented;
                serializer.Serialize(file, bond);
            }
        }

        /// <summary>
        /// Performs the hash calculatio for resolvable random address with the specified irk.
        /// </summary>
        /// <param name="irk">The identity resolution key (IRK) to use</param>
        /// <param name="address">The address containing the random part (least significant three bytes)</param>
        /// <returns>true if the encrypted IRK matches the random part of the address</returns>
        private static bool CheckRandomAddressHash(byte[] irk, BluetoothAddress address)
        {
            if (address.Type != BluetoothAddressType.Resolvable)
            {
                throw new Exception("Address is not resolvable");
            }

            // The IRK is placed in a 16-byte key and reversed to big-endian order for AES. An IRK
            // longer than 16 bytes makes the copy throw.
            byte[] key = new byte[16];
            Array.Copy(irk, 0, key, 0, irk.Length);
            Array.Reverse(key);

            // Copy the random part
            byte[] data = new byte[16];
            // The three random bytes go at offsets 13 to 15 of an otherwise zero block, so they
            // are the low-order end of the big-endian plaintext.
            Array.Copy(address.Address, 0, data, 13, 3);

            // Encrypt the address
            byte[] check = new byte[3];
            // Only the last three bytes of the cipher block form the hash, for example bytes 13,
            // 14 and 15 of the 16-byte result.
            Array.Copy(Encrypt(data, key), 13, check, 0, 3);

            byte[] addr = new byte[3];
            // Bytes 3 to 5 of the address hold the hash that the key must reproduce.
            Array.Copy(address.Address, 3, addr, 0, 3);

            return check.SequenceEqual(addr);
        }

        private static byte[] Encrypt(byte[] input, byte[] key)
        {
            // The input is always exactly one 16-byte block, so ECB with zero padding yields a
            // single block and the IV has no effect.
            AesManaged aes = new AesManaged { KeySize = 128, Key = key, BlockSize = 128, Mode = CipherMode.ECB, Padding = PaddingMode.Zeros, IV = new byte[16] };
            return aes.CreateEncryptor(aes.Key, aes.IV).TransformFinalBlock(input, 0, input.Length);
        }

        #endregion /////////////////////////////////////////////////////////////     
    }
}
