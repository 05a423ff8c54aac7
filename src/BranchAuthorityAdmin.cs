/*
 * Recognizes the admin by user name, ignoring case, so "Admin" matches. A null name never matches.
 */
using System;

namespace EvviRel.BranchAuthority
{
    public static class BranchAuthorityAdmin
    {
        public static bool IsAdmin(string? userName)
        {
            return string.Equals(userName, "admin", StringComparison.OrdinalIgnoreCase);
        }
    }
}
