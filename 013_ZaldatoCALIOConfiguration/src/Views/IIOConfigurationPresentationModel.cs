using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.IOConfiguration.Views
{
  /// <summary>
  /// The presentation model of the IO configuration view; it shows the project it is given.
  /// </summary>
  public interface IIOConfigurationPresentationModel : IModel, IWithError, IHeaderInfoProvider
  {
    IProjectService ProjectService { get; set; }
  }
}
