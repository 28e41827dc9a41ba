/*
 * Feedback form shown after a cancelled purchase. The send button checks the email address and
 * message, shows a browser alert through ExternalEval if either is rejected, and otherwise queues
 * one feedback request on the global network queue. When the server answers, the popup plays its
 * scale tween backwards and destroys itself. Email checking first converts the domain to ASCII
 * through DomainMapper, which reports failure through the shared invalid field.
 */
using SimpleJSON;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class PurchaseCancelledPopup : MonoBehaviour
{
	public Text Email;
	public Text Message;

	/// <summary>
	/// Latches after the first accepted send and is never cleared, so later presses do nothing
	/// while this popup lives.
	/// </summary>
	bool sent;
	/// <summary>
	/// Cleared at the start of each IsValidEmail call and set by DomainMapper while Regex.Replace
	/// runs.
	/// </summary>
	bool invalid;

	private void Start()
	{
	}

	public void SendEmailButton()
	{
		if (IsValidEmail(Email.text)) {
			Debug.Log("email ok");
		}
		else{
			Application.ExternalEval("alert('Invalid email! Please check the e-mail address');");
			return;
		}
		
		// A one-character message is rejected just like an empty one.
		if (Message.text.Length > 1) {
			Debug.Log("text ok");
		}
		else {
			Application.ExternalEval("alert('Text field is empty!');");
			return;
		}

		if (!sent) {
			sent = true;
			// The user id and ";place:shop;" are appended to the message body on a new line, so
			// the feedback carries who sent it and from where.
			NetworkRequestEvent ev = new NetworkRequestEvent(true, "user/feedback", new[] { "email=" 	+	Email.text,
			                                                                                 "text=" 	+	Message.text + "\nid:" + UserData.Uid + ";place:shop;"});
			ev.ResponceReseived += ResultEmail;

			NetworkRequests.GlobalNetQueue.AddEvent(ev);
		}
	}

	void ResultEmail(JSONNode result)
	{
		Debug.Log(result);
		Hide();
	}

	public void Hide()
	{
		EventDelegate continueEvent = new EventDelegate(()=>{
			Destroy(gameObject);
		});
		// The destroy callback is attached before the reverse tween starts, so it runs when the
		// tween finishes.
		gameObject.GetComponent<TweenScale>().onFinished.Add(continueEvent);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
		
	public bool IsValidEmail(string strIn)
	{
		invalid = false;
		if (String.IsNullOrEmpty(strIn))
			return false;
		
		// Use IdnMapping class to convert Unicode domain names.
		try {
			// Group 1 captures "@" and group 2 everything after it; DomainMapper rebuilds "@" plus
			// the ASCII form of that domain.
			strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper);
		}
		catch (Exception) {
			return false;
		}
		
		if (invalid)
			return false;
		
		// Return true if strIn is in valid e-mail format.
		try {
			return Regex.IsMatch(strIn, @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" + @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$", RegexOptions.IgnoreCase);
		}
		catch (Exception) {
			return false;
		}
	}
	
	private string DomainMapper(Match match)
	{
		// IdnMapping class with default property values.
		IdnMapping idn = new IdnMapping();
		
		string domainName = match.Groups[2].Value;
		try {
			domainName = idn.GetAscii(domainName);
		}
		catch (ArgumentException) {
			// The exception is turned into a flag, so Replace still completes and IsValidEmail
			// then rejects the address.
			invalid = true;
		}
		return match.Groups[1].Value + domainName;
	}
}
