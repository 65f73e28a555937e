using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows a full-screen ad about once a minute, once one has loaded.
/// </summary>
public class Ads : MonoBehaviour {
	
	private InterstitialAd inters;
	private int timer;
	private float timerf;
	
	void Start () {
		timerf=1;
		inters=new InterstitialAd("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
		AdRequest request=new AdRequest.Builder().Build();
		inters.LoadAd(request);
	}
	
	void Update () {
		timerf+=Time.deltaTime;
		timer=(int)timerf;
		
		// timerf starts at 1, so this first matches at second 60 rather than at launch.
		if((timer%60)==0 && inters.IsLoaded()){
			inters.Show();
			// A shown ad is used up: request a new one and start the minute over.
			Start();
		}
	}
}
