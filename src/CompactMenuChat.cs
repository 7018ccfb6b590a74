/*
 * Runs a two-room chat panel (global and club), each room backed by a pool of 15 row objects that
 * UtilScrollViewCustom fills by index. ChatServer hands messages to onGetMessage, which queues
 * them under a lock in a static list. Update drains that list, and checkMessage turns each chat
 * message into ChatData with the newest first. It then recomputes row offsets and grows the scroll
 * view once per affected room. Update also shows the reconnect bars when the server is neither
 * processing nor connected, and keeps the send button tied to the active room's connection.
 * initialize runs on each enable and creates the queue and server that Update relies on.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class CompactMenuChat : MonoBehaviour
{
	/// <summary>
	/// One displayed message; boxHeight is the measured row height that adjustPosY stacks into
	/// offsets.
	/// </summary>
	public class ChatData
	{
		public string type;
		
		public int date;
		public string name;
		public string generation;
		public string clubID;
		public string message;
		public float boxHeight;
	}
	
	/// <summary>
	/// Armed by initialize and reconnect, cleared once the reconnect bars are shown, so the bars
	/// are raised only once per arming.
	/// </summary>
	public static bool checkDisconnect = true;
	
	/// <summary>
	/// Pool size per room: Awake clones the first row until each list holds this many.
	/// </summary>
	private const int CONTENT_COUNT       = 15;
	private const int ITEM_HEIGHT         = 125;
	private const int CONTENT_MIDDLE_BOUND = 5;
	
	private const float DELAY = 1.0f;
	
	private const string CONNECTED         = "_connected_"; 
	private const string DISCONNECTED      = "_disconnected_";
	

	public CompactMenu compactMenu;
	public UIInput textInput;
	public UIButton sendButton;
	
	public UIPanel panelGlobal;
	public Transform containerGlobal;
	public List<GameObject> contentListGlobal;
	public GameObject chatReconnectGlobal;

	public UIPanel panelClub;
	public Transform containerClub;
	public List<GameObject> contentListClub;
	public GameObject chatReconnectClub;

	public UILabel dummyLabel;
	
	private ChatServer chatServer;
	
	// Global Vars
	private bool isRoomGlobal;

	/// <summary>
	/// Newest message at index 0, because onMessage inserts at the front.
	/// </summary>
	private List<ChatData> dataGlobal;		// store message sent from the server
	/// <summary>
	/// Top offset of each row: entry i is the sum of the heights of rows 0..i-1, and it is kept the
	/// same length as dataGlobal.
	/// </summary>
	private List<float> posYGlobal;
	private UtilScrollViewCustom scrollControlGlobal;
	
	// Club Vars
	private List<ChatData> dataClub;		// store message sent from the server
	private List<float> posYClub;
	private UtilScrollViewCustom scrollControlClub;
#region FIELDS
	
	/// <summary>
	/// Static queue shared by the server callback and Update; every access that changes it is done
	/// under its own lock.
	/// </summary>
	private static List<ChatServer.MessageData> newMessage;
	
#endregion
	
	void Awake()
	{
		textInput.onValidate = chatValidate;
		
		// Clones element 0, so the inspector list must already hold at least one row.
		for(int i = contentListGlobal.Count; i < CONTENT_COUNT; i++)
		{
			GameObject content = (GameObject)Object.Instantiate(contentListGlobal[0]);
			content.transform.parent = containerGlobal;
			contentListGlobal.Add(content);
		}
		
		scrollControlGlobal = new UtilScrollViewCustom(panelGlobal, 0, CONTENT_MIDDLE_BOUND, ITEM_HEIGHT, contentListGlobal, releaseContent, fillContentGlobal);
		// Hooks the helper's adjustView to the end of each drag on this panel.
		panelGlobal.GetComponent<UIScrollView>().onDragFinished = scrollControlGlobal.adjustView;
		
		for(int i = contentListClub.Count; i < CONTENT_COUNT; i++)
		{
			GameObject content = (GameObject)Object.Instantiate(contentListClub[0]);
			content.transform.parent = containerClub;
			contentListClub.Add(content);
		}
		
		scrollControlClub = new UtilScrollViewCustom(panelClub, 0, CONTENT_MIDDLE_BOUND, ITEM_HEIGHT, contentListClub, releaseContent, fillContentClub);
		panelClub.GetComponent<UIScrollView>().onDragFinished = scrollControlClub.adjustView;
	}

	void OnEnable()
	{
		initialize();
	}
	
	void OnDisable()
	{
		// Each enable creates a new ChatServer, so the one from this enable is torn down here.
		chatServer.destroy();
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			chatServer.destroy();
			compactMenu.hide();
		}
	}

	void Update()
	{
		// The count is read without the lock only as a quick skip, and the queue is processed and
		// cleared inside the lock.
		if(newMessage.Count > 0)
		{
			lock (newMessage) 
			{
	            checkMessage(newMessage);
				newMessage.Clear();
	        }
		}
		
		if(checkDisconnect && !chatServer.isProcessing() && !chatServer.isConnected())
		{
			showReconnect(true);
			checkDisconnect = false;
		}
		
		sendButton.isEnabled = isRoomGlobal ? chatServer.isGlobalConnected() : chatServer.isClubConnected();
	}
	
	private void initialize()
	{
		// Both the queue and the server are recreated on every enable, so messages queued before a
		// disable are dropped.
		newMessage = new List<ChatServer.MessageData>();
		chatServer = new ChatServer(onGetMessage);

		dataGlobal = new List<ChatData>();
		dataClub = new List<ChatData>();

		posYGlobal = new List<float>();
		posYClub = new List<float>();

		panelGlobal.GetComponent<UIScrollView>().ResetPosition();
		scrollControlGlobal.adjustContentCount(0);
		
		panelClub.GetComponent<UIScrollView>().ResetPosition();
		scrollControlClub.adjustContentCount(0);

		showReconnect(false);
		
		checkDisconnect = true;
		
		showGlobal();
	}
	
	void onGetMessage(ChatServer.MessageData msgData)
	{
		// Taken so that adding here cannot interleave with Update processing and clearing the same
		// list.
		lock (newMessage) 
		{
            newMessage.Add(msgData);
        }
	}
	
	public void showGlobal()
	{
		isRoomGlobal = true;
		panelGlobal.gameObject.SetActive(true);
		panelClub.gameObject.SetActive(false);
	}

	public void showClub()
	{
		isRoomGlobal = false;
		panelGlobal.gameObject.SetActive(false);
		panelClub.gameObject.SetActive(true);
	}

	/// <summary>
	/// The bars sit above the rows, so while they show, both containers move from y 252 down to
	/// 170, a shift of 82 units.
	/// </summary>
	public void showReconnect(bool show)
	{
		chatReconnectGlobal.SetActive(show);
		chatReconnectClub.SetActive(show);

		Vector3 pos;
		if(show)
		{
			pos = new Vector3(-4, 170, 0);
		}
		else
		{
			pos = new Vector3(-4, 252, 0);
		}
		containerGlobal.localPosition = pos;
		containerClub.localPosition = pos;
	}

	public void sendChat()
	{
		// Empty input is ignored; otherwise the text goes to the active room and the field is
		// cleared.
		if(textInput.value.Length > 0)
		{
			if(isRoomGlobal)
			{
				chatServer.chatGlobal(textInput.value);
			}
			else
			{
				chatServer.chatClub(textInput.value);
			}
			textInput.value = string.Empty;
		}
	}
	
	public void reconnect()
	{
		// Emptying both data lists makes the adjust calls below reset any filled rows to zero
		// before the server reconnects.
		dataGlobal.Clear();
		dataClub.Clear();
		posYGlobal.Clear();
		posYClub.Clear();
		
		adjustGlobal();
		adjustClub();
		
		showReconnect(false);
		chatServer.reconnect();
		checkDisconnect = true;
	}

	/// <summary>
	/// The view only grows to match the data, and shrinks only to zero. For example, 3 filled rows
	/// and 5 messages expand it by 2 and refresh every row.
	/// </summary>
	private void adjustGlobal()
	{
		if(dataGlobal.Count > scrollControlGlobal.filledContent.Count)
		{
			scrollControlGlobal.expandContentCount(dataGlobal.Count - scrollControlGlobal.filledContent.Count, true);
			scrollControlGlobal.refresh();
			readjustColliderGlobal();
		}
		else if(dataGlobal.Count == 0 && scrollControlGlobal.filledContent.Count > 0)
		{
			scrollControlGlobal.adjustContentCount(0);
		}
	}
	
	private void fillContentGlobal(GameObject content, int index)
	{
		ChatItemMessage chatContent = content.GetComponent<ChatItemMessage>();
		chatContent.setData(dataGlobal[index]);
		chatContent.refresh();
		
		// Offsets grow downward, so they are negated into local y.
		content.transform.localPosition = new Vector3(0, -posYGlobal[index], 0);
		content.transform.localScale = Vector3.one;
		content.SetActive(true);
	}
	
	private void releaseContent(GameObject content, int index)
	{
		content.SetActive(false);
	}
	
	private void readjustColliderGlobal()
	{
		// The height is the last offset plus the last row's height, with a floor of 497. For
		// example, offsets 0, 100, 210 and a last height of 90 give 300, which is raised to 497.
		// This is reached only after an expand, so both lists are non-empty.
		containerGlobal.GetComponent<UIWidget>().height = (int)Mathf.Max(497, posYGlobal[posYGlobal.Count - 1] + dataGlobal[dataGlobal.Count - 1].boxHeight);
		NGUITools.UpdateWidgetCollider(containerGlobal.GetComponent<BoxCollider>(), true);
		panelGlobal.GetComponent<UIScrollView>().UpdateScrollbars(true);
	}

	private void adjustClub()
	{
		if(dataClub.Count > scrollControlClub.filledContent.Count)
		{
			scrollControlClub.expandContentCount(dataClub.Count - scrollControlClub.filledContent.Count, true);
			scrollControlClub.refresh();
			readjustColliderClub();
		}
		else if(dataClub.Count == 0 && scrollControlClub.filledContent.Count > 0)
		{
			scrollControlClub.adjustContentCount(0);
		}
	}
	
	private void fillContentClub(GameObject content, int index)
	{
		ChatItemMessage chatContent = content.GetComponent<ChatItemMessage>();
		chatContent.setData(dataClub[index]);
		chatContent.refresh();
		
		content.transform.localPosition = new Vector3(0, -posYClub[index], 0);
		content.transform.localScale = Vector3.one;
		content.SetActive(true);
	}
	
	private void readjustColliderClub()
	{
		// Same sizing rule as the global room, using the club lists.
		containerClub.GetComponent<UIWidget>().height = (int)Mathf.Max(497, posYClub[posYClub.Count - 1] + dataClub[dataClub.Count - 1].boxHeight);
		NGUITools.UpdateWidgetCollider(containerClub.GetComponent<BoxCollider>(), true);
		panelClub.GetComponent<UIScrollView>().UpdateScrollbars(true);
	}

	private char chatValidate(string text, int charIndex, char addedChar)
	{
		// Only printable ASCII from space to tilde is accepted; returning '\0' makes the input
		// drop the character.
		if (addedChar >= ' ' && addedChar <= '~')
		{
			return addedChar;
		}
		return '\0';
	}
	
	/// <summary>
	/// The flags let a batch with many messages in one room recompute offsets and the view only
	/// once for that room.
	/// </summary>
	private void checkMessage(List<ChatServer.MessageData> messageQueue)
	{
		var count = messageQueue.Count;
		var global = false;
		var club = false;
		for(int i = 0; i < count; ++i)
		{
			var msg = messageQueue[i];
	        onMessage(msg.type, msg.data);
			if(msg.type == "global")
			{
				global = true;
			}
			else if(msg.type == "club")
			{
				club = true;
			}
	    }
		
		if(global)
		{
			adjustPosY(dataGlobal, posYGlobal);
			adjustGlobal();
		}
		
		if(club)
		{
			adjustPosY(dataClub, posYClub);
			adjustClub();
		}

		Debug.Log("Check Message Completed");
	}

	private void onMessage(string type, JArray msg)
	{
		switch(type)
		{
		case "global":
			ChatData g_data = new ChatData();
			g_data.type = type;
			// The array holds date, name, generation, club ID and message, in that order, for both
			// chat types.
			g_data.date = (int)msg[0];
			g_data.name = (string)msg[1];
			g_data.generation = (string)msg[2];
			g_data.clubID = (string)msg[3];
			g_data.message = (string)msg[4];
			
			adjustChatData(g_data);
			
			// Newest messages go first, and the placeholder offset keeps posYGlobal the same
			// length until adjustPosY fills it.
			dataGlobal.Insert(0, g_data);
			posYGlobal.Add(0);
			Debug.Log("Global Message: " + g_data.message);
			break;
		case "club":
			ChatData c_data = new ChatData();
			c_data.type = type;
			c_data.date = (int)msg[0];
			c_data.name = (string)msg[1];
			c_data.generation = (string)msg[2];
			c_data.clubID = (string)msg[3];
			c_data.message = (string)msg[4];
			
			adjustChatData(c_data);
	
			dataClub.Insert(0, c_data);
			posYClub.Add(0);
			Debug.Log("Club Message: " + c_data.message);
			break;
		
		// Control messages are only logged and add nothing to either room.
		case "!disconnect":
			Debug.Log("Force DC Message");
			break;
		
		case "!g_disconnect":
			Debug.Log("Global DC Message");
			break;
			
		case "~duallogin":
			Debug.Log("Dual Login Message");
			break;
			
		default:
			Debug.Log("Other Message [" + type + "]:\n" + msg.ToString());
			break;
		}
	}

	private void adjustChatData(ChatData data)
	{
		// The hidden label measures the wrapped text. The row height is 73.5 plus the label
		// height, for example 73.5 + 40 = 113.5.
		dummyLabel.text = data.message;
		data.boxHeight = 73.5f;
		data.boxHeight += dummyLabel.height;
	}
	
	/// <summary>
	/// Rebuilds every offset from the heights. For example, heights 113.5 and 100 give offsets 0,
	/// 113.5 and 213.5. posYList must be at least as long as dataList.
	/// </summary>
	private void adjustPosY(List<ChatData> dataList, List<float> posYList)
	{
		posYList[0] = 0;
		for(int i = 1; i < dataList.Count; ++i)
		{
			posYList[i] = posYList[i - 1] + dataList[i - 1].boxHeight;
		}
	}
}
