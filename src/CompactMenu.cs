/*
 * Slide-out side panel holding a profile view and a chat view. A SpringPosition animates
 * containerContent between posShow and posHide, and Update clamps its x into that range every
 * frame so dragging cannot move it past either end. Tapping a toggle opens the requested view or
 * closes whichever one is open. The drag handlers wait one frame and, unless a tap was registered,
 * snap the panel open or closed based on where it was released. isProfile and isChat track the
 * open view, and isClick tells the drag handlers a tap already handled the input.
 */
using UnityEngine;
using System.Collections;

public class CompactMenu : MonoBehaviour
{
	public GameObject containerContent;
	public GameObject containerButton;
	public GameObject btnChat;
	public GameObject btnProfile;
	
	public CompactMenuProfile containerProfile;
	public CompactMenuChat containerChat;
	public GameObject colliderObj;
	
	public SpringPosition springPosition;
	public UIPlaySound playSound;
	
	bool isProfile;
	bool isChat;
	
	Vector3 posShow;
	Vector3 posHide;
	
	bool isClick;
   
	
	void Start()
	{
		isProfile = false;
		isChat = false;
		
		// posShow is the left, open end (-233) and posHide the right, closed end (195). Update's
		// clamp relies on posShow.x being the smaller value.
		posShow = new Vector3(-233,0);
		posHide = new Vector3(195,0);

        // The chat button is removed entirely when UtilUrlGetter.UseTargetIPv6 is set.
        if (UtilUrlGetter.UseTargetIPv6)
        {
            btnChat.SetActive(false);
        }
	}
	
	void Update()
	{
		Vector3 temp = containerContent.transform.localPosition;
		temp.x = Mathf.Clamp(temp.x, posShow.x, posHide.x);
		containerContent.transform.localPosition = temp;	
	}
	
	/// <summary>
	/// With play false, the views and collider switch without moving the panel, playing sound or
	/// changing state. activeProfile uses this form.
	/// </summary>
	void showProfile(bool play)
	{
		if(play)
		{
			springPosition.target = posShow;
			springPosition.enabled = true;
			playSound.Play();
			isProfile = true;
			isChat = false;
		}
		
		colliderObj.SetActive(true);
		containerProfile.gameObject.SetActive(true);
		containerChat.gameObject.SetActive(false);
	}
	
	void showChat(bool play)
	{
		if(play)
		{
			springPosition.target = posShow;
			springPosition.enabled = true;
			playSound.Play();
			isProfile = false;
			isChat = true;
		}
		
		colliderObj.SetActive(true);
		containerProfile.gameObject.SetActive(false);
		containerChat.gameObject.SetActive(true);
	}
	
	public void hide()
	{
		springPosition.target = posHide;
		springPosition.enabled = true;
		
		isProfile = false;
		isChat = false;
		
		colliderObj.SetActive(false);
		containerProfile.gameObject.SetActive(false);
		containerChat.gameObject.SetActive(false);
		playSound.Play();
		
	}
	
	public void toggleProfile()
	{
		isClick = true;
		// Any open view closes the panel, so pressing profile while chat is open closes it rather
		// than switching views.
		if(isProfile || isChat)
		{
			hide();
		}
		else
		{
			isProfile = true;
			isChat = false;
			showProfile(true);
		}
	}
	
	public void toggleChat()
	{
		isClick = true;
		if(isChat || isProfile)
		{
			hide();
		}
		else
		{
			isProfile = false;
			isChat = true;
			showChat(true);
		}
	}
	
	public void activeProfile()
	{
		// The active button is reparented into the sliding content so it moves with the panel, and
		// the other button goes back to the static button container.
		btnProfile.transform.parent = containerContent.transform;
		btnChat.transform.parent = containerButton.transform;
		
		// Views switch only when chat is not already open. isClick is cleared so the drag handler
		// that follows can decide open or closed.
		if(!isChat)
		{
			isClick = false;
			showProfile(false);
		}
	}
	
	public void activeChat()
	{
		btnChat.transform.parent = containerContent.transform;
		btnProfile.transform.parent = containerButton.transform;
		if(!isProfile)
		{
			isClick = false;
			showChat(false);
		}
	}
	
	public void onProfileDrag()
	{
		StartCoroutine(waitProfileDrag());
	}
	
	IEnumerator waitProfileDrag()
	{
		// Waits one frame so a tap handled in the same frame has already set isClick before it is
		// checked.
		yield return null;
		
		if(!isClick)
		{
			float xPos = containerContent.transform.localPosition.x;
			// The threshold is -19: releasing at x = -50 snaps open, while releasing at 0 hides
			// the panel.
			if(xPos < -19)
			{
				springPosition.target = posShow;	
				showProfile(true);
			}
			else
			{
				hide();	
			}
				
			springPosition.enabled = true;
		}
	}
	
	public void onChatDrag()
	{
		StartCoroutine(waitChatDrag());
	}
	
	IEnumerator waitChatDrag()
	{
		yield return null;
		
		if(!isClick)
		{
			float xPos = containerContent.transform.localPosition.x;
			// Same -19 threshold as the profile drag, but this opens the chat view.
			if(xPos < -19)
			{	
				springPosition.target = posShow;
				showChat(true);
			}
			else
			{
				hide();	
			}
				
			springPosition.enabled = true;
		}
	}
	
	public void showProfileExpand(){
		// Opens the full profile as a separate popup prefab rather than inside this panel.
		UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Profile - Root");
	}
}
