// Stand-in for the Heyzap ads SDK's show options: only the ad tag.
namespace Heyzap
{
	public class HZShowOptions
	{
		public string Tag = "default";
	}

	public class HZIncentivizedShowOptions : HZShowOptions
	{
	}
}
