// Stand-in for the Android plug-in's singleton base: Instance makes the one hidden object that lives across scenes.
using System;
using System.Collections;
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
            return instance;
        }
    }

    /// <summary>Runs an answer on the next frame, as the device's answers come back through the engine.</summary>
    protected void AnswerLater(Action answer) {
        StartCoroutine(Answer(answer));
    }

    private static IEnumerator Answer(Action answer) {
        yield return null;
        answer();
    }
}
