/*
 * Replays a recorded quest challenge offline and checks whether the random operands it produces
 * match the recorded ones. It passes startupContentBytes through UtilGzip.GetPlainText, parses the
 * result as JSON and loads it into the system singletons. It then reads three JSON lines from
 * tokenText: the random token, the challenger's character data and the action request. From these
 * it builds VS data for the player and for the quest's NPC, and seeds one FSRandom shared by the
 * whole replay. For each recorded turn it calls the BaseChallengeSimulator helpers in a fixed
 * order, logs stamina and operands, and warns when the operands differ.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

    public class DebugChallengeSimulator : MonoBehaviour {
        /// <summary>
        /// Shape of the "act_data" object. quest_id selects the quest, and turn_actions holds one
        /// recorded entry per turn with its used skills, action type and reference op_rands.
        /// </summary>
        public class QuestChallengeRequest : ActionRequest.ActData {
            public string quest_id;
            public List<BaseChallengeSimulator.ActionData> turn_actions;
        }

        public TextAsset tokenText;
        public TextAsset startupContentBytes;

        private void Start() {
            this.testScript();
        }

        public void testScript() {
            // The decoded text must be a JSON object holding the keys read below. A missing key
            // gives a null token to the matching sync call.
            JObject __result = JsonConvert.DeserializeObject<JObject>(UtilGzip.GetPlainText(this.startupContentBytes.bytes));

            // These syncs must run first, because the quest lookup, the NPC lookup and
            // config.confActivity.challenge all read the singletons filled here.
            SystemConfig.GetInstance().syncSystemConfigWithJSON(__result["configgamepublic"]);
            SystemConfig.GetInstance().syncConfigStartupWithJToken(__result["configstartup"]);
            SystemConfig.GetInstance().syncLimitedPackageData(__result["limitedpackage"]);
            SystemConsumable.GetInstance().syncSystemConsumableWithJSON(__result["gameconsumables"]);
            SystemEquipment.GetInstance().syncSystemEquipmentWithJSON(__result["gameequipments"]);
            SystemCard.GetInstance().syncSystemCardWithJSON(__result["cards"]);
            SystemToken.GetInstance().syncSystemTokensWithJSON(__result["tokens"]);
            SystemQuest.GetInstance().syncSystemQuestDataWithJSON(__result["questdata"]);
            SystemQuest.GetInstance().syncSystemQuestCityDataWithJSON(__result["questcitydata"]);
            SystemNPCData.GetInstance().syncSystemNPCDataWithJSON(__result["npcdata"]);
        SystemCutsceneData.GetInstance().syncSystemCutsceneWithJSON(__result["questcutscene"]);

            String[] __strArray = this.tokenText.text.Split(new char[] {'\n'});
            JToken __tokenData = JsonConvert.DeserializeObject<JToken>(__strArray[0]);
            JToken __challengerData = JsonConvert.DeserializeObject<JToken>(__strArray[1]);
            JToken __actData = JsonConvert.DeserializeObject<JToken>(__strArray[2]);

            BaseUserSelf __selfUserData = new BaseUserSelf();
            __selfUserData.syncDataWithJSON("chardata", __challengerData);
            __selfUserData.condition++;
            QuestChallengeRequest __request = __actData["act_data"].ToObject<QuestChallengeRequest>();
            BaseSystemQuestData __queData = SystemQuest.GetInstance().getSystemQuestDataById(__request.quest_id);
            // Only the first condition of the quest is read. Its subcond must hold string values
            // under "challenge" and "npc_id", otherwise the lookups or casts below throw.
            Dictionary<string, object> __questConditionData = __queData.conditions[0].subcond;
            String __challengeTypeCode = (String)__questConditionData["challenge"];
            String __npcIdStr = (String)__questConditionData["npc_id"];
            BaseUserNpc __conditionNPCData = SystemNPCData.GetInstance().getSystemNPCDataById(__npcIdStr);

            BaseSystemConfig.ActivityChallenge __conf = SystemConfig.GetInstance().config.confActivity.challenge;
            // Stays null if no category code equals the challenge type, and is then passed on as
            // null to Helper_GetVSData.
            Dictionary<String, BaseSystemConfig.ChallengeActionData> __actionData = null;
            foreach (BaseSystemConfig.ChallengeCategories __categoryData in __conf.categories) {
                if (__categoryData.code.Equals(__challengeTypeCode)) {
                    __actionData = __categoryData.actions;
                    break;
                }
            }

            // Built from randData.seed and randStart of the token line, so the replay starts from
            // the recorded random state before any draws are made.
            FSRandom __rand = new FSRandom((int)__tokenData["randData"]["seed"], (int)__tokenData["randStart"]);

            // The two calls differ only in the subject and the final flag: false for the player's
            // data, true for the NPC's.
            BaseChallengeSimulator.VSData __vsSelf = BaseChallengeSimulator.Helper_GetVSData(__selfUserData, __conf, __actionData, false);
            BaseChallengeSimulator.VSData __vsDummy = BaseChallengeSimulator.Helper_GetVSData(__conditionNPCData, __conf, __actionData, true);

            String __finalText = String.Empty;
            Int32 __skillChance = 0;

            foreach (BaseChallengeSimulator.ActionData __actRecord in __request.turn_actions) {
                // A fresh record for each turn collects the op_rands generated in that turn, so
                // they can be compared with __actRecord.
                BaseChallengeSimulator.ActionData __turnRecord = new BaseChallengeSimulator.ActionData();
                BaseChallengeSimulator.Helper_ResetTurnBeginningData(__vsDummy, __conf);
                BaseChallengeSimulator.Helper_ResetTurnBeginningData(__vsSelf, __conf);

                // Per turn the opponent's skills run before the challenger's recorded skills, then
                // actions, weakness mods and costs follow, with the opponent first in each pair.
                // Several of these calls take the shared __rand, so this order decides which
                // values each one draws.
                BaseChallengeSimulator.Helper_ChooseOpponentUsedSkills(__vsDummy, __vsSelf, __rand, __turnRecord, __conf);
                foreach (BaseSystemEquipment.SkillData __skill_tmp in __vsDummy.turnUsedSkills) {
                    BaseChallengeSimulator.Helper_ApplySkill(__vsDummy, __vsSelf, __rand, __turnRecord, __conf
                        , __skill_tmp, ref __finalText, ref __skillChance);
                }

                foreach (int __skillId in __actRecord.used_skills) {
                    // Recorded skill ids are used directly as the index into __vsSelf.skills.
                    BaseSystemEquipment.SkillData __skill_tmp = __vsSelf.skills[__skillId];
                    BaseChallengeSimulator.Helper_ChooseChallengerSkill(__vsSelf, __turnRecord, __skill_tmp);
                    BaseChallengeSimulator.Helper_ApplySkill(__vsSelf, __vsDummy, __rand, __turnRecord, __conf
                        , __skill_tmp, ref __finalText, ref __skillChance);
                }

                BaseChallengeSimulator.Helper_ChooseChallengerAction(__vsSelf, __turnRecord, __actRecord.act_type);
                BaseChallengeSimulator.Helper_ChooseOpponentAction(__vsDummy, __rand, __turnRecord, __conf);

                BaseChallengeSimulator.Helper_ApplyActionWeaknessMod(__vsDummy, __vsSelf, __conf);
                BaseChallengeSimulator.Helper_ApplyActionWeaknessMod(__vsSelf, __vsDummy, __conf);

                BaseChallengeSimulator.Helper_ApplyStaminaAndDamageCosts(__vsDummy, __vsSelf);
                BaseChallengeSimulator.Helper_ApplyStaminaAndDamageCosts(__vsSelf, __vsDummy);

                Debug.Log("End Turn Stamina : [" + __vsSelf.currStamina + "]-[" + __vsDummy.currStamina + "]");
                Debug.Log("oprands generated: " + JsonConvert.SerializeObject(__turnRecord.op_rands));
                Debug.Log("oprands reference: " + JsonConvert.SerializeObject(__actRecord.op_rands));
                // The operands match only if the counts are equal and every element is equal at
                // the same position. For example, [3,7] against [3,8] fails at index 1. A mismatch
                // only logs a warning, and the replay goes on with the next turn.
                bool __result2 = __turnRecord.op_rands.Count == __actRecord.op_rands.Count;
                if (__result2) {
                    for (int __i = 0; __i < __turnRecord.op_rands.Count; ++__i) {
                        if (__turnRecord.op_rands[__i] != __actRecord.op_rands[__i]) {
                            __result2 = false;
                            break;
                        }
                    }
                }
                if (!__result2) {
                    Debug.LogWarning("Different oprands!");
                }

                Debug.Log("===========================================");
            }
        }
    }
