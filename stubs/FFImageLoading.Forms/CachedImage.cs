// Stand-in for FFImageLoading.Forms (not served here): CachedImage, the cached Image the pages show. It shows
// its Source as a plain Image does.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
