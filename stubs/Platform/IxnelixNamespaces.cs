// Stand-in for the Ixnelix platform SDK's Abstract and Internal namespaces, which the game imports
// without using any of their members.
namespace Ixnelix.Abstract
{
    public static class IxnelixAbstractMarker
    {
    }
}

namespace Ixnelix.Internal
{
    public static class IxnelixInternalMarker
    {
    }
}
