/*
 * Wraps the AMEvents sharing service. SocialNetwork values map to the strings vk, facebook and
 * twitter. Share sends a title, text and link to the chosen network. CheckSocialNetwork reports
 * whether that name is in the list GetSocialNetworks returns. InitSharing attaches handlers that
 * log completion, cancellation and errors.
 */
using UnityEngine;
using System.Collections.Generic;
using AMEvents;

public enum SocialNetwork
{
    vk,
    facebook,
    twitter
}

public static class SocialSharing
{
	/// <summary>
	/// Initializes the share event.
	/// </summary>
	internal static void InitSharing()
    {
        // Each call adds another set of handlers, so this must run once; calling it twice logs
        // each result twice.
        Sharing.Completed += YourCompletedHandler;
        Sharing.Canceled += YourCanceledHandler;
        Sharing.Error += YourErrorHandler;
    }

	/// <summary>
	/// Share the specified socNet, title, messages and link.
	/// </summary>
	/// <param name="socNet">Soc net.</param>
	/// <param name="title">Title.</param>
	/// <param name="messages">Messages.</param>
	/// <param name="link">Link.</param>
	internal static void Share(SocialNetwork socNet, string title, string messages, string link)
	{
		// The message goes under the key text, beside title and link.
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add ("title", title);
		parameters.Add ("text", messages);
		parameters.Add ("link", link);

		string targetSocialNetwork = string.Empty;

		switch (socNet) 
		{
		case SocialNetwork.vk :
			{
				targetSocialNetwork = "vk";
				break;
			}
		case SocialNetwork.facebook :
			{
				targetSocialNetwork = "facebook";
				break;
			}
		case SocialNetwork.twitter :
			{
				targetSocialNetwork = "twitter";
				break;
			}
		}

		AMEvents.Sharing.Share (targetSocialNetwork, parameters);
	}

    private static void YourErrorHandler(string text)
    {
        Debug.LogError(text);
    }

    private static void YourCompletedHandler()
    {
        Debug.Log("Публикация завершена успешно");
    }

    private static void YourCanceledHandler()
    {
        Debug.Log("Публикация отменена пользователем");
    }

	public static List<string> GetSocialNetWork ()
	{
		return AMEvents.Sharing.GetSocialNetworks ();

	}

	/// <summary>
	/// Checks the social network.
	/// </summary>
	/// <returns><c>true</c>, if social network was checked, <c>false</c> otherwise.</returns>
	/// <param name="socNet">Soc net.</param>
	public static bool CheckSocialNetwork (SocialNetwork socNet)
	{
		string targetSocialNetwork = string.Empty;

		switch (socNet) 
		{
		case SocialNetwork.vk :
			{
				targetSocialNetwork = "vk";
				break;
			}
		case SocialNetwork.facebook :
			{
				targetSocialNetwork = "facebook";
				break;
			}
		case SocialNetwork.twitter :
			{
				targetSocialNetwork = "twitter";
				break;
			}
		}

		// List Contains does an exact, case-sensitive match, so these names must match the
		// service's list exactly.
		if (AMEvents.Sharing.GetSocialNetworks ().Contains (targetSocialNetwork)) 
		{
			return true;
		}

		return false;
	}
}
