/*
 * Registers the progress monitor types in the Unity container when the module initializes.
 * Progress bar monitors are created for each resolve but share one presentation model, which is
 * created here at once. The download monitor is a single shared instance.
 */
using System;
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Unity.Lifetime;
using Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.CAL.ProgressMonitor.Monitors.DownloadProgressMonitor;

namespace Zaldato.CAL.ProgressMonitor
{
    [Module(ModuleName="Zaldato.CAL.ProgressMonitor.ProgressMonitorModule")]
    public class ProgressMonitorModule : IModule
    {
        readonly IUnityContainer container;

        public ProgressMonitorModule( IUnityContainer container)
        {
            this.container = container;
        }
        public void Initialize()
        {
            this.container.RegisterType<Zaldato.Interfaces.IProgressBarMonitor, ProgressBarMonitor>();
            // One model lives for the whole life of the container, so every ProgressBarMonitor
            // reports to that same model; resolving it below creates it on the thread that runs
            // Initialize.
            this.container.RegisterType<Zaldato.CAL.ProgressMonitor.Monitors.ProgressBarMonitor.ProgressBarMonitorPresentationModel>(new ContainerControlledLifetimeManager());
            this.container.RegisterType<ProgressBarMonitorView>();
            //Resolve Progressbar Monitor presentation model to set UI dispatcher
            this.container.Resolve(typeof(ProgressBarMonitorPresentationModel));

            #region Null Progress Monitor
            // A new logging-only monitor is created for each resolve, and the container supplies
            // the logger its constructor asks for.
            this.container.RegisterType<Zaldato.Interfaces.INullProgressMonitor, NullProgressMonitor>();
            #endregion

            #region Download Progress Monitor
            // Registered as one instance owned by the container, so callers of EndProgressMonitor
            // or ProgressChanged reach the same monitor whose StartProgressMonitor opened the
            // dialog.
            this.container.RegisterType<IDownloadProgressMonitor, DownloadProgressMonitor>(new ContainerControlledLifetimeManager());
            #endregion
        }
    }
}
