// Stand-in for the Facebook SDK (not the real SDK): only so that the namespace Facebook.Unity exists.
namespace Facebook.Unity
{
    public static class FB { }
}
