/*
 * Holds a profile id, an integer mode and a text string as plain public fields.
 */
namespace Mailer
{
	public class CKolejkaInfo
	{
		public int ProfileId;
		public int Mode;
		public string Text="";

		public CKolejkaInfo()
		{
		}
	}
}
