/*
 * Two update setting kinds with fixed numbers: Users is 1 and Order is 2.
 */
namespace torsaTo.modules.dataSource.model
{
    public enum UpdateSettingType { Users = 1, Order = 2 };
}
