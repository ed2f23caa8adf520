// Stand-in for SRDebugger's pieces the game's SROptions uses: SRF's string Fmt and the property-changed delegate.
namespace SRF
{
	public static class SRFStringExtensions
	{
		public static string Fmt(this string formatString, params object[] args)
		{
			return string.Format(formatString, args);
		}
	}
}

public delegate void SROptionsPropertyChanged(object sender, string propertyName);
