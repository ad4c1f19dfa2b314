// Stands in for the maker's Android tracker library (rating prompt and page-view analytics): logs what it is told.
using UnityEngine;

namespace com.melrotia.androidtracker
{
	public class Alerts
	{
		private string prefsName;

		public Alerts(object activity, string prefsName, string key)
		{
			this.prefsName = prefsName;
		}

		public void initialize(string title, string message, string rateButton, string laterButton, string marketUrl, string changelogTitle, string changelog)
		{
			EngineHost.Log("tracker: started (" + prefsName + "), rating prompt links " + marketUrl);
		}

		public void trackPageView(string page)
		{
			EngineHost.Log("tracker: page " + page);
		}

		public void trackStop()
		{
			EngineHost.Log("tracker: stopped");
		}
	}
}
