/*
 * One registration: requested type (may be null), implementing type and lifetime.
 */
using WeltaVik.Common.Enums;
using System;

namespace WeltaVik.Common.Interfaces.IMapping
{
    public interface IMapping
    {
        Type BaseType { get; }
        Type Type { get; }
        DependencyLife DependencyLife { get; }
    }
}
