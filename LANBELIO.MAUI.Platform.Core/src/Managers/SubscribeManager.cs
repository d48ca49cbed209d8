/*
 * Offers a receipt check that takes a string and returns a string.
 */
using System.Security.Cryptography;

namespace LANBELIO.MAUI.Platform.Core.Managers;

public class SubscribeManager
{
	public SubscribeManager()
	{
	}

	public string CheckReceipt(string receipt64)
	{
		return "";
	}
}
