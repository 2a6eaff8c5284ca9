// Stand-in for the Ixnelix platform SDK: its settings and the game language it is told.
namespace Ixnelix
{
    public enum IxnelixLanguage
    {
        English,
        SimplifiedChinese,
        TraditionalChinese,
        Arabic,
        Dutch,
        French,
        German,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        Norwegian,
        Polish,
        Portuguese,
        Russian,
        Spanish,
        Swedish,
        Thai,
        Turkish
    }

    public static class IxnelixSettings
    {
        /// <summary>
        /// The SDK's server environment: "sandbox" for testing, else production.
        /// </summary>
        public static string Environment = "sandbox";
    }

    public class IxnelixSdk
    {
        static IxnelixSdk s_Instance;

        public static IxnelixSdk Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new IxnelixSdk();
                }
                return s_Instance;
            }
        }

        /// <summary>
        /// The language last given to setGameLanguage; English until then.
        /// </summary>
        public IxnelixLanguage GameLanguage { get; private set; }

        public void setGameLanguage(IxnelixLanguage language)
        {
            GameLanguage = language;
        }
    }
}
