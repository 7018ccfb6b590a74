/*
 * Draws a compact card from the base snapshot: rank frames, header and border colors, element
 * icon, name, art, and the names of its non-zero stats. Stat labels are held in six groups, where
 * group i holds i+1 labels. InitFind stores all of them end to end in one flat array using
 * triangular offsets, and refresh shows only the group whose size equals the number of non-zero
 * stats. There is no init flag here, so refresh only needs a card to be set.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SkillCardDetailMatch : SkillCardDetailBase
{
    public GameObject rankObject35;
    public GameObject rankObject6;
    public GameObject rankObject7;

    public UISprite bgHeader;

    public UISprite elementSprite;
    public UITextureSwitcher imageTexture;

    public UILabel nameLabel;
    public List<GameObject> rankObjects;
    public UITexture bgBorder;

	/// <summary>
	/// Flat label store; group i starts at getTriangularValue(i), matching the index example in
	/// refresh.
	/// </summary>
	public UILabel[] statsLabel;
	/// <summary>
	/// One root object per group size; index i is the group for i+1 stats.
	/// </summary>
	public GameObject[] statsBlock;
	
    [ContextMenu("InitFind")]
    public void InitFind()
    {
        rankObject35 = transform.Find("Block Frame Rank 3-5").gameObject;
        rankObject6 = transform.Find("Block Frame Rank 6").gameObject;
        rankObject7 = transform.Find("Block Frame Rank 7").gameObject;

        Transform blockBg = transform.Find("Block Card Border");
        bgHeader = blockBg.Find("Block Header").GetComponent<UISprite>();

        Transform blockContent = transform.Find("Content");

        Transform containerRank = blockContent.Find("Container Rank");
        rankObjects = new List<GameObject>();

        for (int x = 1; x <= 7; x++)
        {
            rankObjects.Add(containerRank.Find("Rank " + x).gameObject);
        }

        elementSprite = blockContent.Find("Icon Element Card").GetComponent<UISprite>();
        imageTexture = blockContent.Find("Image Large Card").GetComponent<UITextureSwitcher>();

        nameLabel = blockContent.Find("Label Card Name").GetComponent<UILabel>();

        bgBorder = blockBg.Find("Block Border").GetComponent<UITexture>();

		//Initialize the stats labels and stat block
		statsLabel = new UILabel[getTriangularValue(6)];
		statsBlock = new GameObject[6];
		Transform statContainer = blockContent.Find("Container Block Stats");
		// Group "Group n Stat" for n = i+1 holds children "Label Stat 1" to "Label Stat n", each
		// with a "Label Stats" child that is the label used.
		for(int i = 0; i < 6; i++)
		{
			int numStats = i + 1;
			Transform theBlockTransform = statContainer.Find("Group " + (numStats) + " Stat");
			statsBlock[i] = theBlockTransform.gameObject;

			for(int j = 0; j < numStats ; j++)
			{
				statsLabel[getTriangularValue(i) + j] = theBlockTransform.Find("Label Stat "+(j+1)).Find("Label Stats").GetComponent<UILabel>();
			}
		}
    }

    [ContextMenu("Transfer to UtilLocalizer")]
    public void TransferUtilLocalizer()
    {
        nameLabel.registerToUtilLocalizer();

        foreach(var label in statsLabel)
        {
            label.registerToUtilLocalizer();
        }
    }

    void OnEnable()
    {
        refresh();
    }

    /// <summary>
    /// Wrapper so InitFind and refresh compute group offsets with the same helper.
    /// </summary>
    int getTriangularValue(int n)
    {
        return UtilGeneral.GetTriangularValue(n);
    }

    /// <summary>
    /// Only the system-card overload is overridden, and it just calls the base; the other overloads
    /// are inherited unchanged.
    /// </summary>
    public override void setCard(BaseSystemCard systemCard)
    {
        base.setCard(systemCard);
    }

    public void refresh()
    {
        if (card == null)
        {
            return;
        }

        string itemID = card.itemID;
        string cardName = card.name;
        string cardElement = card.element;
        int rank = card.rank;
        BaseStats stats = card.totalStats;

        rankObject35.SetActive(rank >= 3 && rank <= 5);
        rankObject6.SetActive(rank == 6);
        rankObject7.SetActive(rank == 7);

        Color borderColor = getBorderColor();
        Color headerColor = getHeaderColor();

        bgHeader.color = headerColor;

        elementSprite.spriteName = string.Format("card_icon_element_{0}", cardElement);
        nameLabel.text = cardName;

        for (int x = 0; x < rankObjects.Count; x++)
        {
            rankObjects[x].SetActive(x < rank);
        }

        imageTexture.loadTexture(string.Format("card_large_{0}", itemID));

        // Collects names of stats with non-zero values in StatString order; this view shows the
        // names only, not the values.
        string[] statStrings = BaseStats.StatString;
        List<string> validStats = new List<string>();
        for(int i = 0 ; i < statStrings.Length; i++)
        {
            string statString = statStrings[i];
            if (stats[statString] != 0)
            {
                validStats.Add(statString);
            }
        }

        int numHasStat = validStats.Count;

        // With no non-zero stats, numHasStat-1 is -1, so every group is hidden.
        for(int m = 0; m < 6; m++)
		{
			//block index is one less than the stat count ( ie 4 stats block 3, 1 stat block 0...etc)
			if(m == numHasStat - 1)
				statsBlock[m].SetActive(true);
			else
				statsBlock[m].SetActive(false);

		}

        //let set all the stats
        for(int i = 0; i < validStats.Count ;i++)
        {
			// Group numHasStat starts at T(numHasStat-1); e.g. 3
			// stats read indices 3, 4, 5.
			UILabel theLabel = statsLabel[getTriangularValue(numHasStat - 1) + i];
            string theStat = validStats[i];
            theLabel.text = theStat;
        }
        // The border is a texture here, not sprites, and it gets the same element color or the
        // white fallback.
        bgBorder.color = borderColor;
    }
}
