/*
 * A dock region that gets the header text for each view from that view's view model.
 */
using Zaldato.CAL.Infrastructure.Interface;
using System.Windows;

namespace Zaldato.CAL.netOPCConfiguration
{
    class MyAvalonDockRegion : AvalonDockRegion
    {
        /// <summary>
        /// Returns null unless the view is a FrameworkElement whose DataContext implements
        /// IHeaderInfoProvider, in which case it returns that provider's HeaderInfo.
        /// </summary>
        protected override string GetHeaderInfoFromView(object view)
        {
            string headerInfo = null;
            if (view is FrameworkElement)
            {
                object viewModel = (view as FrameworkElement).DataContext;
                if (viewModel is IHeaderInfoProvider)
                {
                    headerInfo = (viewModel as IHeaderInfoProvider).HeaderInfo;
                }
            }
            return headerInfo;
        }
    }
}
