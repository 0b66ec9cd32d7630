// Stand-in for the OPC test client, an outside program that connects to the OPC server over COM
// and isn't in the tree. The module registers a plain dialog as INetTestOpcClient so that the
// shell's Tools > OPC Test Client command runs; the dialog holds no OPC client.
using System.Windows;
using Microsoft.Practices.Composite.Modularity;
using Unity;
using Zaldato.CAL.Infrastructure.Interface;

namespace Zaldato.CAL.NetTestOpcClient
{
   [Module(ModuleName = "NetTestOpcClientModule")]
   public class NetTestOpcClientModule : IModule
   {
      private readonly IUnityContainer container;

      public NetTestOpcClientModule(IUnityContainer container)
      {
         this.container = container;
      }

      public void Initialize()
      {
         container.RegisterType<INetTestOpcClient, NetTestOpcClient>();
      }
   }

   public class NetTestOpcClient : INetTestOpcClient
   {
      public void Show()
      {
         var window = new Window
         {
            Title = "OPC Test Client",
            Content = "No OPC test client is installed.",
            Width = 320,
            Height = 120,
            Owner = Application.Current != null ? Application.Current.MainWindow : null,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
         };
         window.ShowDialog();
      }
   }
}
