using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// Applies a training on the device, reports the choices to the server and returns a result whose
/// error is "#0" on success.
/// </summary>
public class TrainingAction {
	// static variable in C#, and the way to use it is /class_name/./class_property/
	private static TrainingAction Instance;
	

    private BaseSystemConfig.ActivityTraining trainingConf;
    private UserSelf user;


    public TrainingAction() {
		trainingConf = SystemConfig.GetInstance().config.confActivity.training;
        user = UserSelf.GetInstance();
    }


    ////////////////////////////////////  Singleton method declaration /////////////////////////////////

    /**
	 * Get the single instance of the training action. Made as "Singleton" class for convenience.
	 * 
	 * @return the training action instance
	 */
    public static TrainingAction GetInstance() {
		if (Instance == null) {
			Instance = new TrainingAction();
		}
		return Instance;
	}

	/** explicitly setting the instance to null */
    public static void Destroy() {
		Instance = null;
	}

    ///////////////////////////////////// Training Processes  /////////////////////////////////////////

    public JObject doTrainStats(string trainingType, string trainingLoad) {

        // Cost is checked first. If it is not met, nothing changes and the result holds the needed
        // cost and an error code.
        JObject returnJSON = new JObject();
        // statIdx[0] is the picked stat's index and statIdx[1] the picked weather's. Each stays 0
        // when there is only one option. Both are sent to the server.
        int[] statIdx = new int[2];             // this will be used to track changes when randomization happen
        
        int now = UtilTime.GetCurrentTimestamp();
        BaseSystemConfig.TrainingData traintype = trainingConf.trainlist[trainingType];
        BaseSystemConfig.TrainingWorkload trainload = trainingConf.workload[trainingLoad];
        BaseSystemConfig.TrainingWeather trainweather = trainingConf.weather[user.training.trainWeather];

        // A time training only extends a running one; without one nothing is paid or changed.
        if (traintype.type.Equals("time") && user.getTrainingData(now).trainExpire == 0) {
            returnJSON["error"] = "$traintype";
            return returnJSON;
        }

        /* TRAIN TYPE : cost validation/assignment */
        bool isPremium = traintype.premium;
        if(isPremium){      // premium : cost gold
            int cost = traintype.cost;
            if (cost > user.gold) {
                returnJSON["cost_gold"] = cost;
                returnJSON["error"] = "#7002";
                return returnJSON;
            }
            user.modifyGold(-cost, "Training");
        } else {            // trivial : cost energy
            int cost = traintype.cost;
            if (cost > user.energy) {
                returnJSON["cost_energy"] = cost;
                returnJSON["error"] = "$energy";
                return returnJSON;
            }
            user.modifyEnergy(-cost);
        }

        /* WORKLOAD TYPE : gaining/reducing condition */
        int condModifier = trainload.cond + trainweather.cond;
        BaseSystemConfig.ConfigEnergy conditionConf = SystemConfig.GetInstance().config.confCondition;
        int deltaMaxCond = conditionConf.max - user.condition;
        int deltaMinCond = conditionConf.min - user.condition;
        // Keeps condition within min..max. With max 100, condition 95 and a +10 modifier, only +5
        // is applied. With min 0, condition 3 and -8, only -3 is applied.
        condModifier  = Mathf.Clamp(condModifier, (deltaMinCond), (deltaMaxCond));
        user.modifyCondition(condModifier);

        /* TRAINING */
        // setting training value to user's training instance
        BaseUser.UserTraining userTrainData = user.getTrainingData(now);
        String chosenStat = string.Empty;
        int trainingGains = 0;
        int trainTime = trainload.extend;

        if (traintype.type.Equals("stat")) {
            /* if it's a "stat" type of training, it doesn't gives an extended time */
            int trainableStatLeft = user.trainPoints - userTrainData.trainProgress;
            // trainPoints caps the total stat gain. When none are left, the cost is still paid and
            // the time is still extended.
            if(trainableStatLeft > 0) {
                List<string> trainableStats = new List<string>();
                trainableStats.AddRange(traintype.stat);
                BaseStats baseStat   = user.getBaseStats(now);
                int baseStatsLimit   = user.getBaseStatsLimit();

                // randomize training stat by unwanted stat ( reaching maximum stat value )
                if (trainableStats.Count > 0) {
                    // Walks backwards so RemoveAt does not skip the next entry.
                    for (int i = trainableStats.Count - 1; i >= 0; i--) {
                        string stat = trainableStats[i];
                        if (baseStat[stat] >= baseStatsLimit)
                            trainableStats.RemoveAt(i);
                    }

                    // Check for trainable stat, and randomize, if any
                    if (trainableStats.Count > 0) {
                        int statCount = trainableStats.Count;
                        if (statCount == 1)
                            chosenStat = trainableStats[0];
                        else {
                            int selected = UtilRandomizer.GetInstance().mainRandomizer.next(0, statCount - 1);
                            chosenStat = trainableStats[selected];
                            statIdx[0] = selected;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(chosenStat)) {
                    int leftover = baseStatsLimit - baseStat[chosenStat];
                    int potentialGain = trainload.potential;
                    // Gain is the smallest of room to the limit, workload potential and points
                    // left. With limit 100, stat 96, potential 10 and 7 points left, the gain is
                    // 4.
                    trainingGains       = Mathf.Min(new int[] { leftover, potentialGain, trainableStatLeft });

                    // ADDING STAT VALUES
                    baseStat[chosenStat] += trainingGains;
                    user.baseStats = baseStat;
                    user.recPos = user.getRecPos();
                    userTrainData.trainProgress += trainingGains;
                }
            } 

            /* if training process yield zero result, no gains nor losses, just the cost */
        } else if (traintype.type.Equals("time")) {
            /* if it's a "time" type of training, provide an extended training time */
            trainTime += traintype.value;
        }

        // With no training running, expiry starts from now. extend is in minutes, so 30 adds 1800
        // seconds.
        if (userTrainData.trainExpire == 0) {
            userTrainData.trainExpire = now;
        }
        userTrainData.trainExpire += (trainTime * 60);
        userTrainData.trainLast = now;
        userTrainData.trainCount     += 1;

        // randomize weather once the training count is reached
        int countWeather = trainweather.count;
        // Weather is re-rolled once trainCount reaches the current weather's count. With only one
        // weather, the count keeps growing and this passes every time.
        if (userTrainData.trainCount >= countWeather) {
            List<string> trainweather_list = new List<string>(trainingConf.weather.Keys);
            int weatherCount = trainweather_list.Count;
            if (weatherCount == 1)
                userTrainData.trainWeather = trainweather_list[0];
            else {
                int selected = UtilRandomizer.GetInstance().mainRandomizer.next(0, weatherCount - 1);
                userTrainData.trainWeather = trainweather_list[selected];
                userTrainData.trainCount = 0;               // only resest it if it actually change, 
                statIdx[1] = selected;
            }            
        }

        // return the value back
        user.training = userTrainData;

        // spirit boost for training
        user.modifySpirit(user.getSpiritIncrAmount("profile.dotrainstats"));

        ChallengeDataGetter.GetInstance().invalidateRefreshTime();

        // send to server
        ProfileRequestHandler.DoTrainStats(trainingType, trainingLoad, statIdx, chosenStat, isPremium);
        UserPersistence.GetInstance().tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_TRAIN_CHARACTER);

        // Set the parameters in JObject to distribute
        returnJSON["error"]         = "#0";
        returnJSON["trainedstat"]   = chosenStat;
        returnJSON["statinc"]       = trainingGains;
        returnJSON["extend"]        = trainTime;

        return returnJSON;
    }
}
