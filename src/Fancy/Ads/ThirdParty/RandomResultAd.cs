/*
 * Simulated ad. Show puts it on a shared timer queue, and one second later the queue makes it
 * report a result picked at random from all AdResult values, or FixedAdResult when EnableRandom is
 * false. Prepare, Hide and Load do nothing. The queue is a persistent MonoBehaviour, created on
 * first use, that counts down every pending ad each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fancy.Ads.ThirdParty
{
    /// <summary>
    /// adType=[Splash, Banner, Interstitial]
    /// 广告1秒后返回完成结果，返回结果为随机值
    /// 当 EnableRandom == false , 返回结果为FixedAdResult
    /// </summary>
    public class RandomResultAd : AbstractAd
    {
        //随机结果开关
        public static bool EnableRandom
        {
            get
            {
                return true;
            }
        }

        //随机结果关闭时，返回结果
        public const AdResult FixedAdResult = AdResult.Failed;
        //广告生命时间
        public const float AdDefaultLifeTime = 1.0f;

        private AdType _adType;
        /// <summary>
        /// Seconds left before the result is sent; the queue sets it when the ad is added and
        /// counts it down in its Update.
        /// </summary>
        private float lifeTime;

        public class DelayRandomAdsQueue : MonoBehaviour
        {
            private static DelayRandomAdsQueue _sInstance;
            public static DelayRandomAdsQueue instance
            {
                get
                {
                    if (_sInstance == null)
                    {
                        DelayRandomAdsQueue _queue = FindObjectOfType<DelayRandomAdsQueue>();
                        if (_queue == null)
                        {
                            GameObject go = new GameObject("DelayAdsQueue");
                            _sInstance = go.AddComponent<DelayRandomAdsQueue>();
                            DontDestroyOnLoad(go);
                            
                            Debug.Log(go);
                        }
                        else
                        {
                            _sInstance = _queue;
                        }
                    }
                    return _sInstance;
                }
            }

            private List<RandomResultAd> _runningList = new List<RandomResultAd>();
            private List<RandomResultAd> _removeList = new List<RandomResultAd>();

            public void EnqueueAd(RandomResultAd ad)
            {
                // Adding an ad that is already waiting only resets its timer, so it reports once.
                ad.lifeTime = AdDefaultLifeTime;
                if (!_runningList.Contains(ad))
                    _runningList.Insert(0, ad);
            }

            void Update()
            {
                _removeList.Clear();
                // Walks from the end, which holds the oldest ads because new ones go in at the
                // front, and removes expired ads only after the loop.
                for (int i = _runningList.Count - 1; i >= 0; --i)
                {
                    var ad = _runningList[i];
                    ad.lifeTime -= Time.deltaTime;
                    // Example: at 60 fps an ad starting at 1.0 loses about 0.0167 per frame and
                    // reports on the frame its time drops below zero, just after one second.
                    if (ad.lifeTime < 0)
                    {
                        ad.SendResult();
                        _removeList.Add(ad);
                    }
                }

                for (int i = 0; i < _removeList.Count; ++i)
                {
                    _runningList.Remove(_removeList[i]);
                }
            }
        }

        public RandomResultAd(AdType adType)
        {
            _adType = adType;
        }

        public override void Hide()
        {

        }

        public override void Prepare()
        {

        }

        public override void Show(AdCompleteHandler onComplete)
        {
            _onComplete = onComplete;
            DelayRandomAdsQueue.instance.EnqueueAd(this);
        }

        protected override void Load()
        {

        }

        //向广告请求方返回广告结果
        private void SendResult()
        {
            if (EnableRandom)
            {
                // Random.Range with ints excludes the upper bound, so with N AdResult names this
                // picks 0 to N-1, which covers every value, None included, provided the values run
                // from 0 without gaps.
                int _result = UnityEngine.Random.Range(0, Enum.GetNames(typeof(AdResult)).Length);
                HandleResult((AdResult)_result);
            }
            else
                HandleResult(FixedAdResult);

            Debug.LogFormat("[Ads]广告类型:{0} 返回广告结果：{1}", this._adType, result);
        }

    }
}
