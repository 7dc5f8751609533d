/*
 * Loads the scene named by its argument; its public single-string method can be bound to a UI
 * event in the Inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToScene : MonoBehaviour
{
    public void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
