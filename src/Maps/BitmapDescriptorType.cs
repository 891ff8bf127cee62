/*
 * Names five kinds of source a map bitmap descriptor can use.
 */
namespace Synolin.Maps
{
    public enum BitmapDescriptorType
    {
        Default,
        Bundle,
        Stream,
        AbsolutePath,
        View
    }
}
