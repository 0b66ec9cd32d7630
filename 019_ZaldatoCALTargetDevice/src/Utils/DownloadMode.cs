namespace Zaldato.CAL.TargetDevice.Utils
{
    /// <summary>
    /// Numeric values are exchanged with the device, so existing values must stay unchanged; the
    /// gaps before 100 and 200 are intentional.
    /// </summary>
    public enum DownloadMode
    {
        e_ODM_DEVICE_MODE_NONE = 0,             // Unknown (used e.g. on appl stack order types)
        e_ODM_DEVICE_MODE_FIRMWARE = 0x1,       // Download Firmware
        e_ODM_DEVICE_MODE_CONFIGURATION = 0x2,  // Download Configuration Stream
        e_ODM_DEVICE_MODE_IMAGE = 0x3,          // Download Runnable Image
        e_ODM_DEVICE_MODE_NWID = 0x4,           // Set Interface #1 IP Address
        e_ODM_DEVICE_MODE_PDI_XML = 0x5,
        e_ODM_DEVICE_MODE_LIC = 0x6,		    // Download License
        e_ODM_DEVICE_MODE_CONFIG_IN_RUN = 0x7,  // Download Configuration in RUN state
        e_ODM_DEVICE_MODE_FILE_DOWNLOAD = 0x8,  // Download File
        e_ODM_DEVICE_MODE_CONFIG_STORE = 0x9,   // Store configuration stored in this mode
        e_ODM_DEVICE_MODE_COMPOUND_DOWNLOAD = 100, // Compound firmware/configuration download (encrypted container)
        e_ODM_DEVICE_MODE_MAPPING_DBM = 200     // DeviceBaseManagement mapping download
    }

}
