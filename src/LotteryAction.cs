/*
 * Checks and charges the cost of a lottery machine ("Sports Lab") against the player's gold or
 * tokens, and sends the use request. useMachine charges through checkUseMachineCost before
 * sending, so the local balance is reduced before the server replies; passing reduceData false
 * only checks affordability.
 */
using System;

public class LotteryAction {
    private static LotteryAction Instance;
    private UserSelf user;

    public LotteryAction() {
        this.user = UserSelf.GetInstance();
    }

    public static LotteryAction GetInstance() {
        if (LotteryAction.Instance == null) {
            LotteryAction.Instance = new LotteryAction();
        }
        return LotteryAction.Instance;
    }

    /// <summary>
    /// Clears the singleton; the next GetInstance builds a new one that takes the current UserSelf.
    /// </summary>
    public static void Destroy() {
        LotteryAction.Instance = null;
    }

    /// <summary>
    /// Returns the check's error code without recording the intro goal or sending anything; on
    /// success it returns "#0" right after sending, before the callback runs.
    /// </summary>
    public string useMachine(BaseSystemLottery machineData, int useCount, ActionRequest.RequestCallback callback) {
        string err = checkUseMachineCost(machineData, useCount, true);
        if(err != "#0") {
            return err;
        }

        UserPersistence.GetInstance().tutorial.setIntroGoalsDone(UtilTutorial.INTRO_GOALS_USE_SPORTS_LAB);
        PremiumRequestHandler.UseSportsLab(machineData.machine, machineData.category, 
            machineData.costType.Equals("gold"), useCount, callback);

        return "#0";
    }

    /// <summary>
    /// The total is costQty times useCount: a cost of 50 used 10 times needs 500 gold, and with 400
    /// gold the result is "#7002". A cost type other than gold or token returns "#7003", the same
    /// code as too few tokens.
    /// </summary>
    public string checkUseMachineCost(BaseSystemLottery machineData, int useCount, bool reduceData) {
        int costQtyTotal = machineData.costQty * useCount;
        switch (machineData.costType) {
            case "gold":
                if (user.gold < costQtyTotal) {
                    return "#7002";
                }
                if (reduceData) {
                    this.user.modifyGold(-costQtyTotal, string.Format("Sports Lab - {0}", machineData.category));
                }

                break;
            case "token":
                if (user.getTokenAmount(machineData.costID) < costQtyTotal) {
                    return "#7003";
                }
                if (reduceData) {
                    this.user.modifyTokens(machineData.costID, -costQtyTotal);
                }
                break;
            default:
                return "#7003";
        }

        return "#0";
    }
}
