/*
 * Picks a random chat-room user from the Config/ChatUser JSON list, which is read and parsed only
 * on the first call and then kept.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 聊天室用户
/// </summary>
public class ChatRoomData : Util.Singleton<ChatRoomData>
{
    public class User
    {
        public int id;
        public string name;
    }

    private List<User> users;
    private System.Random random = new System.Random();

    public User GetRandomUser()
    {
        if (users == null)
        {
            users = JsonConvert.DeserializeObject<List<User>>(Resources.Load<TextAsset>("Config/ChatUser").text);
        }

        // Next(Count) gives an index from 0 to Count - 1; with an empty list it gives 0 and the
        // index throws.
        return users[random.Next(users.Count)];
    }
}
