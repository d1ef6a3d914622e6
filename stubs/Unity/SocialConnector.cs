// Stand-in for the phone's share sheet plug-in (not the plug-in): prints what would be shared.
using UnityEngine;

namespace SocialConnector
{
	public static class SocialConnector
	{
		public static void Share(string text, string url, string textureUrl)
		{
			Host.Print("[Share] " + text + " " + url + (string.IsNullOrEmpty(textureUrl) ? "" : " " + textureUrl));
		}
	}
}
