// Replacement for the SmartFox client: namespaces the client imports without using their types.
namespace Sfs2X.Util
{
    internal class ConfigData
    {
    }
}

namespace Sfs2X.Logging
{
    internal class Logger
    {
    }
}
