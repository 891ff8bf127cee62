/*
 * One YouTube video with a kind, an etag, an id, and bindable Snippet and Statistics objects. Only
 * Snippet and Statistics raise change notices, and only when they are replaced as a whole.
 */
using Prism.Mvvm;

namespace Synolin.Models
{
    public class YoutubeVideo : BindableBase
    {
        private Snippet _snippet;
        private Statistics _statistics;

        public string Kind { get; set; }

        public string Etag { get; set; }

        public string Id { get; set; }

        public Snippet Snippet
        {
            get => _snippet; set => SetProperty(ref _snippet, value);
         
        }

        public Statistics Statistics
        {
            get => _statistics; set => SetProperty(ref _statistics, value);
           
        }
    }
}
