// Stand-in for the asset-store scene loader: loads the scene through SceneManager, with no loading
// screen.
using UnityEngine;
using UnityEngine.SceneManagement;

public class bl_SceneLoader : MonoBehaviour
{
    public void LoadLevel(string sceneName) { SceneManager.LoadScene(sceneName); }
}
