/*
 * Keeps layers in an ordered list, adds them at the end or at a given position, and finds them by
 * index or by name while ignoring case.
 */
using System;
using System.Collections.Generic;

namespace GalviDex.TORVILIA
{
    class DXFLayers
    {
        public List<DXFLayer> layers;

        public DXFLayers()
        {
            layers = new List<DXFLayer>();
        }

        /// <summary>
        /// Adds a new layer of that name at the end of the list and returns it.
        /// </summary>
        public DXFLayer AddLayer(string name)
        {
            return AddLayer(new DXFLayer() { name = name });
        }

        /// <summary>
        /// Before is one-based: Before 1 inserts at index 0, ahead of the current first layer;
        /// Insert throws when Before - 1 is below 0 or above Count.
        /// </summary>
        public DXFLayer AddLayer(string name, int Before)
        {
            DXFLayer layer = new DXFLayer();
            layer.name = name;
            layers.Insert(Before - 1, layer);
            return layer;

        }

        public DXFLayer AddLayer(DXFLayer dXFLayer)
        {
            layers.Add(dXFLayer);
            return (dXFLayer);
        }

        /// <summary>
        /// After is a zero-based index: After 0 puts the new layer at index 1, just behind the
        /// first.
        /// </summary>
        public DXFLayer AddLayerAfter(string name, int After)
        {
            DXFLayer layer = new DXFLayer();
            layer.name = name;
            layers.Insert(After + 1, layer);
            return layer;

        }

        public int Count()
        {
            return layers.Count;
        }

        public DXFLayer Item(int index)
        {
            return layers[index];
        }

        /// <summary>
        /// Returns the first match, so with duplicate names the earliest wins; returns null when no
        /// name matches.
        /// </summary>
        public DXFLayer GetLayer(string layerName)
        {
            foreach (DXFLayer Element in layers)
            {
                if (layerName.Equals(Element.name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return Element;
                }
            }
            return null;
        }

        public DXFLayer GetLayer(int index)
        {
            return Item(index);
        }

        public void Remove(int index)
        {
            layers.RemoveAt(index);
        }
    }
}
