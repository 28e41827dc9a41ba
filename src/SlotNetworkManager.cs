/*
 * Hashing helpers and the per-request token builder. GetNextToken picks a user hash by login type,
 * MD5-hashes controller, hash and action, appends the nonce, then AES-encrypts and URL-escapes the
 * result. NetworkRequestEvent.SendRequest puts this value in its token field.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using SimpleJSON;

public class SlotNetworkManager : MonoBehaviour
{
	public static SpinResult GetSpinResult = new SpinResult();
	
	public static string GetMD5(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();		
		
		byte[] bytes = ue.GetBytes(strToEncrypt);

		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

		byte[] hashBytes = md5.ComputeHash(bytes);

		string hashString = string.Empty;


		// Each byte becomes two lowercase hex digits, so 10 gives "0a" and 16 bytes give 32
		// characters.
		for (int i = 0; i < hashBytes.Length; i++) { hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0'); }

		return hashString.PadLeft(32, '0');
	}

	public static string ComputeHash(string s)
	{	
		var ms = MD5.Create();
		
		byte[] texttoencrypt = ms.ComputeHash(Encoding.Default.GetBytes(s));
		
		var sb = new StringBuilder();

		for (var i = 0; i < texttoencrypt.Length; i++)
		{
			sb.Append(texttoencrypt[i].ToString("x2"));
		}

		return sb.ToString();
	}
	
	public static string GetNextToken(string controller, string action = "index")
	{
		// Without a nonce no token can be built, so the login page is loaded and null is returned.
		if (UserData.Nonce == null)
		{
			Debug.LogError("Error calculating token, nonce is null");
			Application.LoadLevel(UserData.LoginPageName);
			return null;
		}
		
		string uid = string.Empty;
		
		// Any other login type leaves uid empty.
		if (UserData.LoginType == UserData.LoginTypes.GC)
		{
			uid = UserData.GetUserHash(GameCenterManager.Player.Id);
		}
		if (UserData.LoginType == UserData.LoginTypes.Facebook)
		{
			uid = UserData.GetUserHash(string.Empty, true);
		}
		
		if (UserData.LoginType == UserData.LoginTypes.Guest)
		{
			uid = UserData.GetUserHash(UserData.GetPersistendUdid());
		}
		
		var concat = controller + uid + action;
		
		var controllerPlusUid = GetMD5(concat);
		
		var con = controllerPlusUid + UserData.Nonce;
		
		return WWW.EscapeURL(AES.Encrypt(con));
	}
}
