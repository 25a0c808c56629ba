/*
 * Holds App Transport Security settings as static fields: a global disable flag and a list of
 * per-domain exceptions. Each exception names a domain, whether subdomains are included, and one
 * eATSMode rule, whose comments give the Info.plist key it maps to. Because both are static, Unity
 * does not serialize them, so values cannot be stored on the component in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElneRex {
	public class cATSSetup : MonoBehaviour {

		public enum eATSMode{
			NONE,
			DISABLE_ATS_FOR_THIS_DOMAIN,										// NSAllowsArbitraryLoads
			ALLOW_ATS_FOR_THIS_DOMAIN,											//NSExceptionAllowsInsecureHTTPLoads & NSIncludesSubdomains
			ALLOW_ATS_BUT_DISABLE_FORWARD_SECRECY, 								//NSExceptionMinimumTLSVersion & NSIncludesSubdomains
			ALLOW_ATS_THIRD_PARTY_BUT_DISABLE_FORWARD_SECRECY					//NSThirdPartyExceptionMinimumTLSVersion
		};
		
		[System.Serializable]
		public class cATSExceptions{
			
			public eATSMode m_ATSMode;
			[Tooltip("Domain Name you want to exclude from general rule")]
			public string m_DomainName = string.Empty;
			[Tooltip("Include sub-domains in this rule?")]
			public bool m_IncludeSubdomains = true;

		};

		[Tooltip("ATS is required in iOS9, but exceptions can be made. Disabling all ATS without exceptions isn't really recommended. See http://blog.example/2015/06/working-with-apples-application-transport-security/ for examples and https://developer.apple.com/library/prerelease/ios/technotes/App-Transport-Security-Technote/ for docs")]
		public static bool m_DisableATS = false;
		
		public static List< cATSExceptions > m_ATS_Exceptions = new List< cATSExceptions >();
	}
}
