using System;

namespace BriraVo.RSL10.Driver.Ceva
{
    /// <summary>
    /// Values 0 to 3 are sent as a raw number, so the order of members must not change.
    /// </summary>
    public enum AdvFilterPolicy
    {
        /// <summary>
        ///  Allow both scan and connection requests from any device
        /// </summary>
        ADV_ALLOW_SCAN_ANY_CON_ANY = 0x00,
        /// <summary>
        ///  Allow both scan req from White List devices only and connection req from any device
        /// </summary>
        ADV_ALLOW_SCAN_WLST_CON_ANY,
        /// <summary>
        ///  Allow both scan req from any device and connection req from White List devices only
        /// </summary>
        ADV_ALLOW_SCAN_ANY_CON_WLST,
        /// <summary>
        ///  Allow scan and connection requests from White List devices only.
        /// </summary>
        ADV_ALLOW_SCAN_WLST_CON_WLST,
    }

    /// <summary>
    /// APP Advertising channels
    /// </summary>
    /// <remarks>
    /// bit0 = advertising channel index 37 enable
    /// bit1 = advertising channel index 38 enable
    /// bit2 = advertising channel index 39 enable
    /// bit4 bit5 bit6 - always 0
    /// </remarks>
    [Flags]
    public enum AdvChannelMap
    {
        /// <summary>
        /// Bits 0 to 2 map to channels 37, 38 and 39.
        /// </summary>
        ADV_CHNL_37_EN = (1 << 0),
        ADV_CHNL_38_EN = (1 << 1),
        ADV_CHNL_39_EN = (1 << 2),
        /// <summary>
        /// Combined value is 0x07.
        /// </summary>
        ADV_ALL_CHNLS_EN = (ADV_CHNL_37_EN | ADV_CHNL_38_EN | ADV_CHNL_39_EN)
    }

    /// <summary>
    /// Advertising Type
    /// </summary>
    public enum AdvType
    {
        /// <summary>
        /// Implicit values 0 to 4 follow declaration order, so inserting a member shifts every
        /// later value.
        /// </summary>
        ADV_CONN_UNDIR = 0,
        ADV_CONN_DIR,
        ADV_DISC_UNDIR,
        ADV_NONCONN_UNDIR,
        ADV_SCAN_RESPONSE
    }

    /// <summary>
    /// Disconnection Reasons
    /// </summary>
    public enum DisconnectionReason
    {
        /// <summary>
        /// Authentication failure
        /// </summary>
        CO_ERROR_AUTH_FAILURE = 0x05,

        /// <summary>
        /// Remote User Terminated connection
        /// </summary>
        CO_ERROR_REMOTE_USER_TERM_CON = 0x13,

        /// <summary>
        /// Remote device terminated connection due to low resources
        /// </summary>
        CO_ERROR_REMOTE_DEV_TERM_LOW_RESOURCES = 0x14,

        /// <summary>
        /// Remote device terminated connection due to power off
        /// </summary>
        CO_ERROR_REMOTE_DEV_POWER_OFF = 0x15,

        /// <summary>
        /// Unsupported remote feature
        /// </summary>
        CO_ERROR_UNSUPPORTED_REMOTE_FEATURE = 0x1A,

        /// <summary>
        /// Pairing with unit key not supported
        /// </summary>
        CO_ERROR_PAIRING_WITH_UNIT_KEY_NOT_SUP = 0x29,

        /// <summary>
        /// Unacceptable connection interval
        /// </summary>
        CO_ERROR_UNACCEPTABLE_CONN_INT = 0x3B,
    }

    /// <summary>
    /// API GAPM (GAP Manager) messages mode
    /// </summary>
    public enum GapAdvMode
    {
        /// <summary>
        /// Implicit values 0 to 3 follow declaration order.
        /// </summary>
        GAP_NON_DISCOVERABLE = 0x00,
        GAP_GEN_DISCOVERABLE,
        GAP_LIM_DISCOVERABLE,
        GAP_BROADCASTER_MODE
    }

