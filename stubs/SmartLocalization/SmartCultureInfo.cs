// Stand-in for Smart Localization's SmartCultureInfo: a language the game ships (code and names).
namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode;
		public string englishName;

		public SmartCultureInfo()
		{
		}

		public SmartCultureInfo(string languageCode, string englishName)
		{
			this.languageCode = languageCode;
			this.englishName = englishName;
		}

		public override string ToString()
		{
			return languageCode + " (" + englishName + ")";
		}
	}
}
