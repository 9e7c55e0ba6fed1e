// Stand-in for Smart Localization's SmartCultureInfo: a language the game ships (its code).
namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;

		public SmartCultureInfo(string languageCode)
		{
			this.languageCode = languageCode;
		}
	}
}
