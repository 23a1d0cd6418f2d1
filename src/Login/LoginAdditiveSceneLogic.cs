/*
 * Loads a scene by build index on top of the open scenes and keeps the given callback in a static
 * field; when an instance of this component starts, it invokes the last stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoginAdditiveSceneLogic : MonoBehaviour {
    
    public static Action callback;

    public static void loadSceneAdditive(int sceneBuildIndex, Action cb) {

        callback = cb;
        
        SceneManager.LoadScene(sceneBuildIndex, LoadSceneMode.Additive);
    }

    private void Start() {
        
        if (callback != null)
        {
            callback();
        }
    }
}
