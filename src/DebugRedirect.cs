/*
 * Creates a persistent helper object that tests a callback every frame and, once it returns true,
 * loads the given scene and destroys itself.
 */
using System;
using UnityEngine;

public class DebugRedirect : MonoBehaviour
{
   public DebugRedirect.CheckFunction check;
   public string targetSceneName;

   public DebugRedirect()
   {
   }

   public static void SetRedirect(DebugRedirect.CheckFunction check, string targetSceneName)
   {
      GameObject gameObject = new GameObject("_DebugRedirect");
      // The object is kept across scene loads, so polling continues until check passes.
      UnityEngine.Object.DontDestroyOnLoad(gameObject);
      DebugRedirect debugRedirect = gameObject.AddComponent<DebugRedirect>();
      debugRedirect.check = check;
      debugRedirect.targetSceneName = targetSceneName;
   }

   private void Update()
   {
      if (!this.check())
         return;
      Application.LoadLevel(this.targetSceneName);
      UnityEngine.Object.Destroy(this.gameObject);
   }

   public delegate bool CheckFunction();
}
