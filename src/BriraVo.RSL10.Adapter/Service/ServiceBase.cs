/*
 * Holds a service's UUID, a logger and the list of characteristics belonging to it. Adapter code
 * fills the list with AddCharacteristic, and Clear or Dispose disposes the characteristics.
 * GetCharacteristic looks one up by UUID given as a Uuid or a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Arendi.BleLibrary;
using Arendi.BleLibrary.Service;
using Arendi.DotNETLibrary.Log;

namespace BriraVo.RSL10.Adapter.Service
{
    public abstract class ServiceBase : IService
    {

        #region Properties, readonly

        /// <summary>
        /// Characteristics are kept in insertion order, and lookups return the first match in that
        /// order.
        /// </summary>
        private readonly List<ICharacteristic> characteristics;

        public Uuid Uuid { get; private set; }
        public IEnumerable<ICharacteristic> Characteristics
        {
            // Returns the list itself, not a copy.
            get { return characteristics; }
        }

        public ILog Log { get; private set; }

        #endregion

        #region Constructor, terminator

        protected ServiceBase(Uuid uuid, string loggerName)
        {
            Log = LogManager.GetLogger(string.Format("{0} [{1}]", loggerName, uuid));
            characteristics = new List<ICharacteristic>();
            Uuid = uuid;
        }

        #endregion

        #region Internal CharacteristicList functions

        internal void AddCharacteristic(ICharacteristic characteristic)
        {
            characteristics.Add(characteristic);
        }

        /// <summary>
        /// Disposes each characteristic before emptying the list.
        /// </summary>
        internal void Clear()
        {
            foreach (ICharacteristic characteristic in Characteristics)
            {
                characteristic.Dispose();
            }
            characteristics.Clear();
        }

        #endregion

        public override string ToString()
        {
            return string.Format("UUID:{0}", Uuid);
        }

        #region Characteristic queries

        /// <summary>
        /// Any exception is swallowed, including one from an unparsable UUID string, and null is
        /// returned.
        /// </summary>
        public ICharacteristic GetCharacteristic(string uuid)
        {
            try
            {
                return GetCharacteristic(new Uuid(uuid));
            }
            catch (Exception)
            {
                // Ignore
            }

            return null;
        }

        public ICharacteristic GetCharacteristic(Uuid uuid)
        {
            // Compares with ==. Duplicates are allowed, and the earliest added match wins.
            var list = from x in characteristics where x.Uuid == uuid select x;
            if (list.Count() > 0)
            {
                return list.First();
            }
            return null;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Disposes each characteristic in the list.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (ICharacteristic characteristic in characteristics)
            {
                characteristic.Dispose();
            }
        }
        #endregion

    }
}
