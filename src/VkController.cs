/*
 * Links the VK plugin's login state to the user profile. Login and logout attach their handlers
 * before calling the plugin, and a token with enough time left leads to a users.get request. Its
 * response fills the nickname, avatar URL, id and a derived password before
 * UserManager.AuthCompleted loads the remote profile. Logging out clears the logged-in flag and
 * refreshes the offline header.
 */
using UnityEngine;
using com.playGenesis.VkUnityPlugin;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System.Security.Cryptography;
using System.Text;
public class VkController : MonoBehaviour {
    public void LoginVk() {
        // Removing the handler before adding it keeps a single subscription, so repeated logins
        // don't run it twice.
        GM.Instance.vk.LoggedIn -= startWorkingWithVk;
        GM.Instance.vk.LoggedIn += startWorkingWithVk;
        GM.Instance.vk.Login();
    }
    public void LogoutVk() {
        GM.Instance.vk.LoggedOut -= stopWorkingWithVk;
        GM.Instance.vk.LoggedOut += stopWorkingWithVk;
        GM.Instance.vk.Logout();
    }
    public void startWorkingWithVk() {
        // A token valid for under 120 seconds triggers another login instead of the profile
        // request.
        if (VKToken.TokenValidFor() < 120) {
            LoginVk();
            return;
        }
        GetMyDataFromVk(3);
    }
    public void stopWorkingWithVk() {
        // Logs out through the plugin only while the token still has time left.
        if(VKToken.TokenValidFor() > 0) {
            LogoutVk();
        }
        GM.Instance.user.isUserLoggedIn = false;
        if(GM.Instance.headerOffline != null) {
            GM.Instance.headerOffline.ShowInfo();
        }
    }
    public void GetMyDataFromVk(int attempt) { 
        string url = "users.get?fields=photo_200&v=5.29&access_token=" + VkApi.CurrentToken.access_token;
        VKRequest request = new VKRequest {
            url = url,
            CallBackFunction = GetMyDataFromVkCompleted,
        };
        GM.Instance.vk.Call(request);
    }
    public void GetMyDataFromVkCompleted(VKRequest arg1) {
        if (arg1.error != null) {
            Object.FindObjectOfType<GlobalErrorHandler>().Notification.Notify(arg1);
        } else {
            // The reply is a JSON object whose "response" array holds the user; only the first
            // entry is read.
            var dict = Json.Deserialize(arg1.response) as Dictionary<string, object>;
            var list = (List<object>)dict["response"];
            VKUser user = VKUser.Deserialize(list[0]);
            GM.Instance.user.nickName = user.first_name;
            GM.Instance.user.urlAvatar = user.photo_200;
            // The prefixed id is later used in room names and to filter out this user's own rooms.
            GM.Instance.user.userId = "VK" + user.id.ToString();
            MD5 md5Hash = MD5.Create();
            // The password is the first 10 hex characters of the MD5 of the id plus a fixed
            // suffix, so the same account derives the same value on every device for LoadUserDB to
            // compare.
            GM.Instance.user.userPsw = GetMd5Hash(md5Hash, GM.Instance.user.userId + "123").Substring(0,10);
            md5Hash.Clear();
            GM.Instance.user.isUserLoggedIn = true;
            GM.Instance.user.AuthCompleted();
        }
    }
    private string GetMd5Hash(MD5 md5Hash, string input) {

        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++) {
            // "x2" writes two lowercase hex digits per byte, so the 16-byte MD5 becomes 32
            // characters.
            sBuilder.Append(data[i].ToString("x2"));
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}
