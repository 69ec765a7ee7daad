/*
 * Shows a Google Mobile Ads banner and rewarded video and turns a watched video into a game
 * reward. Start sets the static instance, initializes the SDK, hooks the video events and loads
 * both ads. The auto and chance buttons record in tempType which reward they want before showing
 * the video. The reward events only raise ShowReward, and Update applies the reward through
 * RewardEffect, which then reloads the video. HideBanner hides the banner, and Update shows it
 * again after fBanner_Hide_Time_End seconds.
 */
using GoogleMobileAds.Api;
using Firebase.Analytics;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using UnityEngine.UI;

public class Cs_Ad : MonoBehaviour
{
    public static Cs_Ad instance;
    public string stId_And_Ban;
    public string stId_And_App;
    public string stId_And_Int;
    public string stId_And_Rwd;
    public string stId_Ios_Ban;
    public string stId_Ios_App;
    public string stId_Ios_Rwd;


    private RewardBasedVideoAd Rewardview;
    /// <summary>
    /// Which reward the current video pays; none means no reward is pending.
    /// </summary>
    enum ads_type
    {
        none,
        Rwd_Auto,
        Rwd_Merge,
    }

    public BannerView bannerView;

    bool bBanner_Hide = false;
    float fBanner_Hide_Time = 0f;
    /// <summary>
    /// Seconds the banner stays hidden after HideBanner.
    /// </summary>
    float fBanner_Hide_Time_End = 5f;
    bool bBannerLoaded = true;

    bool ShowReward;
    ads_type tempType;

    void Awake()
    { 
        ShowReward = false;
    }

     void Start()
     {
            instance = this;
            MobileAds.Initialize(stId_And_App);
            Rewardview = RewardBasedVideoAd.Instance;
            Rewardview.OnAdClosed += HandleRewardBasedVideoClosed;
            Rewardview.OnAdRewarded += HandleRewardBasedVideoRewarded;
            Rewardview.OnAdCompleted += HandleRewardBasedVideoCompleted;
        RequestBannerAd();
        RequestRewardviewAd();
        bannerView.Show();
    }

    void Update()
    {
        // Rewarded and Completed both set ShowReward. RewardEffect clears both ShowReward and
        // tempType, so a second event arriving later finds tempType none and applies no reward,
        // only another reload.
        if (ShowReward)
        {
            RewardEffect();
        }

        if (bBanner_Hide)
            ShowBanner();
    }

    // 배너 청구
    public void RequestBannerAd()
    {
        // Create a 320x50 banner at the top of the screen.
        bannerView = new BannerView(stId_And_Ban, AdSize.Banner, AdPosition.Top);

        AdRequest request = new AdRequest
               .Builder()
                .Build();


        bannerView.LoadAd(request);
        bannerView.OnAdLoaded += HandlebannerViewOn;
        
    }
    public void HandlebannerViewOn(object sender, EventArgs args)
    {


    }

    // 리워드뷰로
    public void RequestRewardviewAd()
    {

        AdRequest request = new AdRequest
            .Builder()
            .Build();
       
        Rewardview.LoadAd(request, stId_And_Rwd);
        
    }


    public void Btn_Auto()
    {
        tempType = ads_type.Rwd_Auto;
        FirebaseAnalytics.LogEvent("btn_auto_ad");
        RewardviewAdshow();
    }

    public void Btn_Chance()
    {
        tempType = ads_type.Rwd_Merge;
        FirebaseAnalytics.LogEvent("btn_chance_ad");
        RewardviewAdshow();
    }

    public void RewardviewAdshow()
    {
        if (Rewardview.IsLoaded())
        {
            Rewardview.Show();
        }
        else
        {
            // When no video is ready the press gives no reward; a new load is started so a later
            // press can show one.
            RequestRewardviewAd();
            FirebaseAnalytics.LogEvent("err_ad_not_loaded");
        }
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        RequestRewardviewAd();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        ShowReward = true;
    }
    
        
            public void HandleRewardBasedVideoCompleted(object sender, EventArgs args)
        {
            ShowReward = true;
        }

    public void RewardEffect()
    {

        
        switch (tempType)
        {

            case ads_type.Rwd_Auto:
                Cs_Auto.instance.BtnAct_Auto();
                break;

            case ads_type.Rwd_Merge:
                Cs_Main.instance.BtnChance();
                break;

        }

        RequestRewardviewAd();
        ShowReward = false;
        tempType = ads_type.none;
    }


    /// <summary>
    /// Calling it while the banner is already hidden restarts the five-second count.
    /// </summary>
    public void HideBanner()
    {

        if (!bBannerLoaded)
            return;


        fBanner_Hide_Time = 0f;
        bBanner_Hide = true;
        bannerView.Hide();

    }

    public void ShowBanner()
    {

        fBanner_Hide_Time += Time.deltaTime;

        if(fBanner_Hide_Time > fBanner_Hide_Time_End)
        {
            bBanner_Hide = false;

            fBanner_Hide_Time = 0f;
            bannerView.Show();
        }
        

    }

}
