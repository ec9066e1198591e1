/*
 * Carries one VersionInfo as event data; the constructor stores it through the settable
 * SpecifiedAppVersionInfo property, which reads and writes a single backing field.
 */
using System;

namespace NetUpgrade
{
	/// <summary>
	/// AppVersionInfoEventArgs
	/// </summary>	
	public class AppVersionInfoEventArgs : EventArgs
	{
        private VersionInfo appVersionInfo;

        public AppVersionInfoEventArgs(VersionInfo specifiedAppVersionInfo)
		{
            SpecifiedAppVersionInfo = specifiedAppVersionInfo;
		}

        public VersionInfo SpecifiedAppVersionInfo
		{
            get { return appVersionInfo; }
            set { appVersionInfo = value; }
		}
	}
}
