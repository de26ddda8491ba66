/*
 * Describes container registrations. The two-type form maps a base type to a class that must
 * derive from it; the one-type form has no base type, so its BaseType is null. The lifetime is
 * fixed when the mapping is constructed.
 */
using WeltaVik.Common.Enums;
using WeltaVik.Common.Interfaces.IMapping;
using System;

namespace WeltaVik.Common.Models
{
    public class Mapping<Base, Implementation> : IMapping
        where Implementation : class, Base
    {
        public Mapping(DependencyLife life)
        {
            DependencyLife = life;
        }

        public Type BaseType => typeof(Base);

        public Type Type => typeof(Implementation);

        public DependencyLife DependencyLife { get; }
    }

    public class Mapping<Implementation> : IMapping
        where Implementation : class
    {
        public Mapping(DependencyLife life)
        {
            DependencyLife = life;
        }

        /// <summary>
        /// Null marks a mapping with no separate requested type.
        /// </summary>
        public Type BaseType => null;

        public Type Type => typeof(Implementation);

        public DependencyLife DependencyLife { get; }
    }
}
