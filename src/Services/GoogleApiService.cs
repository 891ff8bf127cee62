using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Synolin.Models;

namespace Synolin.Services
{
    /// <summary>
    /// Reads the channel's videos from the YouTube Data API: search gives a page of video ids, videos
    /// gives their snippet and statistics.
    /// </summary>
    public class GoogleApiService : BaseService
    {
        public static string BaseAddress { get; set; } = "https://www.googleapis.com/youtube/v3";
        public static string ChannelId { get; set; } = "UCsynolin";
        /// <summary>
        /// Sent as "key" when set.
        /// </summary>
        public static string ApiKey { get; set; }

        class YoutubeList<T>
        {
            public List<T> Items { get; set; }
            public string NextPageToken { get; set; }
        }

        /// <summary>
        /// A null page token asks for the first page. Null when either call fails.
        /// </summary>
        public async Task<ApiResponse<YoutubeDetailResponse>> GetYoutubeVideosByChannel(string pageToken)
        {
            var key = ApiKey == null ? "" : "&key=" + Uri.EscapeDataString(ApiKey);
            var search = await ReadAsync<YoutubeList<YoutubeListItem>>(new HttpRequestMessage(HttpMethod.Get,
                $"{BaseAddress}/search?part=id&type=video&order=date&maxResults=10&channelId={Uri.EscapeDataString(ChannelId)}" +
                (pageToken == null ? "" : "&pageToken=" + Uri.EscapeDataString(pageToken)) + key));
            if (search?.Items == null)
                return null;

            var ids = string.Join(",", search.Items.Select(x => x.Id.VideoId));
            var videos = await ReadAsync<YoutubeList<YoutubeVideo>>(new HttpRequestMessage(HttpMethod.Get,
                $"{BaseAddress}/videos?part=snippet,statistics&id={Uri.EscapeDataString(ids)}" + key));
            if (videos?.Items == null)
                return null;

            var response = new ApiResponse<YoutubeDetailResponse> { Code = 100 };
            response.SetData(new YoutubeDetailResponse { Items = videos.Items, NextPageToken = search.NextPageToken });
            return response;
        }
    }
}
