// Stand-in for the Unity Ads plug-in: always ready; Show prints a line and counts the ads shown.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static int Shows;
		public static bool IsReady() { return true; }
		public static void Show()
		{
			Shows++;
			Engine.Print("Advertisement shown");
		}
	}
}
