/*
 * Same shape as the regular item but a distinct type, so its entries sit apart from the
 * short-lived ones.
 */
namespace EvviRel.BranchAuthority
{
    public class EvviRelUserAuthorityBranchesLastKnownGoodCacheItem : EvviRelUserAuthorityBranchesCacheItem
    {
    }
}
