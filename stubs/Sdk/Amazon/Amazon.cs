// Stand-in for the AWS SDK core pieces the game touches: Amazon.RegionEndpoint, Amazon.Runtime.AWSCredentials, Amazon.CognitoIdentity.CognitoAWSCredentials, Amazon.Util.Internal.AmazonHookedPlatformInfo and Amazon.Auth.AccessControlPolicy (imported, nothing called). They only keep what they are given; nothing is sent.

namespace Amazon
{
	public class RegionEndpoint
	{
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

		public string SystemName;

		private RegionEndpoint(string systemName)
		{
			SystemName = systemName;
		}

		public override string ToString()
		{
			return SystemName;
		}
	}
}

namespace Amazon.Runtime
{
	public abstract class AWSCredentials
	{
	}
}

namespace Amazon.CognitoIdentity
{
	public class CognitoAWSCredentials : Amazon.Runtime.AWSCredentials
	{
		public string IdentityPoolId;

		public Amazon.RegionEndpoint Region;

		public CognitoAWSCredentials(string identityPoolId, Amazon.RegionEndpoint region)
		{
			IdentityPoolId = identityPoolId;
			Region = region;
		}
	}
}

namespace Amazon.Util.Internal
{
	public class AmazonHookedPlatformInfo
	{
		private static readonly AmazonHookedPlatformInfo _instance = new AmazonHookedPlatformInfo();

		public static AmazonHookedPlatformInfo Instance
		{
			get
			{
				return _instance;
			}
		}

		public string Platform { get; set; }

		public string Model { get; set; }

		public string Make { get; set; }

		public string Locale { get; set; }

		public string PlatformVersion { get; set; }

		public string Title { get; set; }

		public string VersionName { get; set; }

		public string VersionCode { get; set; }

		public string PackageName { get; set; }
	}
}

namespace Amazon.Auth.AccessControlPolicy
{
	// AWSMobileController.cs imports this namespace but calls nothing in it.
	public class Policy
	{
	}
}
