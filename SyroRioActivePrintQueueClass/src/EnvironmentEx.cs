/*
 * Supplies a fixed CRLF line break used when writing queue XML.
 */
namespace SyroRio.ActivePrint.QueueClass
{
	internal class EnvironmentEx
	{
		public EnvironmentEx()
		{
		}

		public static string NewLine {get{return "\r\n";}}
	}
}
