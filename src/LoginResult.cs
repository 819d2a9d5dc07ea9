/*
 * Result of a login attempt with a success flag, user id and name, set through the three-argument
 * constructor or the properties.
 */
using UnityEngine;



public class LoginResult 
{

	public LoginResult( ) {
		
	}

	public LoginResult ( bool isLoginSuccess,string userId,string name ) {
        this.isLoginSuccess = isLoginSuccess;
		this.userId = userId;
		this.name = name;
	}
	public bool isLoginSuccess { get; set; }
	public string userId { get; set; }
	public string name { get; set; }

}
