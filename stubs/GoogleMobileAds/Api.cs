// A plain stand-in for the mobile ad service: an ad loads at once and is printed when shown.
using System;

namespace GoogleMobileAds.Api {
	
	public class AdRequest {
		
		public class Builder {
			
			public AdRequest Build () {
				return new AdRequest();
			}
		}
	}
	
	public class InterstitialAd {
		
		private bool loaded;
		
		public InterstitialAd (string adUnitId) {
		}
		
		public void LoadAd (AdRequest request) {
			loaded=true;
		}
		
		public bool IsLoaded () {
			return loaded;
		}
		
		/// <summary>
		/// A shown interstitial is used up, as the real service's is.
		/// </summary>
		public void Show () {
			Console.WriteLine("ad shown");
			loaded=false;
		}
	}
}
