using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.IOConfiguration.Views
{
  /// <summary>
  /// The IO configuration ("OPC Server") view: the signal grid of the item server configuration.
  /// The shell refuses to close it while it reports an error.
  /// </summary>
  public interface IIOConfigurationView : IView, IWithError
  {
  }
}
