// Stand-in for FFImageLoading.Svg.Forms: an SVG-capable CachedImage, here the same image.
namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