    /// <summary>
    /// authentication levels
    /// </summary>
    /// <remarks>
    /// Value represented by 4 bits:
    ///
    /// bit 0: bonding attribute - 1:Bonding 0:No bonding
    /// bit 2: Man In the Middle - 1:Yes     0:No. Man In the middle related to the 4 LSB of "pin_code".
    ///        pin_code represents the 6 digits value associated to the Man in the middle and will be send
    ///        into event "GAPM_DEV_BDADDR" if 1 device is in display mode, or can be written by the user
    ///        thanks to this API if 1 device is in keyboard mode.
    /// bit 3: Secure Connections - 1:Yes    0:No
    /// </remarks>
    public enum GapAuth
    {
        /// <summary>
        /// Bit 0 is bonding, bit 2 is MITM and bit 3 is Secure Connections, so each member is an OR
        /// of those bits.
        /// </summary>
        GAP_AUTH_REQ_NO_MITM_NO_BOND = 0x00,
        GAP_AUTH_REQ_NO_MITM_BOND = 0x01,
        GAP_AUTH_REQ_MITM_NO_BOND = 0x04,
        GAP_AUTH_REQ_MITM_BOND = 0x05,
        GAP_AUTH_REQ_SEC_CON_NO_MITM_NO_BOND = 0x08,
        GAP_AUTH_REQ_SEC_CON_NO_MITM_BOND = 0x09,
        GAP_AUTH_REQ_SEC_CON_MITM_NO_BOND = 0x0C,
        /// <summary>
        /// 0x0D = 0x08 | 0x04 | 0x01, so all three bits are set.
        /// </summary>
        GAP_AUTH_REQ_SEC_CON_MITM_BOND = 0x0D,
    }

    /// <summary>
    /// IO capabilities
    /// </summary>
    public enum GapIoCap
    {
        /// <summary>
        /// Display Only
        /// </summary>
        GAP_IO_CAP_DISPLAY_ONLY = 0x00,

        /// <summary>
        /// Display Yes No
        /// </summary>
        GAP_IO_CAP_DISPLAY_YES_NO,

        /// <summary>
        /// Keyboard Only
        /// </summary>
        GAP_IO_CAP_KB_ONLY,

        /// <summary>
        /// NoInput NoOutput
        /// </summary>
        GAP_IO_CAP_NO_INPUT_NO_OUTPUT,

        /// <summary>
        /// Keyboard Display
        /// </summary>
        GAP_IO_CAP_KB_DISPLAY,
    }

    /// <summary>
    /// Key distribution exchange flag masks
    /// </summary>
    /// <remarks>
    /// "gapc_kdist":
    /// bit[0-2]: Distribution flag for LTK and Initiator Key (LTK, EDIV and RAND) -  LSB = Encryption Key, set = RIGHT
    ///                                                                            -  Bit 1 = Identity Key, set = RIGHT
    ///                                                                            -  Bit 2 = Sign Key, set = RIGHT
    /// bit[3-5]: Distribution flag for CSRK and responder Key  (IRK and BD Address)-  Bit 3 = Encryption Key, set = RIGHT
    ///                                                                            -  Bit 4 = Identity Key, set = RIGHT
    ///                                                                            -  Bit 5 = Sign Key, set = RIGHT
    ///
    /// bit[6-7]: Type of generated address
    ///                              0x00: Address is static
    ///                              0X01: RPA allowed only
    ///                              0x02: NRPA allowed only
    ///                              0x03: RPA or NRPA allowed
    /// </remarks>
    [Flags]
    public enum GapKdist
    {
        /// <summary>
        /// None and four single-bit masks, which can be combined because of [Flags].
        /// </summary>
        GAP_KDIST_NONE = 0x00,
        GAP_KDIST_ENCKEY = (1 << 0),
        GAP_KDIST_IDKEY = (1 << 1),
        GAP_KDIST_SIGNKEY = (1 << 2),
        /// <summary>
        /// Bit 3 is the lowest bit of the responder range described in the remarks.
        /// </summary>
        GAP_KDIST_LINKKEY = (1 << 3),
    }

