/*
 * Holds the current user's account state: the persisted user id, a GUID, device details and the
 * furthest intro phase reached. A GUID is generated and stored when none is persisted. The intro
 * phase only moves forward in the order of SystemConfig's introPhases list, and each advance is
 * sent through ProfileRequestHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserAccount
{
    private static UserAccount Instance;

    /// <summary>
    /// User id retrieved from the user persistence store
    /// </summary>
    public string userID;
    public string guid;
    public string introPhase;
    public DeviceData device = null;

    /// <summary>
    /// Both filling constructors read os, model, name and memory from Unity's SystemInfo, where
    /// systemMemorySize is in megabytes; the three-argument constructor always sets guest to false.
    /// </summary>
    public class DeviceData {
        public string platform;
        public string os;
        public string model;
        public string name;
        public int sys_mem;
        public string auth_id;
        public bool guest;
        public string push_token;

        public DeviceData() {}

        public DeviceData(string _platform, string _authId, string _pushToken) 
        {
            os = SystemInfo.operatingSystem;
            model = SystemInfo.deviceModel;
            name = SystemInfo.deviceName;
            sys_mem = SystemInfo.systemMemorySize;

            platform = _platform;
            auth_id = _authId;
            push_token = _pushToken;
            guest = false;
        }

        public DeviceData(string _platform, string _authId, string _pushToken, bool _guest)
        {
            os = SystemInfo.operatingSystem;
            model = SystemInfo.deviceModel;
            name = SystemInfo.deviceName;
            sys_mem = SystemInfo.systemMemorySize;

            platform = _platform;
            auth_id = _authId;
            push_token = _pushToken;
            guest = _guest;
        }
    }

	/// <summary>
	/// Constructor
	/// </summary>
	public UserAccount()
	{
        userID = UserPersistence.GetUserID();
        guid = UserPersistence.GetGUID();

        if (string.IsNullOrEmpty(guid))
        {
            generateNewGuid();
        }
	}
	
	/// <summary>
	/// Return the instance.
	/// </summary>
	/// <returns>UserAccount.</returns>
	public static UserAccount GetInstance()
	{
		if (Instance == null)
		{
			Instance = new UserAccount();
		}
		
		return Instance;
	}

	public static void Destroy()
	{
		Instance = null;
	}
    
    /// <summary>
    /// Writes the new GUID back to UserPersistence, so the next UserAccount construction reads the
    /// same value.
    /// </summary>
    public void generateNewGuid()
    {
        this.guid = UtilGeneral.GetGUID();
        UserPersistence.SetGUID(this.guid);
        Debug.LogWarning("New GUID : " + guid);
    }

    public void updateIntroPhase(string phase) 
    {
        // Needs SystemConfig to be synced first, since config is null until then.
        List<String> introPhases = SystemConfig.GetInstance().config.introPhases;

        // Position in the list sets the order. With introPhases [intro, map, shop] and map saved,
        // intro (0 < 1) is ignored while shop (2 > 1) is stored and sent. A saved phase missing
        // from the list gives -1, so any valid phase replaces it.
        int indexPhase = introPhases.IndexOf(phase);
        
        //invalid phase
        if (indexPhase == -1)
        {
            return;
        }

        //saved phase is empty or the new phase comes later than the saved one
        if (string.IsNullOrEmpty(introPhase) == true
            || indexPhase > introPhases.IndexOf(introPhase))
        {
            introPhase = phase;
            ProfileRequestHandler.UpdateIntroPhase(phase);
        }
    }
}
