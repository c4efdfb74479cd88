/*
 * While flagged as the bootstrap scene and the active scene is build index 1, loads build index 0
 * additively; the flag is cleared first so Update doesn't start a second load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoLoad : MonoBehaviour
{
    [SerializeField] public bool isBootStrapScene;

    public void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1 && isBootStrapScene)
        {
            LoadFromBootStrap();
        }
    }

    public void LoadFromBootStrap()
    {
        isBootStrapScene = false;
        SceneManager.LoadSceneAsync(0, LoadSceneMode.Additive);
    }
}
