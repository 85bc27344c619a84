// Stand-in for the Master Audio kit (namespace DarkTonic.MasterAudio): imported by the game's scripts, no member used yet.
namespace DarkTonic.MasterAudio
{
    internal static class Placeholder { }
}
