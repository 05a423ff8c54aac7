// ABP stand-in.
using System;

namespace Volo.Abp.Modularity
{
    public class DependsOnAttribute : Attribute
    {
        public Type[] DependedTypes { get; }

        public DependsOnAttribute(params Type[] dependedTypes)
        {
            DependedTypes = dependedTypes;
        }
    }
}
