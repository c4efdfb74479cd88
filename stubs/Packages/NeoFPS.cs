// Stand-in for the NeoFPS package: the game only names its namespaces NeoFPS and NeoFPS.Stats, no members.
namespace NeoFPS { static class Namespace { } }
namespace NeoFPS.Stats { static class Namespace { } }
