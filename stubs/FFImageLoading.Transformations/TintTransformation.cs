// Stand-in for FFImageLoading.Transformations: the tint the app's images ask for, kept as its colour.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        public string HexColor { get; set; }
        public bool EnableSolidColor { get; set; }
        public string Key => $"TintTransformation,HexColor={HexColor},EnableSolidColor={EnableSolidColor}";
    }
}
