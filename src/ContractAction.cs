/*
 * Runs one round of salary negotiation with a pro club on the client side. It first rejects
 * non-pro clubs, then finds the user's negotiation record for the club or creates one. It raises
 * the asked salary by a random percent and lowers patience by a random amount, with both ranges
 * taken from contract config. The record is changed in place, the two rolled values are sent to
 * the club request handler without waiting for a reply, and the caller gets a JObject whose
 * "error" is "#0" on success or "#1002" when negotiating is not allowed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ContractAction
{
	private static ContractAction Instance;

	private BaseSystemConfig systemConfig;
	private UserSelf user;

	public ContractAction() {
		this.systemConfig = SystemConfig.GetInstance ().config;
		this.user = UserSelf.GetInstance ();
	}

	/// <summary>
	/// Lazy singleton. The constructor copies references to the config and user singletons, so
	/// those must exist first; Destroy drops the instance so the next call rebuilds it.
	/// </summary>
	public static ContractAction GetInstance() {
		if (Instance == null) {
			Instance = new ContractAction ();
		}

		return Instance;
	}

	public static void Destroy() {
		Instance = null;
	}

	/// <summary>
	/// Does the negotiate salary.
	/// </summary>
	/// <param name="clubID">Club ID.</param>
	/// <param name="totalRep">Total rep current in nego.</param>
	public JObject doNegotiateSalary(string clubID, int totalRep) {
		JObject errorObj = new JObject();
		string clubType = UtilClub.GetClubType (clubID);
		// can only raise while pro club contract in negotiation
		if (!clubType.Equals ("PRO")) {
			errorObj ["error"] = "#1002"; // can't do nego becase not pro club
			return errorObj;
		}

		int now = UtilTime.GetCurrentTimestamp();
		BaseSystemConfig.ConfigContract configContract = systemConfig.confContracts;
		BaseUserSelf.UserNegotiation negoMatching = user.getNegotiation(clubID);
		if (negoMatching == null) {
			// new entry
			negoMatching = new BaseUserSelf.UserNegotiation();
			negoMatching.clubID = clubID;
			negoMatching.status = "active";
			// A new record starts its basic and current salary at the totalRep the caller passes,
			// and its patience at the configured maximum.
			negoMatching.basic = totalRep;
			negoMatching.current = totalRep;
			negoMatching.patience = configContract.numPatience;
			negoMatching.start = now;
			negoMatching.updated = now;
			user.negotiations.Add(negoMatching);
			negoMatching = user.negotiations[user.negotiations.Count - 1];
		} else {
			// update entry
			negoMatching.updated = now;
		}

		// Only an existing record can fail this check, since a new one starts as "active". Its
		// updated time has already been set by the time it returns.
		if (negoMatching.status != "active") {
			errorObj ["error"] = "#1002"; // can't do nego anymore becase club nego failed
			return errorObj;
		}

		List<int> salaryRaise = configContract.salaryRaise;
		List<int> patienceReduce = configContract.patienceReduce;
		int salaryRaiseNeg = UtilRandomizer.GetInstance ().mainRandomizer.next (salaryRaise [0], salaryRaise [1]);
		int decreaseNeg = UtilRandomizer.GetInstance ().mainRandomizer.next (patienceReduce [0], patienceReduce [1]);

		// Example: a roll of 10 on a current of 1000 gives 0.1 × 1000 = 100, so current becomes
		// 1100. Because of the ceiling, a 10% roll on a current of 5 still adds 1.
		float percent = (float)salaryRaiseNeg / 100;
		negoMatching.current += Mathf.CeilToInt (percent * negoMatching.current);
		// Patience is kept in 0..numPatience. For example, patience 20 minus a roll of 25 gives 0,
		// and the record turns "failed", which blocks every later round for this club.
		negoMatching.patience = Mathf.Clamp (negoMatching.patience - decreaseNeg, 0, configContract.numPatience);

		if (negoMatching.patience <= 0) {
			negoMatching.status = "failed";
		}

		List<int> data = new List<int> ();
		data.Add (salaryRaiseNeg);
		data.Add (decreaseNeg);

		// fire and forget, don't care
		ClubRequestHandler.DoNegotiateSalary (clubID, data);

		errorObj ["error"] = "#0";
		return errorObj;
	}

}
