/*
 * Cached list of a user's branch ids, empty by default.
 */
using System;
using System.Collections.Generic;

namespace EvviRel.BranchAuthority
{
    public class EvviRelUserAuthorityBranchesCacheItem
    {
        public List<Guid> BranchIds { get; set; } = new List<Guid>();
    }
}
