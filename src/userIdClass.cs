using System;

/// <summary>
/// The shop's answer to getUser.
/// </summary>
[Serializable]
public class userIdClass {
	public string id_customer;
}
