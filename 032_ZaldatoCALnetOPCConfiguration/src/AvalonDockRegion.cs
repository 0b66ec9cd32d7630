/*
 * Mirrors the views added to this region into an AvalonDock pane. Bind supplies the target: a
 * ContentControl receives the first view directly, while a Selector is kept as the pane. Each view
 * added after a Selector pane is bound is wrapped in a DockableContent or DocumentContent,
 * recorded in viewToPane and appended to the pane's items. Activate uses the same map to select
 * the wrapper. Document wrappers can refuse to close while their view reports an error, and once
 * closed they are removed from the region and the map and the view is disposed. Views added before
 * Bind is given a Selector are never wrapped.
 */
using System.Collections.Generic;
using AvalonDock;
using Microsoft.Practices.Composite.Presentation.Regions;
using System.Windows;
using System;
using System.Windows.Controls.Primitives;
using Zaldato.CAL.Infrastructure.Interface;
using Microsoft.Practices.Composite.UnityExtensions;
using System.ComponentModel;
using System.Collections.Specialized;
using Unity;
using System.Windows.Controls;

namespace Zaldato.CAL.netOPCConfiguration {
    public class AvalonDockRegion : Region
    {
        /// <summary>
        /// Maps each view to the pane item that wraps it; entries exist only for views added while
        /// a DockablePane or DocumentPane was bound.
        /// </summary>
        private readonly Dictionary<object, ManagedContent> viewToPane = new Dictionary<object, ManagedContent>();
        private Selector pane;

        public AvalonDockRegion()
        {
            Views.CollectionChanged += Views_CollectionChanged;
        }

        public override void Activate(object view)
        {
            base.Activate(view);

            ManagedContent viewActive;
            // Views with no wrapper, for example those added before a pane was bound, get only the
            // base activation; a found entry implies pane was already set.
            if (viewToPane.TryGetValue(view, out viewActive))
            {
                pane.SelectedItem = viewActive;
            }
        }

        public void Bind(UIElement content)
        {
            if (content is ContentControl)
            {
                // Loop plus break takes the first view present at call time; if Views is empty,
                // Content is left unchanged.
                foreach (object view in Views)
                {
                    ((ContentControl)content).Content = view;
                    break;
                }
            }
            else if (content is Selector)
            {
                pane = (Selector)content;
            }
        }

        /// <summary>
        /// Supplies the tab or window title for a new wrapper; the base returns an empty title.
        /// </summary>
        protected virtual string GetHeaderInfoFromView(object view)
        {
            return string.Empty;
        }

        private void docCont_Closing(object sender, CancelEventArgs e)
        {
            // Finds the view whose wrapper raised the event by reference comparison with sender.
            foreach (var set in viewToPane)
            {
                if (set.Value == sender)
                {
                    var iView = set.Key as IWithError;
                    if (iView != null)
                    {
                        // Setting Cancel keeps the document open until the view clears its error.
                        if (iView.HasError)
                        {
                            e.Cancel = true;
                            MessageBox.Show(iView.Message, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                    break;
                }
            }
        }

        private void docCont_Closed(object sender, EventArgs e)
        {
            foreach (var set in viewToPane)
            {
                if (set.Value == sender)
                {
                    var iView = set.Key as IView;
                    // The view leaves the region first, then its map entry, and it is disposed
                    // last.
                    Remove(set.Key);
                    viewToPane.Remove(set.Key);
                    if (iView != null)
                        iView.Dispose();
                    // Breaking right after removing from viewToPane matters: continuing to
                    // enumerate a Dictionary after changing it would throw
                    // InvalidOperationException.
                    break;
                }
            }

        }

        void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //We should only support Add mode.

            //NewItems contains all the items that were added.
            if (pane != null && e.Action == NotifyCollectionChangedAction.Add)
            {
                //Create the content according the pane that has been Binding.
                ManagedContent item = null;
                // Only the first added item is wrapped, even if one Add event carries several.
                var content = e.NewItems[0];
                var headerText = this.GetHeaderInfoFromView(content);
                // Any other Selector type leaves item null, so the view is neither mapped nor
                // shown.
                if (pane is DockablePane)
                {
                    item = new DockableContent()
                               {
                                   Name = this.Name,
                                   Content = content,
                                   DockableStyle = DockableStyle.Floating,
                                   Title = headerText,
                                   Background = null,
                                   IsEnabled = true
                               };
                }
                else if (pane is DocumentPane)
                {
                    var docCont = new DocumentContent()
                                      {
                                          Name = this.Name,
                                          Content = content,
                                          Title = headerText,
                                          Background = null,
                                          IsEnabled = true
                                      };
                    // Only document content gets close handlers; floating dockable content never
                    // reaches docCont_Closing or docCont_Closed.
                    docCont.Closing += new EventHandler<CancelEventArgs>(docCont_Closing);
                    docCont.Closed += new EventHandler(docCont_Closed);
                    item = docCont;
                }
                if (item != null)
                {
                    // Dictionary.Add throws if the same view instance is added to the region
                    // twice.
                    viewToPane.Add(content, item);
                    pane.Items.Add(item);
                }
            }
        }
    }
}
