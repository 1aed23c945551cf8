/*
 * User levels with fixed numbers from 0 to 6, where UNUSED is 0.
 */
namespace torsaTo.modules.users.model
{
    public enum UserLevel { UNUSED = 0, CREATED = 1, SENT_DOCUMENT = 2, ACTIVE = 3, SUSPENDED = 4, ACTUALIZED_DOCUMENT = 5, DELETED = 6 };
}