    /// <summary>
    /// OOB capabilities
    /// </summary>
    public enum GapOob
    {
        /// <summary>
        /// The byte is either 0 or 1.
        /// </summary>
        GAP_OOB_AUTH_DATA_NOT_PRESENT = 0x00,
        GAP_OOB_AUTH_DATA_PRESENT = 0x01
    }

    /// <summary>
    /// Data transfer rate values
    /// </summary>
    /// <remarks>
    /// Link rate parameters are optional, and can be used in an attempt to negotiate a faster data transfer rate,
    /// then will be changed (link data rates update) only if both peers are supporting such rates. If a device does
    /// not support such parameters, the device will use the LE 1Mbps physical layer transfer rate.
    /// </remarks>
    public enum GapRate
    {
        /// <summary>
        /// ANY (0) means no preferred rate. The other two values select a single PHY.
        /// </summary>
        GAP_RATE_ANY = 0x00,
        GAP_RATE_LE_1MBPS = 0x01,
        GAP_RATE_LE_2MBPS = 0x02,
    }

    /// <summary>
    /// random address types
    /// </summary>
    public enum GapRndAddrType
    {
        /// <summary>
        /// Values are the two most significant bits of a random address: 11 for static, 01 for
        /// resolvable and 00 for non-resolvable.
        /// </summary>
        GAP_STATIC_ADDR = 0xC0,
        GAP_NON_RSLV_ADDR = 0x00,
        GAP_RSLV_ADDR = 0x40,
    }

    /// <summary>
    /// GAP role
    /// </summary>
    [Flags]
    public enum GapRole
    {
        /// <summary>
        /// Compound roles include their base role's bit, so HasFlag(GAP_ROLE_OBSERVER) is true for
        /// a central.
        /// </summary>
        GAP_ROLE_NONE = 0x00,

        GAP_ROLE_OBSERVER = (1 << 0),
        GAP_ROLE_BROADCASTER = (1 << 1),

        /// <summary>
        /// (1 &lt;&lt; 2) | 0x01 = 0x05.
        /// </summary>
        GAP_ROLE_CENTRAL = (1 << 2) | GAP_ROLE_OBSERVER,
        /// <summary>
        /// (1 &lt;&lt; 3) | 0x02 = 0x0A.
        /// </summary>
        GAP_ROLE_PERIPHERAL = (1 << 3) | GAP_ROLE_BROADCASTER,

        /// <summary>
        /// 0x05 | 0x0A = 0x0F.
        /// </summary>
        GAP_ROLE_ALL = GAP_ROLE_CENTRAL | GAP_ROLE_PERIPHERAL,
        /// <summary>
        /// 0x80 is separate from the role bits and is not part of GAP_ROLE_ALL.
        /// </summary>
        GAP_ROLE_DBG_LE_4_0 = (1 << 7),
    }

    /// <summary>
    /// API GAPM (GAP Manager) messages mode
    /// </summary>
    public enum GapScanMode
    {
        /// <summary>
        /// Implicit values 0 to 2 follow declaration order.
        /// </summary>
        GAP_GEN_DISCOVERY = 0x00,
        GAP_LIM_DISCOVERY,
        GAP_OBSERVER_MODE
    }

    /// <summary>
    /// Security request level
    /// </summary>
    public enum GapSecReq
    {
        /// <summary>
        /// Values 0 to 4 are given explicitly, so reordering members does not change them.
        /// </summary>
        GAP_NO_SEC = 0x00,

        GAP_SEC1_NOAUTH_PAIR_ENC = 0x01,
        GAP_SEC1_AUTH_PAIR_ENC = 0x02,

        GAP_SEC2_NOAUTH_DATA_SGN = 0x03,
        GAP_SEC2_AUTH_DATA_SGN = 0x04
    }

