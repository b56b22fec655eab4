// Stand-in for the VK plugin (com.playGenesis.VkUnityPlugin), a sign-in service with its server,
// which can't be had here. Login signs in the account that the settings VK_USER_ID and
// VK_FIRST_NAME name (defaults 1 and "Иван"), keeping the token in PlayerPrefs as the plugin keeps
// it, so that a restart stays signed in; Call answers users.get for that account as VK's JSON, on
// a later frame, and with an error when the request's access_token is not the valid token.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
	[Serializable]
	public class VKToken
	{
		public string access_token = "";
		public long expiresAt;

		/// <summary>Seconds that the current token stays valid; 0 when no one is signed in.</summary>
		public static int TokenValidFor()
		{
			return (int)Math.Max(0, VkApi.CurrentToken.expiresAt - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		}
	}

	public class VKError
	{
		public int error_code;
		public string error_msg;
	}

	public class VKRequest
	{
		public string url;
		public Action<VKRequest> CallBackFunction;
		public VKError error;
		public string response;
	}

	public class VKUser
	{
		public long id;
		public string first_name;
		public string photo_200;

		public static VKUser Deserialize(object user)
		{
			var fields = (Dictionary<string, object>)user;
			return new VKUser { id = Convert.ToInt64(fields["id"]), first_name = (string)fields["first_name"], photo_200 = (string)fields["photo_200"] };
		}
	}

	public class VkApi : MonoBehaviour
	{
		const string TokenKey = "VkUnityPluginToken";
		const int TokenLifetime = 86400;

		public event Action LoggedIn;
		public event Action LoggedOut;

		public static VKToken CurrentToken
		{
			get { return JsonUtility.FromJson<VKToken>(PlayerPrefs.GetString(TokenKey)) ?? new VKToken(); }
		}

		public bool IsUserLoggedIn { get { return VKToken.TokenValidFor() > 0; } }

		public void Initialize() { }

		public void Login()
		{
			var token = new VKToken { access_token = Guid.NewGuid().ToString("N"), expiresAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + TokenLifetime };
			PlayerPrefs.SetString(TokenKey, JsonUtility.ToJson(token));
			PlayerPrefs.Save();
			LoggedIn?.Invoke();
		}

		public void Logout()
		{
			bool wasLoggedIn = IsUserLoggedIn;
			PlayerPrefs.SetString(TokenKey, "");
			PlayerPrefs.Save();
			if (wasLoggedIn) LoggedOut?.Invoke();
		}

		public void Call(VKRequest request)
		{
			EngineLoop.Later(() =>
			{
				string token = null;
				foreach (string pair in request.url.Substring(request.url.IndexOf('?') + 1).Split('&'))
					if (pair.StartsWith("access_token=")) token = pair.Substring("access_token=".Length);
				if (token != CurrentToken.access_token || VKToken.TokenValidFor() <= 0)
					request.error = new VKError { error_code = 5, error_msg = "User authorization failed: invalid access_token" };
				else
					request.response = JsonSerializer.Serialize(new { response = new[] { new { id = long.Parse(Setting("VK_USER_ID", "1")), first_name = Setting("VK_FIRST_NAME", "Иван"), photo_200 = "https://vk.example/photo_200.jpg" } } });
				request.CallBackFunction(request);
			});
		}

		static string Setting(string name, string fallback) { return Environment.GetEnvironmentVariable(name) ?? fallback; }
	}

	/// <summary>The plugin's error handler; its Notification prints the request's error.</summary>
	public class GlobalErrorHandler : MonoBehaviour
	{
		public ErrorNotification Notification = new ErrorNotification();
	}

	public class ErrorNotification
	{
		public void Notify(VKRequest request)
		{
			Console.WriteLine("VK error " + request.error.error_code + ": " + request.error.error_msg);
		}
	}
}
