// Stand-in for TUIOsharp (TUIO touch input): the game only names its namespaces.
namespace TUIOsharp
{
}

namespace TUIOsharp.DataProcessors
{
}

namespace TUIOsharp.Entities
{
}
