/*
 * Shapes for reading the channel's videos. GoogleApiService fills YoutubeDetailResponse from one
 * search page and the matching videos call, and the other classes mirror the snippet, thumbnail
 * and statistics objects of the API's video reply. Json.NET matches the API's camel-case names
 * regardless of case.
 */
using System.Collections.Generic;

namespace Synolin.Models
{
    /// <summary>
    /// One page of the channel's videos. A null NextPageToken means the last page.
    /// </summary>
    public class YoutubeDetailResponse
    {
        public List<YoutubeVideo> Items { get; set; }
        public string NextPageToken { get; set; }
    }

    public class Snippet
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string PublishedAt { get; set; }
        public Thumbnails Thumbnails { get; set; }
    }

    public class Thumbnails
    {
        public Thumbnail Medium { get; set; }
    }

    public class Thumbnail
    {
        public string Url { get; set; }
    }

    public class Statistics
    {
        /// <summary>
        /// The API sends these counts as JSON strings, which Json.NET parses into long.
        /// </summary>
        public long ViewCount { get; set; }
        public long LikeCount { get; set; }
    }
}
