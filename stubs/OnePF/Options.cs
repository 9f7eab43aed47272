// Stand-in for the OpenIAB (OnePF) billing plug-in: the options passed to OpenIAB.init.
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING,
        VERIFY_SKIP,
        VERIFY_ONLY_KNOWN,
    }

    public enum SearchStrategy
    {
        INSTALLER,
        BEST_FIT,
        INSTALLER_THEN_BEST_FIT,
    }

    public class Options
    {
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public OptionsVerifyMode verifyMode;
        public SearchStrategy storeSearchStrategy;
    }
}
