/*
 * Names four licence kinds as int values, Search 0 through MailStore 3.
 */
namespace Alchemy
{
	public enum auLicense : int
	{
		Search = 0,
		Build = 1,
		IndexStation = 2,
		MailStore = 3
	}
}
