/*
 * Provides one lazily created shared IOSManager, a PlatformManager subclass, through the static
 * Instance property.
 */
using UnityEngine;
/**
 * Platform Specific Manager
 * */
public class IOSManager : PlatformManager{
    static IOSManager _Instance;
    public IOSManager()
	{
    }

    public static IOSManager Instance
    {
        get
        {
            // The first read creates the instance, and later reads reuse it.
            if (_Instance == null)
            {
                _Instance = new IOSManager();
            }
            return _Instance;
        }
    }
}
