/*
 * Orders log levels by integer value from Debug (0) up to None (4).
 */
namespace LogServer
{
	public enum eLogType
	{
		Debug = 0,
		Information = 1,
		Warning = 2,
		Error = 3,
		None = 4
	}
}
