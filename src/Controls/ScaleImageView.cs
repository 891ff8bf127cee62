/*
 * Declares an empty internal ScaleImageView class with a parameterless constructor.
 */
namespace Synolin.Controls
{
    class ScaleImageView
    {
        public ScaleImageView()
        {
        }
    }
}
