/*
 * Recycles a pool of row objects for a vertical list of fixed-height rows, keeping filled only the
 * slots near the panel's clip offset. filledContent holds one slot per logical row: null means
 * empty, and a filled slot holds a pooled object that fillContent set up for that index.
 * releaseContent and a return to contentPool undo a fill. adjustView is the step that moves
 * objects between pool and slots, so call it after scrolling or changing counts; the other methods
 * only reserve slots or re-run the callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilScrollViewCustom
{
	public delegate void ContentFunction (GameObject content, int index);
	public delegate void AddedFunction ();
	
	private int contentMiddleBound;
	private int contentUpperBound;
	private int contentLowerBound;
	
	private UIPanel mPanel;
	private int contentHeight;
	
	private List<GameObject> contentPool;
	private ContentFunction releaseContent;
	private ContentFunction fillContent;
	private AddedFunction addedFunction;
	
	public List<GameObject> filledContent;
	
	public UtilScrollViewCustom(UIPanel panel, int contentCount, int boundSize, int height, List<GameObject> pool, ContentFunction release, ContentFunction fill)
	{
		mPanel = panel;
		contentMiddleBound = boundSize;
		contentUpperBound = boundSize;
		contentLowerBound = boundSize;
		contentHeight = height;
		contentPool = pool;
		
		releaseContent = release;
		fillContent = fill;
		
		filledContent = new List<GameObject>();
		for(int a=0; a<contentCount; a++)
		{
			filledContent.Add(null);
		}
	}
	
	/// <summary>
	/// Only appends empty slots and leaves existing fills in place; without adjust, nothing is
	/// loaded until the next adjustView.
	/// </summary>
	public void expandContentCount(int count, bool adjust)
	{
		//reserve slot
		for(int a=0; a<count; a++)
		{
			filledContent.Add(null);
		}
		
		if(adjust)
		{
			adjustView();
		}
	}
	
	/// <summary>
	/// Every filled slot is released back into the pool before the list is rebuilt at newCount
	/// empty slots and reloaded.
	/// </summary>
	public void adjustContentCount(int newCount)
	{
		//remove fill
		for(int a=0; a<filledContent.Count; a++)
		{
			if(filledContent[a] != null)
			{
				releaseContent(filledContent[a], a);
				contentPool.Add(filledContent[a]);
			}
		}
		filledContent.Clear();
		
		//reserve slot
		for(int a=0; a<newCount; a++)
		{
			filledContent.Add(null);
		}
		
		adjustView();
	}
	
	/// <summary>
	/// Re-runs release then fill on each filled object in place without returning it to the pool.
	/// </summary>
	public void readjustContent()
	{
		for(int a=0; a<filledContent.Count; a++)
		{
			if(filledContent[a] != null)
			{
				releaseContent(filledContent[a], a);
				fillContent(filledContent[a], a);
			}
		}
	}
	
	/// <summary>
	/// New bounds only take effect on the next adjustView.
	/// </summary>
	public void adjustBoundSize(int middle, int upper, int lower)
	{
		contentMiddleBound = middle;
		contentUpperBound = upper;
		contentLowerBound = lower;
	}
	
	public void setAddedFunction(AddedFunction func)
	{
		addedFunction = func;
	}
	
	public void adjustView()
	{
		Vector2 offset = mPanel.clipOffset;
		
		// Example: clipOffset.y of -250 with height 100 gives floor(-2.5) = -3, so startIndex is
		// 3. A positive offset clamps to 0.
		int startIndex = Mathf.Max(0, (int)Mathf.Floor((offset.y) / contentHeight)*-1);
		// Counts rows beyond the middle bound below startIndex. For example, 20 rows, start 3 and
		// middle 5 give 12.
		int lastIndex = Mathf.Max(0, filledContent.Count - startIndex - contentMiddleBound);
		
		int index = 0;
		//remove upper content
		if(startIndex > contentUpperBound)
		{
			// Empties rows more than contentUpperBound above startIndex. With start 3 and upper 2,
			// only row 0 is freed, and index continues from 1 for loading.
			for(; index < startIndex - contentUpperBound && index < filledContent.Count; index++)
			{
				if(filledContent[index] != null)
				{
					releaseContent(filledContent[index], index);
					contentPool.Add(filledContent[index]);
					filledContent[index] = null;
				}
			}
		}
		
		int maxIndex = filledContent.Count - 1;
		//remove lower content
		if(lastIndex > contentLowerBound)
		{
			// With lastIndex 12 and lower 5, rows after 19-7=12 are freed, so maxIndex ends at 12.
			for(int a=(filledContent.Count - 1) - (lastIndex - contentLowerBound); maxIndex > a; maxIndex--)
			{
				if(filledContent[maxIndex] != null)
				{
					releaseContent(filledContent[maxIndex], maxIndex);
					contentPool.Add(filledContent[maxIndex]);
					filledContent[maxIndex] = null;
				}
			}
		}
		
		//load content
		for(; index<=maxIndex; index++)
		{
			if(filledContent[index] == null)
			{
				//refill
				filledContent[index] = contentPool[0];
				fillContent(filledContent[index], index);
				contentPool.RemoveAt(0);
			}
		}
		
		if(addedFunction != null)
		{
			addedFunction();
		}
	}
	
	public void refresh()
	{
		for(int a=0; a<filledContent.Count; a++)
		{
			if(filledContent[a] != null)
			{
				fillContent(filledContent[a], a);
			}
		}
	}
}
