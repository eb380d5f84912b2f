/*
 * Loads the scene named in the inspector when the Button on the same object is clicked; the click
 * listener is attached in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
 
 
public class GoToSceneScript : MonoBehaviour {
    [SerializeField] string sceneToLoad;
     
    private Button button;
     
    void Start () {
        button = GetComponent<Button>();
        button.onClick.AddListener(TaskOnClick);
    }
     
    void TaskOnClick()
    {
        SceneManager.LoadScene (sceneToLoad);
    }
}
