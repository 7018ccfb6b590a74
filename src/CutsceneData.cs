/*
 * Parses five JSON lists of cutscene data and answers lookups against them. These cover whether a
 * scene code is 2D or 3D, which 2D entry or 3D conversion entry applies to a scene, and which base
 * 3D sequence has a given index. The 2D and 3D conversion lookups walk their lists in stored
 * order. They take the first entry that contains the scene code, passes isValid, and either
 * matches the current user or the user's side or is marked general. A generator seeded at
 * construction picks players in getAvailablePlayer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class CutsceneData {
    
    private List<int> scene3dList;
    private List<BaseCutsceneData.BaseData3D> scene3dBase;
    private List<BaseCutsceneData.ConvertData3D> scene3dConvert;
    private List<int> scene2dList;
    private List<BaseCutsceneData.Data2D> scene2dData;
    private FSRandom random;

    public CutsceneData(string list3d, string base3d, string convert3d, string list2d, string data2d, int randomSeed) {
        this.scene3dList = JsonConvert.DeserializeObject<List<int>>(list3d);
        this.scene3dBase = JsonConvert.DeserializeObject<List<BaseCutsceneData.BaseData3D>>(base3d);
        this.scene3dConvert = JsonConvert.DeserializeObject<List<BaseCutsceneData.ConvertData3D>>(convert3d);
        this.scene2dList = JsonConvert.DeserializeObject<List<int>>(list2d);
        this.scene2dData = JsonConvert.DeserializeObject<List<BaseCutsceneData.Data2D>>(data2d);
        this.random = UtilRandomizer.GetNewFSRandomInstance(randomSeed, 0);
    }

    /// <summary>
    /// Considers the 16 member slots of the chosen side; memberIndex maps a member to a lineup
    /// position, and positions 0 to 10 are looked up in the formation's role strings.
    /// </summary>
    public int getAvailablePlayer(MatchData data, string role, bool[] availablePlayer, bool isHome) {
        List<int> validPlayer = new List<int>();
        int[] memberIndex = null;
        string[] roleStr = null;

        if (isHome) {
            memberIndex = data.memberIndexHome;
            roleStr = UtilCompetition.GetRoleStrings(data.clubHome.formation);
        }
        else {
            memberIndex = data.memberIndexAway;
            roleStr = UtilCompetition.GetRoleStrings(data.clubAway.formation);
        }

        for (int i = 0; i < 16; i++) {
            if (availablePlayer[i]) {
                int lineupIndex = memberIndex[i];
                if (lineupIndex >= 0 && lineupIndex < 11 && roleStr[lineupIndex].Equals(role)) {
                    validPlayer.Add(i);
                }
            }
        }
        // With no available member in the requested role, any available member at lineup position
        // 1 to 10 qualifies instead.
        if (validPlayer.Count == 0) {
            for (int i = 0; i < 16; i++) {
                if (availablePlayer[i]) {
                    int lineupIndex = memberIndex[i];
                    if (lineupIndex > 0 && lineupIndex < 11) {
                        validPlayer.Add(i);
                    }
                }
            }
        }

        // The index comes from the generator shared by all calls, with bounds 0 and Count - 1.
        return validPlayer[this.random.next(0, validPlayer.Count - 1)];
    }

    public bool is2DScene(int sceneCode) {
        return this.scene2dList.Contains(sceneCode);
    }

    public bool is3DScene(int sceneCode) {
        return this.scene3dList.Contains(sceneCode);
    }

    /// <summary>
    /// Entries that pass the scene and validity checks but match neither the user, the side nor
    /// general are skipped, and the search goes on; data2d stays null when no entry matches.
    /// </summary>
    public void getData2D(int sceneCode, string[] sceneData, MatchData data, out BaseCutsceneData.Data2D data2d) {
        data2d = null;

        foreach (BaseCutsceneData.Data2D temp in this.scene2dData) {
            if (temp.sceneIndexes.Contains(sceneCode) && temp.isValid(sceneData, data.userId)) {
                if (temp.userDataIndex != -1 && sceneData[temp.userDataIndex].Equals(data.userId)) {
                    data2d = temp;
                    return;
                }
                if (temp.clubDataIndex != -1)
                {
                    if (temp.clubDataType.Equals(data.personalLineup) || sceneData[temp.clubDataIndex].Equals(data.personalLineup)) {
                        data2d = temp;
                        return;
                    }
                }
                if (temp.general) {
                    data2d = temp;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Returns 0 for the home side, 1 for away, 2 for a general entry whose side cannot be worked
    /// out, and -1 with a null output when nothing matches.
    /// </summary>
    public int getConvertData3D(int sceneCode, string[] sceneData, MatchData data, out BaseCutsceneData.ConvertData3D convertData) {
        foreach (BaseCutsceneData.ConvertData3D temp in this.scene3dConvert) {
            if (temp.sceneIndexes.Contains(sceneCode) && temp.isValid(sceneData, data.userId)) {
                // A user or club match only returns when personalLineup is HOME or AWAY; otherwise
                // the remaining checks and later entries are still tried.
                if (temp.userDataIndex != -1 && sceneData[temp.userDataIndex].Equals(data.userId)) {
                    convertData = temp;
                    if (data.personalLineup.Equals("HOME")) {
                        return 0;
                    }
                    else if (data.personalLineup.Equals("AWAY")) {
                        return 1;
                    }
                }
                if (temp.clubDataIndex != -1)
                {
                    if (temp.clubDataType.Equals(data.personalLineup) || sceneData[temp.clubDataIndex].Equals(data.personalLineup)) {
                        convertData = temp;
                        if (data.personalLineup.Equals("HOME")) {
                            return 0;
                        }
                        else if (data.personalLineup.Equals("AWAY")) {
                            return 1;
                        }
                    }
                }
                // A general entry takes its side from whichever lineup contains the user id in the
                // scene data, then from a HOME or AWAY club value.
                if (temp.general) {
                    convertData = temp;
                    if (temp.userDataIndex != -1) {
                        string userId = sceneData[temp.userDataIndex];
                        if (data.lineupHome.Contains(userId)) {
                            return 0;
                        }
                        if (data.lineupAway.Contains(userId)) {
                            return 1;
                        }
                    }
                    if (temp.clubDataIndex != -1) {
                        string clubData = sceneData[temp.clubDataIndex];
                        if (clubData.Equals("HOME")) {
                            return 0;
                        }
                        if (clubData.Equals("AWAY")) {
                            return 1;
                        }
                    }
                    return 2;
                }
            }
        }
        convertData = null;
        return -1;
    }

    /// <summary>
    /// Returns the first base entry with this sequence index, or null if there is none.
    /// </summary>
    public BaseCutsceneData.BaseData3D getSequenceData3D(int sequenceIndex) {
        foreach (BaseCutsceneData.BaseData3D temp in this.scene3dBase) {
            if (temp.sequenceIndex == sequenceIndex) {
                return temp;
            }
        }
        return null;
    }
}
