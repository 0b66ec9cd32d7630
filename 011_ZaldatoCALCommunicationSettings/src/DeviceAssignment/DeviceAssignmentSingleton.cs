using netOPCODMDeviceAssignmentLib;

namespace Zaldato.CAL.CommunicationSettings.DeviceAssignment
{
    /// <summary>
    /// The communicationsetting singleton has only one instanze for all components possible.
    /// </summary>
    public class DeviceAssignmentSingleton
    {

        /// <summary>
        /// The private constructor limits creation to the static field below.
        /// </summary>
        private DeviceAssignmentSingleton()
        {
        }

        /// <summary>
        /// Returns the created instance
        /// </summary>
        public static INetOPCODMDeviceAssignment Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// It is created once, when the type is first used, and then shared by every caller of
        /// Instance.
        /// </summary>
        private static readonly INetOPCODMDeviceAssignment instance
            = new CommunicationSettingEx();
    }


}
