using System;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// Paging of a list reply: the page shown, the page count, the page size and the total count.
    /// </summary>
    public interface IPageDetails
    {
        Int64 Page { get; }
        Int64 Pages { get; }
        Int64 PerPage { get; }
        Int64 Total { get; }
    }
}
