using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;

public class BtnLoadsScene : MonoBehaviour
{
    public string sceneString;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadScene()
    {
       
        // The delay lets a click animation play before the scene is replaced.
        StartCoroutine(LoadSceneDelay());


    }
   
    IEnumerator LoadSceneDelay()
    {
        yield return new WaitForSeconds(0.5F);
        // sceneString must name a scene included in the build settings.
        SceneManager.LoadScene(sceneString);
    }
}
