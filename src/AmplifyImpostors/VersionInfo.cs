/*
 * Reports a fixed version both as dotted text and as one packed number.
 */
namespace AmplifyImpostors
{
	[System.Serializable]
	public class VersionInfo
	{
		public const byte Major = 0;
		public const byte Minor = 9;
		public const byte Release = 4;
		public static byte Revision = 0;

		public static string StaticToString()
		{
			// Gives 0.9.4, and appends r plus Revision only when Revision is above zero.
			return Major + "." + Minor + "." + Release + ((Revision > 0) ? ("r" + Revision) : "");
		}

		public static int FullNumber
		{
			// 0 * 10000 + 9 * 1000 + 4 * 100 + 0 gives 9400.
			get { return ((int)VersionInfo.Major * 10000) + ((int)VersionInfo.Minor * 1000) + ((int)VersionInfo.Release * 100) + VersionInfo.Revision; }
		}

		public static string FullLabel
		{
			get
			{
				return "Version=" + FullNumber;
			}
		}
	}
}
