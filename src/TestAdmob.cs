/*
 * Button handler that loads the AdmobTest scene, then deactivates the MainMenu singleton's
 * GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestAdmob : MonoBehaviour {

    public void LoadAdScene()
    {
        SceneManager.LoadScene("AdmobTest");
        MainMenu.Instance.gameObject.SetActive(false);
    }
}
