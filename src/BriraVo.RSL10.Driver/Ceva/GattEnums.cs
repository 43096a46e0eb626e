namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Operation Codes
    /// </summary>
    public enum GattcOperation
    {
        // No operation
        GATTC_NO_OP = 0,

        // Exchange MTU
        GATTC_MTU_EXCH,

        // Discover All Primary Services
        GATTC_DISC_ALL_SVC,

        // Discover Primary Services By Service UUID
        GATTC_DISC_BY_UUID_SVC,

        // Discover Included Services
        GATTC_DISC_INCLUDED_SVC,

        // Discover All Characteristics
        GATTC_DISC_ALL_CHAR,

        // Discover Characteristics By UUID
        GATTC_DISC_BY_UUID_CHAR,

        // Discover Characteristic Descriptors
        GATTC_DISC_DESC_CHAR,

        // Read Characteristic Value
        GATTC_READ,

        // Extended Read Characteristic Value
        GATTC_READ_LONG,

        // Read Characteristic By UUID
        GATTC_READ_BY_UUID,

        // Read Multiple Characteristic Values
        GATTC_READ_MULTIPLE,

        // Write without response
        GATTC_WRITE,

        // Write Command
        GATTC_WRITE_NO_RESPONSE,

        // Write Signed
        GATTC_WRITE_SIGNED,

        // Write Execute
        GATTC_EXEC_WRITE,

        // Register for notification / indication reception
        GATTC_REGISTER,

        // Unregister from notification / indication reception
        GATTC_UNREGISTER,

        // Notify Characteristic Value
        GATTC_NOTIFY,

        // Indicate Characteristic Value
        GATTC_INDICATE,

        // Service changed indication
        GATTC_SVC_CHANGED,

        //****************************
        // BLE Internal
        //****************************
        // SDP service discovery
        GATTC_SDP_DISC_SVC,

        // SDP service discovery all
        GATTC_SDP_DISC_SVC_ALL,

        // SDP Service Discovery Cancel
        GATTC_SDP_DISC_CANCEL,
    }

    /// <summary>
    /// SDP Attribute Type
    /// </summary>
    public enum GattcSdpAttType
    {
        /// <summary>
        /// Only this member has an explicit value, so the others take 1 to 4 in declaration order.
        /// Inserting or reordering members changes their numbers. Zero is also the value of an
        /// uninitialized field of this type.
        /// </summary>
        GATTC_SDP_NONE = 0,     // None

        /// <summary>
        /// Value 1. Each later member is one more than the one above it, so Descriptor is 4.
        /// </summary>
        GATTC_SDP_INC_SVC,      // Include service

        GATTC_SDP_ATT_CHAR,     // Characteristic

        GATTC_SDP_ATT_VAL,      // Characteristic value

        GATTC_SDP_ATT_DESC,     // Descriptor
    }
}
