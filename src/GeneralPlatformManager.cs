/*
 * Provides one lazily created shared GeneralPlatformManager, a PlatformManager subclass, through
 * the static Instance property.
 */
using UnityEngine;
using System.Security.Cryptography;
using Ionic.Zlib;
public class GeneralPlatformManager : PlatformManager {

    static GeneralPlatformManager _Instance;
    public GeneralPlatformManager()
	{
    }

    public static GeneralPlatformManager Instance
    {
        get 
        {
            // The first read creates the instance, and later reads return that same object.
            if (_Instance == null)
            { 
                _Instance = new GeneralPlatformManager(); 
            }
            return _Instance; 
        }
    }
}
