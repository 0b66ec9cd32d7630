/*
 * Chooses between storing a project to a device and restoring it.
 */
namespace Zaldato.CAL.TargetDevice.Utils
{
    public enum KindOfAction
    {
        enStore,
        enRestore
    }
}
