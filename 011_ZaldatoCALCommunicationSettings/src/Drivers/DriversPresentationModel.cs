/*
 * Presentation model for the driver settings view. The constructor links the view and model both
 * ways, then mirrors the solution service's online state onto the view, both at construction and
 * on every OnlineStateChanged event. It also switches the view to restricted mode for users ranked
 * below planningEngineer. OPCConfiguration reaches the same project service object through a cast.
 */
using System;
using Microsoft.Practices.Composite.Events;
using System.Windows.Media;
using Unity;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.Model.OPCConfiguration;

namespace Zaldato.CAL.CommunicationSettings.Drivers {
    public class DriversPresentationModel : IDriversPresentationModel {
        ISolutionService solutionService;

        #region Constructor

        /// <summary>
        /// Constructor of the presentation model.
        /// </summary>
        public DriversPresentationModel(IUnityContainer container, IDriversView view, 
                                        IEventAggregator eventAgg,
                                        IProjectService projectService) {
            Container = container;
            View = view;
            // The back reference is set before any view calls below, so the view can already reach
            // its model when ChangeOnlineState and SetRestrictedMode run.
            View.Model = this;
            EventAgg = eventAgg;
            ProjectService = projectService;
            HeaderInfo = "Driver";
            solutionService = Container.Resolve<ISolutionService>();
            (View as IDriversView).ChangeOnlineState(solutionService.IsOnline);
            // The handler ignores the event arguments and reads IsOnline again each time, so the
            // view always gets the service's current state.
            solutionService.OnlineStateChanged += delegate(object s, EventArgs e) {
                (View as IDriversView).ChangeOnlineState(solutionService.IsOnline);
            };
            IUserRights userRights = Container.Resolve<IUserRights>();
            // A missing IUserRights leaves editing unrestricted; only levels below planningEngineer (Expert) get
            // restricted mode.
            if (userRights != null && userRights.CurUserLevel < UserLevel.planningEngineer) {
                (View as IDriversView).SetRestrictedMode(true);
            }
        }
        #endregion

        #region Class interface

        public System.Windows.Media.ImageSource HeaderIcon { get; set; }

        public string HeaderInfo { get; set; }

        public OPCConfiguration OPCConfiguration {
            get {
                // This is a direct cast. It throws InvalidCastException when the injected project
                // service is not an OPCConfiguration, and it yields null when ProjectService is
                // null.
                return (OPCConfiguration)ProjectService;                
            }
        }

        public IProjectService ProjectService { get; set; }

        public IView View { get; set; }

        private IUnityContainer Container { get; set; }

        private IEventAggregator EventAgg { get; set; }
        #endregion

        #region IDisposable Members

        public void Dispose() {
        }
        #endregion
    }
}
