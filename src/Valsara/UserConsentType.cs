/*
 * Lists user consent kinds; PrivacyPolicy is its only value.
 */
namespace Valsara
{
    public enum UserConsentType
    {
        PrivacyPolicy,
    }
}