    /// <summary>
    /// TK Type
    /// </summary>
    public enum GapTkType
    {
        /// <summary>
        /// Implicit values 0 to 2 follow declaration order.
        /// </summary>
        GAP_TK_OOB = 0x00,
        GAP_TK_DISPLAY,
        GAP_TK_KEY_ENTRY
    }

    /// <summary>
    /// Bonding messages
    /// </summary>
    public enum GapcBond
    {
        /// <summary>
        /// Implicit values 0 to 10 follow declaration order, so a new member must go at the end to
        /// keep the existing numbers.
        /// </summary>
        GAPC_PAIRING_REQ,
        GAPC_PAIRING_RSP,
        GAPC_PAIRING_SUCCEED,
        GAPC_PAIRING_FAILED,
        GAPC_TK_EXCH,
        GAPC_IRK_EXCH,
        GAPC_CSRK_EXCH,
        GAPC_LTK_EXCH,
        GAPC_REPEATED_ATTEMPT,
        GAPC_OOB_EXCH,
        GAPC_NC_EXCH
    }

    /// <summary>
    /// Device Information Request
    /// </summary>
    public enum GapcDevInfo
    {
        /// <summary>
        /// The four request kinds take values 0 to 3.
        /// </summary>
        GAPC_DEV_NAME = 0x00,
        GAPC_DEV_APPEARANCE,
        GAPC_DEV_SLV_PREF_PARAMS,
        GAPC_DEV_CTL_ADDR_RESOL,
        /// <summary>
        /// Set explicitly to 4, which equals the number of request kinds above it.
        /// </summary>
        GAPC_DEV_INFO_MAX = 4
    }

    /// <summary>
    /// peer device features masks
    /// </summary>
    [Flags]
    public enum GapcFeaturesList
    {
        /// <summary>
        /// One bit per feature, bits 0 to 4, so masks can be combined.
        /// </summary>
        GAPC_ENCRYPT_FEAT_MASK = (1 << 0),
        GAPC_CONN_PARAM_REQ_FEAT_MASK = (1 << 1),
        GAPC_EXT_REJECT_IND_FEAT_MASK = (1 << 2),
        GAPC_SLAVE_FEAT_EXCH_FEAT_MASK = (1 << 3),
        GAPC_LE_PING_FEAT_MASK = (1 << 4)
    }

    /// <summary>
    /// Operation Codes
    /// </summary>
    public enum GapcOperation
    {
        /// <summary>
        /// no operation
        /// </summary>
        GAPC_NO_OP = 0,

        /// <summary>
        /// Disconnect the current connection
        /// </summary>
        GAPC_DISCONNECT,

        /// <summary>
        /// Get peer device name
        /// </summary>
        GAPC_GET_PEER_NAME,

        /// <summary>
        /// stack and db version
        /// </summary>
        GAPC_GET_PEER_VERSION,

        /// <summary>
        /// Peer Device features
        /// </summary>
        GAPC_GET_PEER_FEATURES,

        /// <summary>
        /// Peer Device appearance
        /// </summary>
        GAPC_GET_PEER_APPEARANCE,

        /// <summary>
        /// slave preffered parameters
        /// </summary>
        GAPC_GET_PEER_SLV_PREF_PARAMS,

        /// <summary>
        /// Get Connection RSSI
        /// </summary>
        GAPC_GET_CON_RSSI,

        /// <summary>
        /// Get Connection channel MAp
        /// </summary>
        GAPC_GET_CON_CHANNEL_MAP,

        /// <summary>
        /// Update connection parameters
        /// </summary>
        GAPC_UPDATE_PARAMS,

        /// <summary>
        /// Start bounding procedure
        /// </summary>
        GAPC_BOND,

        /// <summary>
        /// Start encryption procedure
        /// </summary>
        GAPC_ENCRYPT,

        /// <summary>
        /// Security req
        /// </summary>
        GAPC_SECURITY_REQ,

