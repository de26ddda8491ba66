/*
 * The lifetime a Mapping gives the service it registers.
 */
namespace WeltaVik.Common.Enums
{
    public enum DependencyLife
    {
        Singleton,
        Transient,
        Scoped
    }
}
