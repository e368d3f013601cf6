// Stand-in for outside libraries that the game's scripts only name in `using` lines and never
// call. A namespace needs a type to exist, so each holds one unused internal placeholder.

namespace DG.Tweening
{
    /// <summary>Placeholder: keeps the namespace in existence.</summary>
    internal static class Placeholder
    {
    }
}

namespace FlyingWormConsole3
{
    /// <summary>Placeholder: keeps the namespace in existence.</summary>
    internal static class Placeholder
    {
    }
}

namespace AME
{
    /// <summary>Placeholder: keeps the namespace in existence.</summary>
    internal static class Placeholder
    {
    }
}
