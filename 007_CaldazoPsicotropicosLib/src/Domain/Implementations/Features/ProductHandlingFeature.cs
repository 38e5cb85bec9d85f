/*
 * Registers IProductHandlingFeature under the release setup key; the class declares no members.
 */
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features
{
    [DependencyForSetup(typeof(IProductHandlingFeature), "caldazo.sngpc.release")]
    public class ProductHandlingFeature : IProductHandlingFeature
    {
    }
}
