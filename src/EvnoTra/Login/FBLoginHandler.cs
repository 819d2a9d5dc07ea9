/*
 * Login result records with a shared name, id and email, extended per provider with a profile
 * picture and a picture callback.
 */
using System;
using UnityEngine;

namespace EvnoTra.Login
{
	[Serializable]
	public abstract class BaseLoginResponse
	{
		public string name;
		public string id;
		public string email;
	}

	[Serializable]
	public class FacebookLoginResponse : BaseLoginResponse
	{
		public Texture2D profilepic;
		public string gender;
		public string first_name;
		public string last_name;

		/// <summary>
		/// Defaults to an empty lambda, so it can be invoked while unassigned without a null check.
		/// </summary>
		public Action<Texture2D> onFacebookProfileLoader = (a) => 
		{
			
		};
	}

	[Serializable]
	public class GoogleLoginResponse : BaseLoginResponse
	{
        public Texture2D profilepic;

        public Action<Texture2D> onGoogleProfileLoader = (a) =>
		{

		};

    }
}
