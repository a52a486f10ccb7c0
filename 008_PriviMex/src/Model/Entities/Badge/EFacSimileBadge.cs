/*
 * Facsimile badge tiers, ordered Gold, Silver, Bronze with values 0 to 2.
 */
namespace PriviMex.Model.Entities.Badge
{
    public enum EFacSimileBadge
    {
        Gold,
        Silver,
        Bronze
    }
}
