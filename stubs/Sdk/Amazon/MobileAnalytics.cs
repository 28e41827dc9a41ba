// Stand-in for Amazon Mobile Analytics: events are printed as "[aws] ..." instead of being sent.
// The game names the manager two ways: AWSMobileController.cs imports the namespace
// Amazon.MobileAnalytics.MobileAnalyticsManager (for CustomEvent) and uses MobileAnalyticsManager as a type,
// while ShowcaseManager.cs, importing only Amazon.MobileAnalytics, writes MobileAnalyticsManager.MonetizationEvent.
// A namespace and a type cannot share the name Amazon.MobileAnalytics.MobileAnalyticsManager, so the namespace
// holds CustomEvent and the manager itself is the global type MobileAnalyticsManager (found first at both sites)
// with MonetizationEvent nested in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Amazon.MobileAnalytics.MobileAnalyticsManager;

namespace Amazon.MobileAnalytics.MobileAnalyticsManager
{
	public class CustomEvent
	{
		public string EventType;

		private readonly List<KeyValuePair<string, string>> _attributes = new List<KeyValuePair<string, string>>();

		private readonly List<KeyValuePair<string, double>> _metrics = new List<KeyValuePair<string, double>>();

		public CustomEvent(string eventType)
		{
			EventType = eventType;
		}

		public void AddAttribute(string name, string value)
		{
			_attributes.Add(new KeyValuePair<string, string>(name, value));
		}

		public void AddMetric(string name, double value)
		{
			_metrics.Add(new KeyValuePair<string, double>(name, value));
		}

		// "type {name=value, ...}": attributes, then metrics, in the order they were added.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(EventType);
			sb.Append(" {");
			bool first = true;
			foreach (KeyValuePair<string, string> pair in DescribeAttributes())
			{
				AppendPair(sb, ref first, pair.Key, pair.Value);
			}
			foreach (KeyValuePair<string, double> pair in _metrics)
			{
				AppendPair(sb, ref first, pair.Key, pair.Value.ToString(CultureInfo.InvariantCulture));
			}
			sb.Append("}");
			return sb.ToString();
		}

		protected virtual IEnumerable<KeyValuePair<string, string>> DescribeAttributes()
		{
			return _attributes;
		}

		private static void AppendPair(StringBuilder sb, ref bool first, string name, string value)
		{
			if (!first)
			{
				sb.Append(", ");
			}
			first = false;
			sb.Append(name);
			sb.Append("=");
			sb.Append(value);
		}
	}
}

public class MobileAnalyticsManager
{
	private static readonly Dictionary<string, MobileAnalyticsManager> _instances = new Dictionary<string, MobileAnalyticsManager>();

	public string AppId;

	public Amazon.Runtime.AWSCredentials Credentials;

	public Amazon.RegionEndpoint Region;

	public bool SessionPaused;

	public class MonetizationEvent : CustomEvent
	{
		public string ProductId { get; set; }

		public string Currency { get; set; }

		public string Store { get; set; }

		public double ItemPrice { get; set; }

		public MonetizationEvent() : base("_monetization.purchase")
		{
		}

		protected override IEnumerable<KeyValuePair<string, string>> DescribeAttributes()
		{
			yield return new KeyValuePair<string, string>("productId", ProductId);
			yield return new KeyValuePair<string, string>("currency", Currency);
			yield return new KeyValuePair<string, string>("store", Store);
			yield return new KeyValuePair<string, string>("price", ItemPrice.ToString(CultureInfo.InvariantCulture));
			foreach (KeyValuePair<string, string> pair in base.DescribeAttributes())
			{
				yield return pair;
			}
		}
	}

	private MobileAnalyticsManager(string appId, Amazon.Runtime.AWSCredentials credentials, Amazon.RegionEndpoint region)
	{
		AppId = appId;
		Credentials = credentials;
		Region = region;
	}

	// One manager per app id; the first call starts its session.
	public static MobileAnalyticsManager GetOrCreateInstance(Amazon.Runtime.AWSCredentials credentials, Amazon.RegionEndpoint region, string appId)
	{
		string key = appId ?? string.Empty;
		MobileAnalyticsManager manager;
		if (!_instances.TryGetValue(key, out manager))
		{
			manager = new MobileAnalyticsManager(appId, credentials, region);
			_instances[key] = manager;
			Console.WriteLine("[aws] session start app=" + appId);
		}
		return manager;
	}

	public void RecordEvent(CustomEvent e)
	{
		Console.WriteLine("[aws] event " + e);
	}

	public void PauseSession()
	{
		SessionPaused = true;
		Console.WriteLine("[aws] session pause app=" + AppId);
	}

	public void ResumeSession()
	{
		SessionPaused = false;
		Console.WriteLine("[aws] session resume app=" + AppId);
	}
}
