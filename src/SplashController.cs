/*
 * On start, turns off multi-touch and loads the home scene that UserStrategy names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashController : MonoBehaviour
{
	void Start()
	{
		Input.multiTouchEnabled = false;
		SceneManager.LoadScene(UserStrategy.GetHomeSceneName());
	}
}
