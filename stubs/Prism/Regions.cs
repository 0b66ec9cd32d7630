// Stand-in for Prism v2 (Composite Application Library): regions (IRegionManager, IRegion, Region,
// RegionManager, RegionAdapterMappings).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Microsoft.Practices.Composite.Regions;

namespace Microsoft.Practices.Composite.Regions
{
    /// <summary>
    /// The views of a region, in the order they were added; raises CollectionChanged on Add and Remove.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
    }

    public interface IRegion
    {
        string Name { get; set; }
        IViewsCollection Views { get; }
        void Add(object view);
        void Remove(object view);
        void Activate(object view);
    }

    public interface IRegionCollection
    {
        /// <summary>Throws KeyNotFoundException when no region has that name.</summary>
        IRegion this[string regionName] { get; }
        void Add(IRegion region);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
    }
}

namespace Microsoft.Practices.Composite.Presentation.Regions
{
    public class Region : IRegion
    {
        private readonly ViewsCollection views = new ViewsCollection();

        public string Name { get; set; }

        public IViewsCollection Views
        {
            get { return views; }
        }

        public virtual void Add(object view)
        {
            views.Add(view);
        }

        public virtual void Remove(object view)
        {
            views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!views.Contains(view))
                throw new ArgumentException("The view is not in the region '" + Name + "'.", "view");
        }

        private sealed class ViewsCollection : ObservableCollection<object>, IViewsCollection
        {
        }
    }

    public class RegionManager : IRegionManager
    {
        private readonly RegionCollection regions = new RegionCollection();

        public IRegionCollection Regions
        {
            get { return regions; }
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> regions = new Dictionary<string, IRegion>();

            public IRegion this[string regionName]
            {
                get
                {
                    lock (regions)
                    {
                        IRegion region;
                        if (regionName == null || !regions.TryGetValue(regionName, out region))
                            throw new KeyNotFoundException("The region manager does not contain the region '" + regionName + "'.");
                        return region;
                    }
                }
            }

            public void Add(IRegion region)
            {
                if (region == null)
                    throw new ArgumentNullException("region");
                if (region.Name == null)
                    throw new InvalidOperationException("A region must have a name before it is added to the region manager.");
                lock (regions)
                {
                    if (regions.ContainsKey(region.Name))
                        throw new ArgumentException("The region manager already contains a region named '" + region.Name + "'.", "region");
                    regions.Add(region.Name, region);
                }
            }
        }
    }

    /// <summary>
    /// The region adapter mappings. The code creates its regions itself and maps no adapters, so
    /// this holds nothing; it is what ConfigureRegionAdapterMappings hands back.
    /// </summary>
    public class RegionAdapterMappings
    {
    }
}
