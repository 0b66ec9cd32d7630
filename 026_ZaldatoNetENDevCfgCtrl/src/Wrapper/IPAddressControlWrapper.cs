using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms.Integration;
using IPAddressControlLib;

namespace Zaldato.Net.ENDevCfgCtrl.Wrapper
{
    /// <summary>
    /// Wrapper class for IPAddressControlLib
    /// </summary>
    public class IPAddressControlWrapper : UserControl
    {
        #region Variables

        /// <summary>
        /// Host for Wrapper
        /// </summary>
        WindowsFormsHost host = new WindowsFormsHost();

        /// <summary>
        /// Instance of IPAddressControlLib
        /// </summary>
        IPAddressControl addressControl = new IPAddressControl();

        /// <summary>
        /// Protperty for IP Adress
        /// </summary>
        private static byte[] defaultIP = new byte[1];
        /// <summary>
        /// The default is one shared single-byte array, so every wrapper starts with the same
        /// instance and with fewer than four bytes; code that reads Address before a value is set
        /// must not assume an IPv4 length.
        /// </summary>
        public static readonly DependencyProperty AddressProperty = DependencyProperty.Register("Address", 
            typeof(byte[]), 
            typeof(IPAddressControlWrapper), 
            new PropertyMetadata(defaultIP, 
                new PropertyChangedCallback(OnAddressChanged))
        );

        /// <summary>
        /// Event which corresponds to IPAddressControl_AddressChanged
        /// </summary>
        public static readonly RoutedEvent AddressChangedEvent = EventManager.RegisterRoutedEvent("AddressChanged",
            RoutingStrategy.Bubble, 
            typeof(RoutedPropertyChangedEventHandler<byte[]>), 
            typeof(IPAddressControlWrapper));

        /// <summary>
        /// Property for tabs in the conrol
        /// </summary>
        public static readonly DependencyProperty InternalTabUseProperty = DependencyProperty.Register("InternalTabUse",
                typeof(bool),
                typeof(IPAddressControlWrapper),
                new PropertyMetadata(false,
                    new PropertyChangedCallback(OnInternalTabUseChanged))
        );

        /// <summary>
        /// Event which corresponds to IPAddressControl_InternalTabUseChanged
        /// </summary>
        public static readonly RoutedEvent InternalTabUseChangedEvent = EventManager.RegisterRoutedEvent("InternalTabUseChanged",
            RoutingStrategy.Bubble, 
            typeof(RoutedPropertyChangedEventHandler<bool>), 
            typeof(IPAddressControlWrapper));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the IP address.
        /// </summary>
        /// <value>The address.</value>
        public byte[] Address
        {
           // Returns the stored array itself, so changing its bytes in place raises no change
           // callback and leaves the hosted control showing the old address.
           get { return (byte[])GetValue(AddressProperty); }
           set { SetValue(AddressProperty, value); }
        }

        /// <summary>
        /// Occurs when [address changed].
        /// </summary>
        public event RoutedPropertyChangedEventHandler<byte[]> AddressChanged
        {
           add { AddHandler(AddressChangedEvent, value); }
           remove { RemoveHandler(AddressChangedEvent, value); }
        }

        /// <summary>
        /// Called when [address changed].
        /// </summary>
        /// <param name="args">The <see cref="System.Windows.RoutedPropertyChangedEventArgs&lt;System.Byte[]&gt;"/> instance containing the event data.</param>
        protected virtual void OnAddressChanged(RoutedPropertyChangedEventArgs<byte[]> args) 
        {
           // Raises the bubbling AddressChanged routed event from this wrapper so that parent
           // elements can handle it.
           RaiseEvent(args);
        }

        /// <summary>
        /// Gets or sets a value indicating whether tab creates move through control tab.
        /// </summary>
        /// <value><c>true</c> if [internal tab use]; otherwise, <c>false</c>.</value>
        public bool InternalTabUse
        {
           get { return (bool)GetValue(InternalTabUseProperty); }
           set { SetValue(InternalTabUseProperty, value); }
        }

        /// <summary>
        /// Occurs when [internal tab use changed].
        /// </summary>
        public event RoutedPropertyChangedEventHandler<bool> InternalTabUseChanged
        {
           add { AddHandler(InternalTabUseChangedEvent, value); }
           remove { RemoveHandler(InternalTabUseChangedEvent, value); }
        }

        /// <summary>
        /// Called when [internal tab use changed].
        /// </summary>
        /// <param name="args">The <see cref="System.Windows.RoutedPropertyChangedEventArgs&lt;System.Boolean&gt;"/> instance containing the event data.</param>
        protected virtual void OnInternalTabUseChanged(RoutedPropertyChangedEventArgs<bool> args) 
        {
            RaiseEvent(args);
        }
        #endregion

        #region Constructor

        /// <summary>
        /// standard constructor
        /// </summary>
        public IPAddressControlWrapper()
            : base()
        {
            // The Loaded handler is empty, so this subscription currently has no effect.
            host.Loaded += new RoutedEventHandler(IPAddressControlWrapper_Loaded);
            // The Windows Forms control must be the host's child before the host is added, so it
            // is part of the visual tree from the first layout.
            host.Child = addressControl;
            this.AddChild(host);
            // Edits in the hosted control reach Address only here, when focus leaves the host;
            // typing alone never updates the dependency property.
            host.LostFocus += LostFocusHandler;
        }

        #endregion

        #region Events 

        #region Delegation

        /// <summary>
        /// Called when [address changed].
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="args">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnAddressChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The cast holds because the property is registered only for this owner type.
            IPAddressControlWrapper w = (IPAddressControlWrapper)obj;
            RoutedPropertyChangedEventArgs<byte[]> e = new RoutedPropertyChangedEventArgs<byte[]>((byte[])args.OldValue, (byte[])args.NewValue, AddressChangedEvent);
            // Listeners get the routed event before the hosted control is updated, so during their
            // handlers the control still shows the old address.
            w.OnAddressChanged(e);

            // Pushes the new bytes into the hosted control; this also runs when the change came
            // from LostFocusHandler, which writes back the same bytes.
            w.addressControl.SetAddressBytes((byte[])args.NewValue);
        }

        /// <summary>
        /// Called when [internal tab use changed].
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="args">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnInternalTabUseChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            IPAddressControlWrapper w = (IPAddressControlWrapper)obj;
            RoutedPropertyChangedEventArgs<bool> e = new RoutedPropertyChangedEventArgs<bool>((bool)args.OldValue, (bool)args.NewValue, InternalTabUseChangedEvent);
            w.OnInternalTabUseChanged(e);

            // Passes the new tab setting to the hosted control after listeners have been notified.
            w.addressControl.AllowInternalTab = (bool)args.NewValue;
        }

        #endregion

        #region Handler

        /// <summary>
        /// called when the WinForm control is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IPAddressControlWrapper_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Called when [lost focus].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void LostFocusHandler(object sender, RoutedEventArgs e)
        {
            // The change callback runs only when GetAddressBytes returns a different array
            // reference from the current one.
            this.Address = addressControl.GetAddressBytes();
        }

        #endregion

       #endregion
    }
}
