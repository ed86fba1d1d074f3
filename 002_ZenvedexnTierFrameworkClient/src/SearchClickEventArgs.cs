/*
 * Defines event data that carries the search criteria object of a search click, together with its
 * handler delegate.
 */
using System;

namespace Zenvedex.nTier.Framework.Client
{
    public class SearchClickEventArgs : EventArgs
    {
        public SearchClickEventArgs(object value)
        {
            SearchCriteria = value;
        }
        public object SearchCriteria { get; set;}
    }

    public delegate void SearchClickEventHandler(object sender, SearchClickEventArgs e);
}
