// Namespaces that scripts name in a using line and take nothing from: the one Unity gives the
// game's scripts, and the 2D sprites pack's.
namespace AssemblyCSharp { }
namespace UI2DSpritesPack { }
