using UnityEngine;

/// <summary>
/// Menu music and UI sound effects; one instance lives across scenes, a later copy destroys itself.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager Instance;

	public AudioSource MainThemeSource;
	public AudioSource effectsSource;

	public AudioClip clickSound, cashRegisterSound, defuseSound;

	void Awake(){
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void PlayClickSound(){
		effectsSource.PlayOneShot (clickSound);
	}

	public void PlayCashRegisterSound(){
		effectsSource.PlayOneShot (cashRegisterSound);
	}

	public void PlayDefuseSound(){
		effectsSource.PlayOneShot (defuseSound);
	}
}
