using System;
using Microsoft.Practices.Composite.Presentation.Regions;
using Unity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Zaldato.CAL.Infrastructure;
using Zaldato.SYCONnet;


namespace Zaldato.CAL.TargetDevice.Views
{
    /// <summary>
    /// Interaction logic for ConfigDriverView.xaml
    /// </summary>
    public partial class ConfigDriverView : Window, IDisposable
    {
        bool disposed = false;
        AxHostControl hostControl;
        System.Windows.Forms.Integration.WindowsFormsHost host = null; 


        /// <summary>
        /// Object constructor: Create driver control as ax control - Hosting of ax control
        /// </summary>
        /// <param name="clsid">Class-Id of the driver control</param>
        /// <param name="title">Driver title string</param>
        public ConfigDriverView(string clsid, string title)
        {
            InitializeComponent();
            // The driver control is created from its class id; its properties are set between
            // BeginInit and EndInit.
            this.hostControl = new AxHostControl(clsid);
            ((System.ComponentModel.ISupportInitialize)(this.hostControl)).BeginInit();
            this.hostControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hostControl.Enabled = true;
            this.hostControl.Name = "DriverHostControl";
            ((System.ComponentModel.ISupportInitialize)(this.hostControl)).EndInit();
            
            // The WinForms control is wrapped so it can sit in the WPF grid.
            host = new System.Windows.Forms.Integration.WindowsFormsHost();
            host.Child = hostControl;

            this.CtrlGrid.Children.Add(host);
            this.disposed = false;
            Title = title;

            this.SourceInitialized += new System.EventHandler(delegate(Object sender, System.EventArgs e)
            {
                this.HideMinimizeAndMaximizeButtons();
                this.RemoveWindowIcon();
            });
        }

        /// <summary>
        /// Alsway dispose configdriver dialog on close
        /// </summary>
        void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Closed, which disposes the hosted controls.
            Close();
        }

         /// <summary>
         /// Every way of closing, button or title bar, ends here, so the controls are released with
         /// the window.
         /// </summary>
         public void Window_Closed(object sender, System.EventArgs e)
        {
            Dispose();
        }

        #region IDisposable Members

        /// <summary>
        /// Destructor of the object
        /// </summary>
        public void Dispose()
        {
            // call dispose and suppress Finalize (no finalizing by GC any more - cleanup in Dispose())
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor (dispose) implementation of the object
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // A later Dispose call after Closed already ran is a no-op.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Cleanup code for managed objects
                    if (hostControl != null)
                    {
                        // The child control is disposed before its host; both fields are nulled so
                        // nothing is disposed twice.
                        hostControl.Dispose();
                        hostControl = null;
                    }
                    if (host != null)
                    {
                        host.Dispose();
                        host = null;
                    }
                }
                this.disposed = true;
            }
        }

        #endregion
    }
}
