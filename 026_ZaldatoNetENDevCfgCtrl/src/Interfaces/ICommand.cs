/*
 * Defines a command contract with one Execute method returning a bool.
 */
namespace Zaldato.Net.ENDevCfgCtrl.Interfaces
{
    public interface ICommand
    {
        bool Execute();
    }
}
