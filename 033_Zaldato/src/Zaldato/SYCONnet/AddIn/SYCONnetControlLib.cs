namespace Zaldato.SYCONnet.AddIn
{
    public enum UpdateAction
    {
        eDeviceAdded = 0,
        eDeviceDeleted = 1,
        eDataSetChanged = 2,
        eSymbolicNameChanged = 3,
        /// <summary>
        /// The value 1000 keeps layout changes apart from the per-device update actions numbered
        /// from zero.
        /// </summary>
        eLayoutChanged = 1000  // Special Case: Complete or part of layout of a Device has been changed
    }

    public enum UpdateDevice
    {
        eController = 1000,
        eGateway = 1001,
        eDevice = 1002,
        eAdapter = 1003,
        /// <summary>
        /// Used when the update names no specific device kind.
        /// </summary>
        eNoDetail = 8000,
    }
}
