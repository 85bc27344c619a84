/*
 * Holds the role string that marks a clan co-owner.
 */
namespace data
{
    public class ClanMemberData
    {
        public static readonly string ROLE_CO_OWNER = "co_owner";
    }
}
