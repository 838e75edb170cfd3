/*
 * A toggle button whose texture shows the next action: while it shows signIn, a click signs in
 * through jFacebook, and otherwise a click signs out. Start shows signOut when already connected,
 * and other code calls ChangeTextureTo to show the result.
 */
using System;
using UnityEngine;

public class SignInFacebook : MonoBehaviour
{
		public Texture2D signIn;
		public Texture2D signOut;
		private JFacebook jFacebook;
		private JGoogleAnalytics jGoogleAnalytics;

		void Start ()
		{
				if(FindObjectOfType<JFacebook>()){
						jFacebook = FindObjectOfType<JFacebook> ();
						if (jFacebook.isAlreadyConnected ()) {
								GetComponent<GUITexture>().texture=signOut;
				
						}
				}
				if(FindObjectOfType<JGoogleAnalytics>()){
						jGoogleAnalytics=FindObjectOfType<JGoogleAnalytics>();
				}
		}

		void CheckParticularAction ()
		{
				
				if (GetComponent<GUITexture>().texture.name == signIn.name) {
						Debug.Log("Doing That");
						MakeSignIn ();
				} else {
						MakeSignOut ();
				}
		}

		void MakeSignOut ()
		{
				if (!jFacebook) {
						jFacebook = FindObjectOfType<JFacebook> ();
				}
				jFacebook.SignOut ();				
		}

		void MakeSignIn ()
		{
				if (!jFacebook) {
						jFacebook = FindObjectOfType<JFacebook> ();
				}
				jFacebook.SignIn ();
		}
		/// <summary>
		/// A value of 1 shows signOut; any other value shows signIn.
		/// </summary>
		public void ChangeTextureTo(int val){
				if (val == 1) {
						GetComponent<GUITexture> ().texture = signOut;
				} else {
						GetComponent<GUITexture> ().texture = signIn;
				}			
		}
		void Update ()
		{
				ButtonClick ();
		}

		void ButtonClick ()
		{
				// Clicks count only while a JGameServices object exists in the scene; each click
				// also reports a view when jGoogleAnalytics was found.
				if(FindObjectOfType<JGameServices>()){
						if (GetComponent<GUITexture> ().GetScreenRect ().Contains (Input.mousePosition) && Input.GetMouseButtonDown (0)) {
								Debug.Log("Doing This");
								CheckParticularAction ();
								SendDataTypeScreen ();
						}
				}
		}

		void SendDataTypeScreen ()
		{
				if(jGoogleAnalytics){
						jGoogleAnalytics.SendView("Facebook Page");
				}
				
		}
}
