/*
 * Loads and shows interstitial and rewarded ads for the title screen. Awake starts the ads SDK
 * with AppId. Start requests an interstitial and schedules one random attempt to show it after 8
 * seconds, but only when IapVerificador.comprado is false; a rewarded ad is always requested. A
 * shown interstitial is destroyed and replaced by a fresh request. Earning a reward reveals two UI
 * elements, and both earning and closing a rewarded ad request a new one.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

using DoozyUI;
using UnityEngine.UI;

public class AdMob_Portada : MonoBehaviour
{
    [SerializeField]
    private UIElement menuRueda;
    [SerializeField]
    private UIElement fondoNegro;


    [SerializeField]
    private string AppId;
    [SerializeField]
    private string intersticialID;
    [SerializeField]
    private string rewardID;


    private InterstitialAd interstitialAd;
    private RewardedAd rewarded;

    private void Awake()
    {
        MobileAds.Initialize(AppId);
    }
    void Start()
    {
        if (!IapVerificador.comprado)
        {
            PedirIntersticial();

            // The call is by method name and fires once, 8 seconds after Start.
            Invoke("AzarIntersticial", 8.0f);
        }


        PedirReward();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!IapVerificador.comprado)
            {
                MostrarIntersticial();
            }
        }
    }
    void PedirReward()
    {
        rewarded = new RewardedAd(rewardID);

        AdRequest request = new AdRequest.Builder().Build();
        rewarded.LoadAd(request);

        // Each PedirReward builds a new RewardedAd, so these handlers are attached to the instance
        // that rewarded now points to.
        rewarded.OnUserEarnedReward += HandleRewardBasedVideoRewarded;
        this.rewarded.OnAdClosed += HandleRewardBasedVideoClosed;
    }
    void PedirIntersticial()
    {
        interstitialAd = new InterstitialAd(intersticialID);

        AdRequest request = new AdRequest.Builder().Build();
        interstitialAd.LoadAd(request);
    }

    public void MostrarIntersticial()
    {
        // If the ad has not finished loading, nothing happens and the earlier request stays
        // pending.
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
            // The shown ad is destroyed right away, and the next line loads its replacement for
            // the next Escape or random call.
            interstitialAd.Destroy();

            PedirIntersticial();
        }
    }

    public void MostrarReward()
    {
        if (rewarded.IsLoaded())
        {
            rewarded.Show();
        }
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        PedirReward();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward e)
    {
        // The GameObjects are activated before Show so the UIElements can appear even if they
        // start inactive.
        fondoNegro.gameObject.SetActive(true);
        fondoNegro.Show(false);


        menuRueda.gameObject.SetActive(true);
        menuRueda.Show(false);

        PedirReward();
    }

    public void AzarIntersticial()
    {
        // Ads are skipped until the saved level exceeds its default of 1. The integer Range(0, 3)
        // returns 0, 1 or 2, so the show runs about one time in three.
        if (PlayerPrefs.GetInt("NivelAlcanzado950", 1) > 1 && !IapVerificador.comprado)
        {
            if (UnityEngine.Random.Range(0, 3) == 0)
            {
                MostrarIntersticial();
            }
        }
    }
    public void DesactivarAds()
    {

    }
    private void OnDisable()
    {
        // Only the handlers on the current rewarded instance are detached.
        rewarded.OnUserEarnedReward -= HandleRewardBasedVideoRewarded;
        this.rewarded.OnAdClosed -= HandleRewardBasedVideoClosed;
    }
}
