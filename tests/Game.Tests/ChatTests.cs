// J26 chat: ChatServer against the chat stand-in: login, the global and club rooms, messages back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChatTests : GameTest {
    /// <summary>
    /// Filled by the chat callback and read by the test, so every access to it takes the lock on
    /// the list.
    /// </summary>
    private readonly List<ChatServer.MessageData> received = new List<ChatServer.MessageData>();

    private ChatServer Connect() {
        LogIn();
        ChatServer chat = new ChatServer(message => { lock (received) received.Add(message); });
        // Runs engine frames until both the global and the club room report connected; the test
        // fails after 5000 frames.
        RunUntil(() => chat.isGlobalConnected() && chat.isClubConnected());
        return chat;
    }

    /// <summary>
    /// Waits for at least count messages, then returns a copy so that later arrivals leave the
    /// returned list unchanged.
    /// </summary>
    private List<ChatServer.MessageData> Received(int count) {
        RunUntil(() => { lock (received) return received.Count >= count; });
        lock (received) return received.ToList();
    }

    [Fact]
    public void JoinsTheGlobalAndClubRoomsAndGetsTheirMessagesBack() {
        ChatServer chat = Connect();
        Assert.True(chat.isConnected());
        chat.chatGlobal("Good luck on Saturday");
        // Waiting here fixes the order: the global message arrives before the club one is sent.
        Received(1);
        chat.chatClub("Training moved to 9");
        List<ChatServer.MessageData> messages = Received(2);

        UserSelf user = UserSelf.GetInstance();
        Assert.Equal(new[] { "global", "club" }, messages.Select(m => m.type));
        // A message's data holds the sender's full name at index 1, generation at 2, club id at 3
        // and the text at 4.
        Assert.Equal(user.nameFirst + " " + user.nameLast, (string)messages[1].data[1]);
        Assert.Equal(user.generation.ToString(), (string)messages[1].data[2]);
        Assert.Equal(user.clubDetails.clubID, (string)messages[1].data[3]);
        Assert.Equal(new[] { "Good luck on Saturday", "Training moved to 9" }, messages.Select(m => (string)m.data[4]));
        Assert.Equal(2, chat.getMessageQueue().Count);

        // A dropped connection runs destroy(); the reconnect bar's reconnect() logs in as the same user.
        chat.destroy();
        Assert.False(chat.isConnected());
        Assert.Empty(chat.getMessageQueue());
        // The old socket's read, aborted by the close, ends before a player could press the bar.
        System.Threading.Thread.Sleep(300);
        chat.reconnect();
        RunUntil(() => chat.isGlobalConnected() && chat.isClubConnected());
        chat.chatClub("Back again");
        // Indexes 1 to 3 of the reply must match the earlier club message, which shows the
        // reconnect kept the same user.
        Assert.Equal(messages[1].data.Skip(1).Take(3).Select(t => (string)t), Received(3)[2].data.Skip(1).Take(3).Select(t => (string)t));
        chat.destroy();
    }

    [Fact]
    public void LongMessagesSentTogetherComeBackWhole() {
        ChatServer chat = Connect();
        string[] sent = { new string('a', 100), new string('b', 300), new string('c', 140) };
        // Lengths 100, 300 and 140 are sent back to back; each must return as one whole message,
        // in order.
        foreach (string text in sent) chat.chatGlobal(text);
        Assert.Equal(sent, Received(3).Select(m => (string)m.data[4]));
        chat.destroy();
    }

    [Fact]
    public void TheHistoryKeepsTheLastFiftyMessages() {
        ChatServer chat = Connect();
        for (int i = 1; i <= 51; i++) chat.chatGlobal("Message " + i);
        Received(51);
        // Of 51 sent, Range(2, 50) gives messages 2 to 51, so the first one has been dropped.
        Assert.Equal(Enumerable.Range(2, 50).Select(i => "Message " + i), chat.getMessageQueue().Select(m => (string)m.data[4]));
        chat.destroy();
    }
}
