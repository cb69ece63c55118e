// Stand-in for the protection runtime's start-up call, which every constructor makes and which
// is not available. It does nothing.
namespace App.Core
{
    internal static class AppBootstrap
    {
        public static void Initialize()
        {
        }
    }
}
