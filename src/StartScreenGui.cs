/*
 * Holds scene references to the guest and Facebook login buttons.
 */
using UnityEngine;

public class StartScreenGui : MonoBehaviour {
	public GameObject GuestLoginButton;
	public GameObject FacebookLoginButton;
}
