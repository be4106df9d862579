/*
 * Lists the languages the configuration can select, as enum values.
 */
namespace IRManager.Configuration
{
    public enum Language
    {
        FRENCH,
        DEUTSCH,
        ENGLISH,
        ITALIANO
    }
}
