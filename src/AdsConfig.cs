/*
 * Ad account settings. Each AdsProperty is one account on one ad platform: its app and slot ids,
 * a weight that orders the account carousel and the daily show limit. Show and failure counts are
 * kept per account under GetRecordId.
 */
using System;

public class AdsConfig
{
    [Serializable]
    public class AdsProperty
    {
        public string platform;
        public string appId;
        public string bannerId;
        public string interstitialId;
        public string videoId;
        public string nativeId;
        public string splashId;
        public int weight;
        public int maxTimes;
        public OtherParams otherParams = new OtherParams();

        public AdsProperty(string platform, string appId, string bannerId, string interstitialId, string videoId, string nativeId, string splashId, int weight, int maxTimes)
        {
            this.platform = platform;
            this.appId = appId;
            this.bannerId = bannerId;
            this.interstitialId = interstitialId;
            this.videoId = videoId;
            this.nativeId = nativeId;
            this.splashId = splashId;
            this.weight = weight;
            this.maxTimes = maxTimes;
        }

        public string GetRecordId()
        {
            return platform + "_" + appId;
        }
    }

    [Serializable]
    public class OtherParams
    {
        public string appKey;
    }
}
