/*
 * The game's config tables, each loaded on first use from its data asset under Resources/Configs
 * and kept for the rest of the run.
 */
using UnityEngine;

namespace Res
{
    public static class ConfigLoader
    {
        private static BaseAsset _BaseAsset;
        private static UpgradeAsset _UpgradeAsset;
        private static CommonAsset _CommonAsset;
        private static LimitAsset _LimitAsset;
        private static FlyAsset _FlyAsset;
        private static DoubleAsset _DoubleAsset;
        private static AutoAsset _AutoAsset;
        private static OfflineAsset _OfflineAsset;
        private static PlaceAsset _PlaceAsset;

        public static BaseAsset mBaseAsset => Load(ref _BaseAsset, "BaseAsset");
        public static UpgradeAsset mUpgradeAsset => Load(ref _UpgradeAsset, "UpgradeAsset");
        public static CommonAsset mCommonAsset => Load(ref _CommonAsset, "CommonAsset");
        public static LimitAsset mLimitAsset => Load(ref _LimitAsset, "LimitAsset");
        public static FlyAsset mFlyAsset => Load(ref _FlyAsset, "FlyAsset");
        public static DoubleAsset mDoubleAsset => Load(ref _DoubleAsset, "DoubleAsset");
        public static AutoAsset mAutoAsset => Load(ref _AutoAsset, "AutoAsset");
        public static OfflineAsset mOfflineAsset => Load(ref _OfflineAsset, "OfflineAsset");
        public static PlaceAsset mPlaceAsset => Load(ref _PlaceAsset, "PlaceAsset");

        private static T Load<T>(ref T asset, string name) where T : ScriptableObject
        {
            if (asset == null)
            {
                asset = Resources.Load<T>("Configs/" + name);
            }
            return asset;
        }
    }
}