        /// <summary>
        /// These placeholders take values 13 to 17. Removing them would renumber
        /// GAPC_GET_LE_PING_TO (18) and every operation after it.
        /// </summary>
        GAPC_OP_DEPRECATED_0,

        GAPC_OP_DEPRECATED_1,

        GAPC_OP_DEPRECATED_2,

        GAPC_OP_DEPRECATED_3,

        /// <summary>
        /// The last placeholder is 17, so the next member is 18.
        /// </summary>
        GAPC_OP_DEPRECATED_4,
        /// <summary>
        /// Get leping timeout
        /// </summary>
        GAPC_GET_LE_PING_TO,

        /// <summary>
        /// Set leping to value cmd
        /// </summary>
        GAPC_SET_LE_PING_TO,

        /// <summary>
        /// Set packet size cmd
        /// </summary>
        GAPC_SET_LE_PKT_SIZE,

        /// <summary>
        /// Get address resolv
        /// </summary>
        GAPC_GET_ADDR_RESOL_SUPP,

        /// <summary>
        /// Enable key press notification
        /// </summary>
        GAPC_KEY_PRESS_NOTIFICATION,

        /// <summary>
        /// command to set phy at given address
        /// </summary>
        GAPC_SET_PHY,

        /// <summary>
        /// Get connection phy
        /// </summary>
        GAPC_GET_PHY,

        /// <summary>
        /// sign message
        /// </summary>
        GAPC_SIGN_PACKET,

        /// <summary>
        /// verify signature req
        /// </summary>
        GAPC_SIGN_CHECK,
    }

    /// <summary>
    /// own address configuration
    /// </summary>
    public enum GapmAddrType
    {
        /// <summary>
        /// Values 0, 1 and 2 are implicit.
        /// </summary>
        GAPM_CFG_ADDR_PUBLIC,
        GAPM_CFG_ADDR_PRIVATE,
        GAPM_CFG_ADDR_HOST_PRIVACY,
        /// <summary>
        /// Set explicitly to 4, so the value 3 has no member.
        /// </summary>
        GAPM_CFG_ADDR_CTNL_PRIVACY = 4
    }

    /// <summary>
    /// Operations
    /// </summary>
    public enum GapmOperationFlags
    {
        // Do Nothing
        GAPM_NO_OP = 0,

        // Reset the BLE subsystem: ble reset, lost connection, whitelist cleared, adv/scan/init stopped
        GAPM_RESET,

        // Cancel current operation.
        GAPM_CANCEL,

        // Set device configuration - can be done when device is in idle state
        GAPM_SET_DEV_CONFIG,

        // Set channel map
        GAPM_SET_CHANNEL_MAP,

        // Get device version - can be done anytime
        GAPM_GET_DEV_VERSION,

        // Get device BD Address - can be done anytime
        GAPM_GET_DEV_BDADDR,

        // Get maximal TX power requirement of the device during advertising
        GAPM_GET_DEV_ADV_TX_POWER,

        // Get white list size
        GAPM_GET_WLIST_SIZE,

        // Add device in white list
        GAPM_ADD_DEV_IN_WLIST,

        // Remove device from white list
        GAPM_RMV_DEV_FRM_WLIST,

        // Clear device white list
        GAPM_CLEAR_WLIST,

        // Start Non Connectable advertising
        GAPM_ADV_NON_CONN,

        // Start Undirected advertising
        GAPM_ADV_UNDIRECT,

        // Start Directed advertising
        GAPM_ADV_DIRECT,

        // Start Directed Low Duty Cycle advertising
        GAPM_ADV_DIRECT_LDC,

        // Update advertising data - in advertising or idle state
        GAPM_UPDATE_ADVERTISE_DATA,

        // Start Active scan operation
        GAPM_SCAN_ACTIVE,

        // Start passive scan operation
        GAPM_SCAN_PASSIVE,

        // Start connection in direct mode
        GAPM_CONNECTION_DIRECT,

