using System;
using Microsoft.Practices.Composite.Logging;
using System.IO;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.netDevice.Views
{
    /// <summary>
    /// This interface defines the public members of a NetDevice Presentation Model class
    /// </summary>
    public interface INetDevicePresentationModel : IModel, IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the <see cref="ILoggerFacade">LoggerFacade</see>.
        /// </summary>
        /// <value>The logger facade</value>
        ILoggerFacade LoggerFacade { get; }

        /// <summary>
        /// Gets/sets the project whose fieldbus configuration the view shows; setting it loads the
        /// configuration into the view.
        /// </summary>
        Zaldato.CAL.Infrastructure.IProjectService ProjectService { get; set; }

        #endregion
    }

    /// <summary>
    /// This interface defines the public members of a NetDeviceView class
    /// </summary>
    public interface INetDeviceView : IView, IDisposable
    {
        #region Methods

   		/// <summary>
        /// Create the NetDevice from a stream.
        /// </summary>
        /// <param name="stream">Stream which contains serialized presentation model.</param>
        void Load(Stream stream);

        /// <summary>
        /// Create the NetDevice from a xml file.
        /// </summary>
        /// <param name="sdnXmlFilePath">path to xml file.</param>
        void Import(string sdnXmlFilePath);

        #endregion
    }
}
