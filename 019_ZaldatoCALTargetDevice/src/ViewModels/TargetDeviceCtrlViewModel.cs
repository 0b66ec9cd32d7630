/*
 * Holds a communication object of any type, passed in at construction, and exposes it read-only
 * through Communication for binding; Dispose does not release it.
 */
using System;
using Microsoft.Practices.Composite.Presentation;
using Microsoft.Practices.Prism.ViewModel;

namespace Zaldato.CAL.TargetDevice.ViewModels
{
    public class TargetDeviceCtrlViewModel : NotificationObject, IDisposable
    {
        private object _communication;

        public TargetDeviceCtrlViewModel(object communication)
        {
            _communication = communication;
        }

        public object Communication
        {
            get
            {
                return _communication;
            }
        }

        public void Dispose()
        {
           
        }
    }
}
