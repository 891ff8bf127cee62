/*
 * Describes one image with ids, name, description, rank and type. Only Path raises change notices,
 * so bound views follow a change of location but not of the other fields.
 */
using Prism.Mvvm;

using Xamarin.Forms;

namespace Synolin.Models
{
    public class ImageResource : BindableBase
    {
        public int ImageId { get; set; }
        public int Id { get; set; }
        string path;
        public string Path
        {
            get { return path; }
            set { SetProperty(ref path, value); }
        }
        public string Name { get; set; }
        public string Desc { get; set; }
        public int Rank { get; set; }
        public int ImageTypeId { get; set; }
    }
}
