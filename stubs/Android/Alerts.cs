// Stands in for the maker's Android tracker library (rating prompt, page views); the Java bridge logs every call.
namespace com.melrotia.androidtracker
{
	public class Alerts
	{
		public Alerts(object activity, string prefsName, string key)
		{
		}

		public void initialize(string title, string message, string rateButton, string laterButton, string marketUrl, string changelogTitle, string changelog)
		{
		}

		public void trackPageView(string page)
		{
		}

		public void trackStop()
		{
		}
	}
}