        // Start connection in auto mode
        GAPM_CONNECTION_AUTO,

        // Start connection in selective mode
        GAPM_CONNECTION_SELECTIVE,

        // Start connection in name request mode
        GAPM_CONNECTION_NAME_REQUEST,

        // Resolve address
        GAPM_RESOLV_ADDR,

        // Generate random address
        GAPM_GEN_RAND_ADDR,

        // Use encryption block
        GAPM_USE_ENC_BLOCK,

        // Generate a random number
        GAPM_GEN_RAND_NB,

        // Add a profile task in the database - can be done only if device is in idle state
        GAPM_PROFILE_TASK_ADD,

        // Debug command - not meant for application
        GAPM_DBG_GET_MEM_INFO,

        // Platform reset - generate Watchdog or reset platform (allowed only in GAPM_RESET_API context)
        GAPM_PLF_RESET,

        // Set Suggested Default LE Data Length parameters
        GAPM_SET_SUGGESTED_DFLT_LE_DATA_LEN,

        // Get Suggested Default LE Data Length parameters
        GAPM_GET_SUGGESTED_DFLT_LE_DATA_LEN,

        // Get Maximum LE TX Data Length parameters
        GAPM_GET_MAX_LE_DATA_LEN,

        // Get RAL size
        GAPM_GET_RAL_SIZE,

        // Get RAL local address
        GAPM_GET_RAL_LOC_ADDR,

        // Get RAL peer address
        GAPM_GET_RAL_PEER_ADDR,

        // Add device in specified Resolving or Link Layer list
        GAPM_ADD_DEV_IN_RAL,

        // Remove device from specified Resolving or Link Layer list
        GAPM_RMV_DEV_FRM_RAL,

        // Clear device Resolving or Link Layer list
        GAPM_CLEAR_RAL,

        // Start connection in mode that is current and whitelist policy filter dependent
        GAPM_CONNECTION_GENERAL,

        // Set Identity Resolving Key in controller
        GAPM_SET_IRK,

        // Generate DH key in controller
        GAPM_GEN_DH_KEY,

        // Register L2CAP LE PSM
        GAPM_LEPSM_REG,

        // Deregister L2CAP LE PSM
        GAPM_LEPSM_UNREG
    }

    /// <summary>
    /// Own Bluetooth Address Source.
    /// </summary>
    public enum GapmOwnAddrSrc
    {
        /// <summary>
        /// Implicit values 0 to 2 follow declaration order.
        /// </summary>
        GAPM_STATIC_ADDR,
        GAPM_GEN_RSLV_ADDR,
        GAPM_GEN_NON_RSLV_ADDR,
    }

    /// <summary>
    /// Pairing mode definition
    /// </summary>
    [Flags]
    public enum GapmPairingMode
    {
        // Disable Pairing and refuse any request that will be pushed by peer device
        GAPM_PAIRING_DISABLE = 0x00,

        // Enable pairing procedure for Legacy Secure connection
        GAPM_PAIRING_LEGACY = (1 << 0),

        // Enable pairing procedure for LE Secure connections
        GAPM_PAIRING_SEC_CON = (1 << 1),

        // Force local device to generate a new Public Key for P256 for next pairing and renew it when pairing succeeded
        GAPM_PAIRING_FORCE_P256_KEY_GEN = (1 << 7)
    }

    /// <summary>
    /// Attribute Permission
    /// </summary>
    public enum GapmWriteAttPerm
    {
        // Only Write Request can be used
        GAPM_WRITE_DISABLE = 0x00,

        // Write Command and Write Request can be used without authentication
        GAPM_WRITE_NO_AUTH,

        // Write Command and Write Request can be used with unauthenticated link
        GAPM_WRITE_UNAUTH,

        // Write Command and Write Request can be used with authenticated link
        GAPM_WRITE_AUTH,

        // Write Command and Write Request can be used with authenticated link, LE Secure Connections and 128-bit encryption key
        GAPM_WRITE_SEC_CON
    }
}
