/*
 * Shapes for a YouTube list reply: page totals, plus items whose Id object holds a kind and a
 * video id.
 */
namespace Synolin.Models
{
    public class PageInfo
    {
        public int TotalResults { get; set; }
        public int ResultsPerPage { get; set; }
    }

    /// <summary>
    /// This class is named Id, so inside YoutubeListItem the property Id has type Id.
    /// </summary>
    public class Id
    {
        public string Kind { get; set; }
        public string VideoId { get; set; }
    }

    public class YoutubeListItem
    {
        public string Kind { get; set; }
        public string Etag { get; set; }
        public Id Id { get; set; }
    }
}
