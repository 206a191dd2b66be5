/*
 * One saved upgrade level: the upgrade's type, the id it belongs to (the type's number for the
 * boss, the restaurant for waiters) and its level. UpgradeService stores these as JSON.
 */
namespace Upgrade
{
    public class UpgradeData
    {
        public int id;
        public UpgradeType type;
        public int level;
    }
}
