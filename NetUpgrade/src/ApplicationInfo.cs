/*
 * Holds an application's name, intro text, local and release versions, update URL and force-update
 * flag as mutable strings. Each property reads and writes its own private field with no validation
 * or conversion.
 */
namespace NetUpgrade
{
    public class ApplicationInfo
    {
        private string applicationName;
        private string applicationIntro;
        private string applicationLocalVersion;
        private string applicationReleaseVersion;
        private string applicationUpdateUrl;
        private string isForceUpdate;

        public string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }
        /// <summary>
        /// This is a string, not a bool, so callers must compare the text themselves; the update
        /// check likewise passes its force-update value on as a string.
        /// </summary>
        public string IsForceUpdate
        {
            get { return isForceUpdate; }
            set { isForceUpdate = value; }
        }

        public string ApplicationIntro
        {
            get { return applicationIntro; }
            set { applicationIntro = value; }
        }

        public string ApplicationLocalVersion
        {
            get { return applicationLocalVersion; }
            set { applicationLocalVersion = value; }
        }

        public string ApplicationReleaseVersion
        {
            get { return applicationReleaseVersion; }
            set { applicationReleaseVersion = value; }
        }

        public string ApplicationUpdateUrl
        {
            get { return applicationUpdateUrl; }
            set { applicationUpdateUrl = value; }
        }
    }
}
