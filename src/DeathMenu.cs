/*
 * Polls every frame for any Player in the scene and shows the death menu once none exists; its
 * buttons restart by loading scene index 1 or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathMenu : MonoBehaviour
{
    [SerializeField]
    internal GameObject deathMenu;
    void Update()
    {
        if (FindObjectOfType<Player>() == null)
        {
            Pause();
        }
    }
    void Pause()
    {
        deathMenu.SetActive(true);
    }

    public void Restart()
    {
        deathMenu.SetActive(false);
        SceneManager.LoadScene(1);
    
    }
    public void Quit()
    {
        Application.Quit();
    }
}
